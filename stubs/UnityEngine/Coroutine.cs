// Stand-in for Unity's coroutines and yield instructions. A coroutine runs at once up to its first
// yield; then null resumes it after Update in the next frame, WaitForSeconds once that much
// simulated time has passed (in a later frame), WaitForFixedUpdate after the next physics step.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForFixedUpdate { }

	internal sealed class Coroutine
	{
		enum Wait { Frame, Seconds, Fixed }

		internal static readonly List<Coroutine> all = new List<Coroutine>();
		static long phase;   // counts resume phases; a coroutine never resumes in the phase it yielded in

		internal readonly string name;
		readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		internal bool done;
		Wait wait;
		double resumeAt;
		long yieldPhase;
		int yieldFrame;

		Coroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			this.owner = owner;
			this.name = name;
			this.routine = routine;
		}

		internal static void Start(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine c = new Coroutine(owner, routine, name);
			owner.coroutines.Add(c);
			all.Add(c);
			c.Run();
		}

		internal void Stop()
		{
			if (done) return;
			done = true;
			owner.coroutines.Remove(this);
		}

		void Run()
		{
			bool more = routine.MoveNext();
			if (done) return; // stopped while running
			if (!more) { Stop(); return; }
			object y = routine.Current;
			yieldPhase = phase;
			yieldFrame = Simulation.frameCount;
			if (y is WaitForSeconds w) { wait = Wait.Seconds; resumeAt = Simulation.now + w.seconds; }
			else if (y is WaitForFixedUpdate) wait = Wait.Fixed;
			else wait = Wait.Frame;
		}

		bool Ready(bool fixedPhase)
		{
			if (done || yieldPhase >= phase) return false;
			if (wait == Wait.Fixed) return fixedPhase;
			return !fixedPhase && Simulation.frameCount > yieldFrame && (wait == Wait.Frame || Simulation.now >= resumeAt - 1e-6);
		}

		// Resumes the waiting coroutines, in the order they were started. Coroutines started during
		// the phase wait for a later one.
		internal static void Resume(bool fixedPhase)
		{
			phase++;
			int n = all.Count;
			for (int i = 0; i < n; i++)
			{
				Coroutine c = all[i];
				if (c.Ready(fixedPhase)) c.Run();
			}
		}

		internal static void Compact() { all.RemoveAll(c => c.done); }

		internal static void Clear()
		{
			foreach (Coroutine c in all) c.done = true;
			all.Clear();
		}
	}
}
