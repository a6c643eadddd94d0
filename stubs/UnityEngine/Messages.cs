// Stand-in for Unity's message dispatch (SendMessage, BroadcastMessage and the Awake/Start/...
// callbacks): methods are found by name on the script classes, private ones included, with no or
// one parameter; a method that returns IEnumerator is started as a coroutine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	internal sealed class Handler
	{
		internal MethodInfo method;
		internal Type parameter;   // null for a method without parameters
	}

	internal static class Messages
	{
		static readonly Dictionary<(Type, string), Handler[]> cache = new Dictionary<(Type, string), Handler[]>();
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// Instance methods of that name with at most one parameter, most derived first, on the script
		// classes above MonoBehaviour (the game's scripts override none of them).
		internal static Handler[] Handlers(Type type, string name)
		{
			if (cache.TryGetValue((type, name), out Handler[] found)) return found;
			List<Handler> list = new List<Handler>();
			for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(Flags))
				{
					if (m.Name != name) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length > 1) continue;
					list.Add(new Handler { method = m, parameter = ps.Length == 1 ? ps[0].ParameterType : null });
				}
			}
			found = list.ToArray();
			cache[(type, name)] = found;
			return found;
		}

		// With an argument: the first method whose parameter accepts it, else one without parameters.
		// Without: a method without parameters.
		internal static Handler Pick(Handler[] handlers, object arg, bool hasArg)
		{
			if (hasArg)
			{
				foreach (Handler h in handlers)
				{
					if (h.parameter != null && Accepts(h.parameter, arg)) return h;
				}
			}
			foreach (Handler h in handlers)
			{
				if (h.parameter == null) return h;
			}
			return null;
		}

		static bool Accepts(Type p, object arg)
		{
			return arg == null ? !p.IsValueType : p.IsInstanceOfType(arg);
		}

		internal static object Invoke(MonoBehaviour target, Handler h, object arg)
		{
			object[] args = h.parameter == null ? null : new object[] { arg };
			return h.method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		// Calls a message on one behaviour; an IEnumerator result runs as a coroutine named after it.
		internal static bool Call(MonoBehaviour target, string name, object arg, bool hasArg)
		{
			Handler h = Pick(Handlers(target.GetType(), name), arg, hasArg);
			if (h == null) return false;
			object result = Invoke(target, h, arg);
			if (result is IEnumerator routine) target.StartCoroutineInternal(routine, name);
			return true;
		}

		// SendMessage goes to every script on the object (disabled ones too); inactive objects get
		// nothing, as in Unity. BroadcastMessage goes on to the active descendants.
		internal static bool Send(GameObject go, string name, object arg, bool hasArg, bool broadcast)
		{
			if (go.destroyed || !go.activeInHierarchy) return false;
			return SendTree(go, name, arg, hasArg, broadcast);
		}

		static bool SendTree(GameObject go, string name, object arg, bool hasArg, bool broadcast)
		{
			bool received = false;
			List<Component> comps = go.components;
			int n = comps.Count;   // components added by a handler do not get this message
			for (int i = 0; i < n && i < comps.Count; i++)
			{
				if (comps[i] is MonoBehaviour b && !b.destroyed && Call(b, name, arg, hasArg)) received = true;
			}
			if (broadcast)
			{
				foreach (Transform child in go.transform.children.ToArray())
				{
					if (!child.go.destroyed && child.go.activeSelfFlag && SendTree(child.go, name, arg, hasArg, true)) received = true;
				}
			}
			return received;
		}

		internal static void SendChecked(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options, bool broadcast)
		{
			bool received = Send(go, name, arg, hasArg, broadcast);
			if (!received && options == SendMessageOptions.RequireReceiver && !go.destroyed && go.activeInHierarchy)
			{
				Debug.Log("SendMessage " + name + " has no receiver!");
			}
		}
	}
}
