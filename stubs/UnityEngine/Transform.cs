// Stand-in for UnityEngine's Transform: position, rotation and scale in a parent/child hierarchy.
// World values are composed from the local ones up the parent chain.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;

		internal Transform() { }

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value.Normalized(); } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }
		/// <summary>
		/// Write-only here; Unity's localEulerAngles can also be read.
		/// </summary>
		public Vector3 localEulerAngles { set { localRot = Quaternion.Euler(value); } }

		public Transform parent { get { return parentTransform; } set { SetParent(value); } }

		// Keeps the world position, rotation and scale, as Unity does.
		void SetParent(Transform newParent)
		{
			if (ReferenceEquals(newParent, parentTransform)) return;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);
			Simulation.structureVersion++;
			position = wp;
			rotation = wr;
			localScale = newParent == null ? ws : Divide(ws, newParent.lossyScale);
			Simulation.ApplyActivation(go);
		}

		static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x != 0f ? a.x / b.x : a.x, b.y != 0f ? a.y / b.y : a.y, b.z != 0f ? a.z / b.z : a.z);
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.parentTransform != null) t = t.parentTransform;
				return t;
			}
		}

		// Direct child by name (the game gives no paths).
		public Transform Find(string name)
		{
			foreach (Transform c in children)
			{
				if (c.go.name == name) return c;
			}
			return null;
		}

		// Enumerates the direct children (a snapshot, so reparenting inside the loop is safe).
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Vector3 position
		{
			get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
			set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = (parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value).Normalized(); }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		/// <summary>
		/// Internal here; Unity exposes lossyScale publicly.
		/// </summary>
		internal Vector3 lossyScale
		{
			get { return parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }

		/// <summary>
		/// TransformPoint and InverseTransformPoint are internal here; Unity makes both public.
		/// </summary>
		internal Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = localPos + localRot * Vector3.Scale(localScl, p);
			return parentTransform == null ? local : parentTransform.TransformPoint(local);
		}

		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentTransform != null) p = parentTransform.InverseTransformPoint(p);
			return Divide(Quaternion.Inverse(localRot) * (p - localPos), localScl);
		}

		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

		// Moves along the object's own axes (Space.Self), ignoring scale.
		public void Translate(Vector3 translation) { position += rotation * translation; }

		// Rotates about the object's own axes (Space.Self).
		public void Rotate(Vector3 eulerAngles) { localRotation = localRot * Quaternion.Euler(eulerAngles); }

		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude < 1e-12f) return;
			rotation = Quaternion.LookRotation(dir, worldUp);
		}
	}
}
