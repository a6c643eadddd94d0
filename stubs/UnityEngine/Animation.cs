// Stand-in for UnityEngine's legacy Animation: named AnimationStates over clips that have a length
// but no curves. Playing states advance each frame by deltaTime * speed and fire their clip's
// AnimationEvents (SendMessage of functionName to the GameObject) when play passes their time.
// CrossFade is Play here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// Loop loops; Once stops at the end.
	public enum WrapMode { Once, Loop }
	public enum AnimationBlendMode { Additive }

	public sealed class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	public sealed class AnimationClip : Object
	{
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
		public float length;
		public WrapMode wrapMode;

		// Stand-in constructor: a blank clip of the given length.
		public AnimationClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		// Keeps a copy, so one event object can be filled and added again.
		public void AddEvent(AnimationEvent evt)
		{
			events.Add(new AnimationEvent { time = evt.time, functionName = evt.functionName });
			events.Sort((a, b) => a.time.CompareTo(b.time));
		}

		internal AnimationClip Copy()
		{
			AnimationClip c = new AnimationClip(name, length) { wrapMode = wrapMode };
			c.events.AddRange(events);
			return c;
		}
	}

	public sealed class AnimationState
	{
		internal Animation owner;
		internal bool fromStart;   // first advance after Play includes the start time itself
		internal string name;
		internal bool enabled;
		public AnimationClip clip;
		public float time;
		public float speed = 1f;
		public int layer;
		public AnimationBlendMode blendMode;

		public float length { get { return clip.length; } }

		internal void Play()
		{
			if (!enabled) fromStart = true;
			enabled = true;
		}

		internal void Stop()
		{
			enabled = false;
			time = 0f;
		}

		// Clips are never empty (length > 0).
		internal void Advance(float dt)
		{
			float len = length, from = time, delta = dt * speed;
			bool first = fromStart;
			fromStart = false;
			bool loops = clip.wrapMode == WrapMode.Loop;
			float to = from + delta;
			if (delta >= 0f)
			{
				for (int laps = 0; to > len && loops && laps < 1000; laps++)
				{
					if (!Fire(from, len, !first, false)) return;
					from = 0f; to -= len; first = true;
				}
				if (!Fire(from, Math.Min(to, len), !first, false)) return;
			}
			else
			{
				for (int laps = 0; to < 0f && loops && laps < 1000; laps++)
				{
					if (!Fire(0f, from, false, !first)) return;
					from = len; to += len; first = true;
				}
				if (!Fire(Math.Max(to, 0f), from, false, !first)) return;
			}
			time = to;
			if (!loops && (time >= len || (time <= 0f && delta < 0f))) Stop();
		}

		// Fires the events whose time lies between lo and hi (each end left out when open); false
		// when the state or its object stopped meanwhile.
		bool Fire(float lo, float hi, bool loOpen, bool hiOpen)
		{
			if (clip.events.Count == 0) return true;
			foreach (AnimationEvent e in clip.events.ToArray())
			{
				if (e.time < lo || e.time > hi || (loOpen && e.time == lo) || (hiOpen && e.time == hi)) continue;
				if (!enabled || !owner.go.activeInHierarchy) return false;
				Messages.Send(owner.go, e.functionName, e, true, false);
			}
			return enabled && owner.go.activeInHierarchy;
		}
	}

	public sealed class Animation : Behaviour
	{
		internal readonly List<AnimationState> states = new List<AnimationState>();
		// The default clip: played when the object becomes active, if playAutomatically.
		public AnimationClip clip;
		public bool playAutomatically = true;

		internal override void Activated()
		{
			if (playAutomatically && clip != null) Play(clip.name);
		}

		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in states)
				{
					if (s.name == name) return s;
				}
				return null;
			}
		}

		// Each name is added once.
		public void AddClip(AnimationClip clip, string newName)
		{
			states.Add(new AnimationState { owner = this, name = newName, clip = clip });
		}

		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

		// Stops the other states of the same layer; a state already playing is not rewound.
		public void Play(string name)
		{
			AnimationState s = this[name];
			if (s == null) return;
			foreach (AnimationState o in states)
			{
				if (o != s && o.layer == s.layer && o.enabled) o.Stop();
			}
			s.Play();
		}

		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fadeLength) { Play(name); }

		public void Stop() { foreach (AnimationState s in states) s.Stop(); }

		internal override void PrepareClone(Component copy, Dictionary<object, object> map)
		{
			Animation a = (Animation)copy;
			foreach (AnimationState s in states)
			{
				if (!map.ContainsKey(s.clip)) map[s.clip] = s.clip.Copy();
				map[s] = new AnimationState
				{
					owner = a, name = s.name, clip = (AnimationClip)map[s.clip], time = s.time, speed = s.speed,
					layer = s.layer, enabled = s.enabled, blendMode = s.blendMode
				};
			}
		}

		// Advances the playing states of enabled Animations on active objects.
		internal static void StepAll(float dt)
		{
			List<Animation> list = Simulation.animations;
			int n = list.Count;
			for (int i = 0; i < n; i++)
			{
				Animation a = list[i];
				if (a.destroyed || !a.isEnabled || !a.go.activeState) continue;
				for (int k = 0; k < a.states.Count; k++)
				{
					AnimationState s = a.states[k];
					if (s.enabled && !a.destroyed && a.go.activeState) s.Advance(dt);
				}
			}
		}
	}
}
