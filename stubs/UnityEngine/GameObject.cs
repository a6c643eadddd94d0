// Stand-in for UnityEngine's GameObject: a named, tagged object in the scene holding a Transform and
// components; activation runs Awake/OnEnable/OnDisable, messages are sent by method name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool activeState;   // activeInHierarchy as last applied to the components
		readonly Transform transformComponent;

		public string tag = "Untagged";
		public int layer;

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool active)
		{
			this.name = name;
			activeSelfFlag = active;
			activeState = active;
			transformComponent = new Transform();
			transformComponent.go = this;
			components.Add(transformComponent);
			Simulation.Register(this);
		}

		public Transform transform { get { return transformComponent; } }
		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return activeSelfFlag; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transformComponent; t != null; t = t.parentTransform)
				{
					if (!t.go.activeSelfFlag) return false;
				}
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value || destroyed) return;
			activeSelfFlag = value;
			Simulation.ApplyActivation(this);
		}

		// RequireComponent is not acted on: the scene code adds every component itself.
		public T AddComponent<T>() where T : Component
		{
			T c = (T)Activator.CreateInstance(typeof(T), true);
			Attach(c);
			if (activeState) c.Activated();
			return c;
		}

		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
			Simulation.structureVersion++;
			Simulation.Register(c);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T t) return t;
			}
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
			{
				if (c is T t) list.Add(t);
			}
			return list.ToArray();
		}

		// Depth first over this object and its descendants that are active, as in Unity 4.
		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy) return default(T);
			return FindInChildren<T>(this);
		}

		static T FindInChildren<T>(GameObject g)
		{
			if (!g.activeSelfFlag) return default(T);
			T found = g.GetComponent<T>();
			if (found != null) return found;
			foreach (Transform child in g.transformComponent.children)
			{
				found = FindInChildren<T>(child.go);
				if (found != null) return found;
			}
			return default(T);
		}

		// Only active objects unless includeInactive, as in Unity.
		internal T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			if (includeInactive || activeInHierarchy) CollectInChildren(this, includeInactive, list);
			return list.ToArray();
		}

		static void CollectInChildren<T>(GameObject g, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !g.activeSelfFlag) return;
			foreach (Component c in g.components)
			{
				if (c is T t) list.Add(t);
			}
			foreach (Transform child in g.transformComponent.children) CollectInChildren(child.go, includeInactive, list);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		// The first active object with the tag (inactive ones are not found, as in Unity).
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject g in Simulation.gameObjects)
			{
				if (!g.destroyed && g.tag == tag && g.activeInHierarchy) return g;
			}
			return null;
		}
	}
}
