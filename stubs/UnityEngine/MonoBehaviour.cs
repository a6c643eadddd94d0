// Stand-in for UnityEngine's MonoBehaviour: the base of the game's scripts. The engine calls
// Awake/OnEnable/Start/FixedUpdate/Update/LateUpdate/OnDisable/OnDestroy by name; coroutines run
// on the owning behaviour and stop when its GameObject is deactivated or destroyed.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, live, started, startQueued;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();
		Action[] loopCalls;   // FixedUpdate, Update, LateUpdate (null where the script has none)

		internal Action LoopCall(int phase)
		{
			if (loopCalls == null)
			{
				loopCalls = new Action[3];
				string[] names = { "FixedUpdate", "Update", "LateUpdate" };
				for (int i = 0; i < 3; i++)
				{
					Handler h = Messages.Pick(Messages.Handlers(GetType(), names[i]), null, false);
					if (h == null) continue;
					if (h.method.ReturnType == typeof(void)) loopCalls[i] = (Action)h.method.CreateDelegate(typeof(Action), this);
					else loopCalls[i] = () => Messages.Invoke(this, h, null);
				}
			}
			return loopCalls[phase];
		}

		internal override void Activated()
		{
			if (!awoken)
			{
				awoken = true;
				Messages.Call(this, "Awake", null, false);
			}
			BecomeLive();
		}

		void BecomeLive()
		{
			if (live || !isEnabled || destroyed || !go.activeState) return;
			live = true;
			Messages.Call(this, "OnEnable", null, false);
			if (!started) Simulation.QueueStart(this);
		}

		void BecomeIdle()
		{
			if (!live) return;
			live = false;
			Messages.Call(this, "OnDisable", null, false);
		}

		internal override void Deactivated()
		{
			BecomeIdle();
			StopAllCoroutines();
		}

		internal override void Destroying()
		{
			Deactivated();
			if (awoken) Messages.Call(this, "OnDestroy", null, false);
		}

		internal override void EnabledChanged()
		{
			if (destroyed || !awoken || !go.activeState) return;
			if (isEnabled) BecomeLive();
			else BecomeIdle();
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutineInternal(routine, null); }

		public Coroutine StartCoroutine(string methodName) { return StartByName(methodName, null, false); }

		// Picks, among the methods of that name, the one whose parameter accepts the value (a method
		// without parameters is called without it).
		public Coroutine StartCoroutine(string methodName, object value) { return StartByName(methodName, value, true); }

		Coroutine StartByName(string methodName, object value, bool hasArg)
		{
			if (!CanStart()) return null;
			Handler h = Messages.Pick(Messages.Handlers(GetType(), methodName), value, hasArg);
			if (h == null || !typeof(IEnumerator).IsAssignableFrom(h.method.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Coroutine.Start(this, (IEnumerator)Messages.Invoke(this, h, value), methodName);
		}

		internal Coroutine StartCoroutineInternal(IEnumerator routine, string name)
		{
			if (routine == null || !CanStart()) return null;
			return Coroutine.Start(this, routine, name);
		}

		bool CanStart()
		{
			if (!destroyed && go.activeInHierarchy) return true;
			Debug.LogError("Coroutine couldn't be started because the the game object '" + go.name + "' is inactive!");
			return false;
		}

		// Stops the coroutines of this behaviour that were started with that method name.
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.name == methodName) c.Stop();
			}
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray()) c.Stop();
		}
	}
}
