// Stand-in for Unity's coroutines and yield instructions. A coroutine runs at once up to its first
// yield; then null resumes it after Update in the next frame, WaitForSeconds once that much
// simulated time has passed (in a later frame), WaitForFixedUpdate after the next physics step, a
// Coroutine when that one has finished, and a yielded IEnumerator runs nested until it is done.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		enum Wait { Frame, Seconds, Fixed, Other }

		internal static readonly List<Coroutine> all = new List<Coroutine>();
		static long phase;   // counts resume phases; a coroutine never resumes in the phase it yielded in

		internal readonly string name;
		readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		Wait wait;
		double resumeAt;
		long yieldPhase;
		int yieldFrame;
		Coroutine waitFor;

		Coroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			this.owner = owner;
			this.name = name;
			stack.Push(routine);
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine c = new Coroutine(owner, routine, name);
			owner.coroutines.Add(c);
			all.Add(c);
			c.Run();
			return c;
		}

		internal void Stop()
		{
			if (done) return;
			done = true;
			owner.coroutines.Remove(this);
		}

		void Run()
		{
			while (!done)
			{
				IEnumerator top = stack.Peek();
				bool more = top.MoveNext();
				if (done) return; // stopped while running
				if (!more)
				{
					stack.Pop();
					if (stack.Count == 0) { Stop(); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { stack.Push(nested); continue; }
				if (y is Coroutine other && other.done) continue;
				yieldPhase = phase;
				yieldFrame = Simulation.frameCount;
				waitFor = y as Coroutine;
				if (y is WaitForSeconds w) { wait = Wait.Seconds; resumeAt = Simulation.now + w.seconds; }
				else if (y is WaitForFixedUpdate) wait = Wait.Fixed;
				else if (waitFor != null) wait = Wait.Other;
				else wait = Wait.Frame;
				return;
			}
		}

		bool Ready(bool fixedPhase)
		{
			if (done || yieldPhase >= phase) return false;
			switch (wait)
			{
				case Wait.Fixed: return fixedPhase;
				case Wait.Frame: return !fixedPhase && Simulation.frameCount > yieldFrame;
				case Wait.Seconds: return !fixedPhase && Simulation.frameCount > yieldFrame && Simulation.now >= resumeAt - 1e-6;
				default: return waitFor.done;
			}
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
