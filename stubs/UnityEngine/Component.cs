// Stand-in for UnityEngine's Component and Behaviour: parts of a GameObject, with the Unity 4
// shortcut properties (renderer, collider, animation, ...) and messages by name.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } }

		public Renderer renderer { get { return go.renderer; } }
		public Collider collider { get { return go.collider; } }
		public Animation animation { get { return go.GetComponent<Animation>(); } }
		public ParticleSystem particleSystem { get { return go.GetComponent<ParticleSystem>(); } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(false); }

		public void SendMessage(string methodName, SendMessageOptions options) { Messages.SendChecked(go, methodName, null, false, options, false); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Messages.SendChecked(go, methodName, value, true, options, false); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { Messages.SendChecked(go, methodName, null, false, options, true); }

		// Engine hooks: the GameObject became active / inactive in the hierarchy, or is destroyed.
		internal virtual void Activated() { }
		internal virtual void Deactivated() { }
		internal virtual void Destroying() { Deactivated(); }
		// Instantiate: register copies of internal parts (not GameObjects or components) in the map
		// before the fields are copied.
		internal virtual void PrepareClone(Component copy, Dictionary<object, object> map) { }
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				EnabledChanged();
			}
		}

		internal virtual void EnabledChanged() { }
	}
}
