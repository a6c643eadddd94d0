// Stand-in for the sound manager package's SoundManager: the asset-store package is not available
// here. A device that plays nothing: clips are named placeholders, and every play hands back a live
// AudioSource set up as asked (clip, loop, position) so the game can adjust it.
using System.Collections.Generic;
using UnityEngine;

public static class SoundManager
{
	private static readonly Dictionary<string, AudioClip> s_clips = new Dictionary<string, AudioClip>();
	private static readonly AudioSource[] s_oneShots = new AudioSource[8];
	private static int s_next;

	static SoundManager()
	{
		Simulation.OnReset += () => { s_clips.Clear(); System.Array.Clear(s_oneShots, 0, s_oneShots.Length); s_next = 0; };
	}

	/// <summary>The clip of that name (a silent placeholder, the same one for the same name).</summary>
	public static AudioClip Load(string name)
	{
		AudioClip clip;
		if (!s_clips.TryGetValue(name, out clip)) {
			clip = new AudioClip();
			clip.name = name;
			s_clips[name] = clip;
		}
		return clip;
	}

	/// <summary>One-shot at position, from a small ring of sources that are reused in turn.</summary>
	public static AudioSource PlaySFX(AudioClip clip, float volume, float pitch, Vector3 position)
	{
		s_next = (s_next + 1) % s_oneShots.Length;
		AudioSource source = s_oneShots[s_next];
		if (source == null) s_oneShots[s_next] = source = new GameObject("SoundManager SFX").AddComponent<AudioSource>();
		source.transform.position = position;
		return Play(source, clip, false);
	}

	public static AudioSource PlaySFX(AudioClip clip)
	{
		return PlaySFX(clip, 1f, 1f, Vector3.zero);
	}

	/// <summary>Plays on target's own AudioSource (added if it has none).</summary>
	public static AudioSource PlaySFX(GameObject target, AudioClip clip, bool loop, float volume, float pitch = 1f)
	{
		AudioSource source = target.GetComponent<AudioSource>();
		if (source == null) source = target.AddComponent<AudioSource>();
		return Play(source, clip, loop);
	}

	/// <summary>Would cap overlapping plays per capName; nothing is heard, so it plays like PlaySFX.</summary>
	public static AudioSource PlayCappedSFX(AudioClip clip, string capName, float volume, float pitch, Vector3 position)
	{
		return PlaySFX(clip, volume, pitch, position);
	}

	/// <summary>Stops every AudioSource on target.</summary>
	public static void StopSFXObject(GameObject target)
	{
		foreach (AudioSource source in target.GetComponents<AudioSource>()) source.Stop();
	}

	private static AudioSource Play(AudioSource source, AudioClip clip, bool loop)
	{
		source.clip = clip;
		source.loop = loop;
		source.Play();
		return source;
	}
}
