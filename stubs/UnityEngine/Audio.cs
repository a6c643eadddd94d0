// Stand-in for UnityEngine's AudioSource and AudioClip: nothing is heard; a source keeps its
// settings and plays for its clip's length in simulated time.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public readonly float length;

		// Stand-in constructors: a silent clip (of the given length in seconds).
		public AudioClip() { }
		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public float minDistance = 1f;
		public float maxDistance = 500f;
		bool playing;
		double playedAt;

		public bool isPlaying
		{
			get
			{
				if (!playing || clip == null) return false;
				return loop || Simulation.now - playedAt < clip.length / System.Math.Max(0.01f, System.Math.Abs(pitch));
			}
		}

		public void Play()
		{
			playing = true;
			playedAt = Simulation.now;
		}

		public void Stop() { playing = false; }

		internal override void Activated() { if (playOnAwake && isEnabled && clip != null) Play(); }
		internal override void Deactivated() { playing = false; }
	}
}
