// Stand-in for UnityEngine's Object: the base of every engine object. A destroyed object compares
// equal to null and converts to false, as in Unity.
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal readonly int instanceId = Interlocked.Increment(ref nextId);
		internal bool destroyed;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// Destroyed at the end of the current frame (of the next frame when called between frames). The
		// game destroys GameObjects only.
		public static void Destroy(Object obj)
		{
			if (!IsNull(obj)) Simulation.QueueDestroy((GameObject)obj);
		}

		// Deep copy of a GameObject hierarchy (the game copies GameObjects only); see Cloner.
		public static Object Instantiate(Object original) { return Cloner.Clone((GameObject)original); }

		// Components of type T on active objects, in creation order.
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (GameObject g in Simulation.gameObjects)
			{
				if (g.destroyed || !g.activeState) continue;
				foreach (Component c in g.components)
				{
					if (c is T t && !c.destroyed) found.Add(t);
				}
			}
			return found.ToArray();
		}
	}
}
