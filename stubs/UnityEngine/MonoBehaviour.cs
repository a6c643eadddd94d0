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
					if (h != null) loopCalls[i] = (Action)h.method.CreateDelegate(typeof(Action), this);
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

		public void StartCoroutine(string methodName) { StartByName(methodName, null, false); }

		// Picks, among the methods of that name, the one whose parameter accepts the value (a method
		// without parameters is called without it).
		public void StartCoroutine(string methodName, object value) { StartByName(methodName, value, true); }

		void StartByName(string methodName, object value, bool hasArg)
		{
			if (!CanStart()) return;
			Handler h = Messages.Pick(Messages.Handlers(GetType(), methodName), value, hasArg);
			if (h == null || !typeof(IEnumerator).IsAssignableFrom(h.method.ReturnType))
			{
				Debug.Log("Coroutine '" + methodName + "' couldn't be started!");
				return;
			}
			Coroutine.Start(this, (IEnumerator)Messages.Invoke(this, h, value), methodName);
		}

		// A message that returns IEnumerator (Start, OnSpawned, ...) runs as a coroutine.
		internal void StartCoroutineInternal(IEnumerator routine, string name)
		{
			if (CanStart()) Coroutine.Start(this, routine, name);
		}

		bool CanStart()
		{
			if (!destroyed && go.activeInHierarchy) return true;
			Debug.Log("Coroutine couldn't be started because the the game object '" + go.name + "' is inactive!");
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
