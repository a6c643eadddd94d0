// Stand-in only: the engine loop that Unity's player would run. Time is simulated: one frame is one
// fixed step of 0.02 s (FixedUpdate, physics, WaitForFixedUpdate coroutines, Update, other
// coroutines, animation, LateUpdate, then the objects destroyed during the frame), so every run is
// the same. Also holds the scene registries and applies activation (Awake/OnEnable/OnDisable).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Simulation
	{
		public const float FixedStep = 0.02f;

		// Stand-ins in other assemblies clear their static state here.
		public static event Action OnReset;

		internal static double now;
		internal static int structureVersion;   // changes when components or parents change
		internal static int frameCount;
		internal static readonly List<GameObject> gameObjects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Animation> animations = new List<Animation>();
		internal static readonly List<Camera> cameras = new List<Camera>();
		static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
		static readonly List<GameObject> destroyQueue = new List<GameObject>();
		static bool anyDestroyed;

		internal static void Register(GameObject g) { gameObjects.Add(g); }

		internal static void Register(Component c)
		{
			if (c is MonoBehaviour b) behaviours.Add(b);
			else if (c is Collider col) Physics.colliders.Add(col);
			else if (c is Animation a) animations.Add(a);
			else if (c is Camera cam) cameras.Add(cam);
		}

		internal static void QueueStart(MonoBehaviour b)
		{
			if (b.startQueued) return;
			b.startQueued = true;
			startQueue.Add(b);
		}

		internal static void QueueDestroy(GameObject o)
		{
			if (!destroyQueue.Contains(o)) destroyQueue.Add(o);
		}

		// Runs one frame.
		public static void Step()
		{
			frameCount++;
			now = frameCount * 0.02;
			RunStarts();
			RunLoop(0);
			Physics.Simulate();
			Coroutine.Resume(true);
			RunStarts();
			RunLoop(1);
			Coroutine.Resume(false);
			Animation.StepAll(FixedStep);
			RunLoop(2);
			DestroyQueued();
			if (anyDestroyed) Compact();
			Coroutine.Compact();
		}

		// Runs frames until that much simulated time has passed.
		public static void Advance(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / 0.02 - 1e-3);
			for (int i = 0; i < frames; i++) Step();
		}

		// Sends OnApplicationQuit to the scripts of every active object (stand-in for quitting).
		public static void Quit()
		{
			foreach (GameObject g in gameObjects.ToArray())
			{
				Messages.Send(g, "OnApplicationQuit", null, false, false);
			}
		}

		// Unloads the world: live scripts get OnDisable and OnDestroy, then every object counts as
		// destroyed, time and frame go back to 0 and all registries, coroutines and physics state are
		// cleared.
		public static void Reset()
		{
			GameObject[] all = gameObjects.ToArray();
			foreach (GameObject g in all)
			{
				foreach (Component c in g.components.ToArray())
				{
					if (c is MonoBehaviour b && !b.destroyed)
					{
						b.Destroying();
					}
				}
			}
			foreach (GameObject g in all)
			{
				foreach (Component c in g.components) c.destroyed = true;
				g.destroyed = true;
			}
			Coroutine.Clear();
			startQueue.Clear();
			destroyQueue.Clear();
			gameObjects.Clear();
			behaviours.Clear();
			animations.Clear();
			cameras.Clear();
			Physics.ResetWorld();
			Input.pressFrame = -1;
			Random.ResetSeed();
			now = 0;
			frameCount = 0;
			anyDestroyed = false;
			OnReset?.Invoke();
		}

		static void RunStarts()
		{
			while (startQueue.Count > 0)
			{
				MonoBehaviour[] batch = startQueue.ToArray();
				startQueue.Clear();
				foreach (MonoBehaviour b in batch)
				{
					b.startQueued = false;
					if (b.destroyed || !b.live || b.started) continue;
					b.started = true;
					Messages.Call(b, "Start", null, false);
				}
			}
		}

		// 0 = FixedUpdate, 1 = Update, 2 = LateUpdate; scripts added during the loop wait for the next.
		static void RunLoop(int phase)
		{
			int n = behaviours.Count;
			for (int i = 0; i < n; i++)
			{
				MonoBehaviour b = behaviours[i];
				if (!b.live || !b.started || b.destroyed) continue;
				b.LoopCall(phase)?.Invoke();
			}
		}

		// Brings the components of g and its descendants in line with activeInHierarchy.
		internal static void ApplyActivation(GameObject g)
		{
			Transform p = g.transform.parentTransform;
			Apply(g, p == null || p.go.activeState);
		}

		static void Apply(GameObject g, bool parentActive)
		{
			if (g.destroyed) return;
			bool active = parentActive && g.activeSelfFlag;
			if (active == g.activeState) return;
			g.activeState = active;
			foreach (Component c in g.components.ToArray())
			{
				if (g.activeState != active) return; // changed again from inside a callback
				if (c.destroyed) continue;
				if (active) c.Activated();
				else c.Deactivated();
			}
			foreach (Transform child in g.transform.children.ToArray())
			{
				Apply(child.go, g.activeState);
			}
		}

		static void DestroyQueued()
		{
			while (destroyQueue.Count > 0)
			{
				GameObject[] batch = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (GameObject g in batch) DestroyNow(g);
			}
		}

		static void DestroyNow(GameObject g)
		{
			if (g.destroyed) return;
			anyDestroyed = true;
			structureVersion++;
			Transform p = g.transform.parentTransform;
			if (p != null) p.children.Remove(g.transform);
			DestroyTree(g);
		}

		static void DestroyTree(GameObject g)
		{
			foreach (Transform child in g.transform.children.ToArray()) DestroyTree(child.go);
			foreach (Component c in g.components.ToArray())
			{
				if (!c.destroyed) c.Destroying();
				c.destroyed = true;
			}
			g.destroyed = true;
		}

		static void Compact()
		{
			anyDestroyed = false;
			gameObjects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			animations.RemoveAll(a => a.destroyed);
			cameras.RemoveAll(c => c.destroyed);
			Physics.colliders.RemoveAll(c => c.destroyed);
		}
	}

	// Stand-in for UnityEngine's Time: simulated time, advanced only by Simulation.Step.
	public static class Time
	{
		public static float deltaTime { get { return Simulation.FixedStep; } }
		public static float time { get { return (float)Simulation.now; } }
		public static int frameCount { get { return Simulation.frameCount; } }
	}
}
