// Stand-in for UnityEngine's AudioSource and AudioClip: nothing is heard; a source only keeps its
// settings.
namespace UnityEngine
{
	public sealed class AudioClip : Object { }

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float minDistance = 1f;

		public void Play() { }
		public void Stop() { }
	}
}
