// Stand-in for UnityEngine's colliders, Rigidbody, Collision and PhysicMaterial: plain boxes for the
// box physics in Physics.cs (a character capsule counts as its bounding box).
using System;

namespace UnityEngine
{
	public abstract class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger;
		PhysicMaterial physicMaterial;
		// Physics caches: world box of this step, and the Rigidbody found for the current hierarchy.
		[NonSerialized] internal Vector3 boxMin, boxMax;
		[NonSerialized] internal bool hasBody, moving;
		[NonSerialized] int bodyVersion = -1;
		[NonSerialized] Rigidbody body;

		// Unity hands out a material of the collider's own on first use.
		public PhysicMaterial material
		{
			get { return physicMaterial ?? (physicMaterial = new PhysicMaterial()); }
		}

		// The Rigidbody on this object or the nearest ancestor that has one.
		internal Rigidbody attachedRigidbody
		{
			get
			{
				if (bodyVersion == Simulation.structureVersion) return body;
				bodyVersion = Simulation.structureVersion;
				body = null;
				for (Transform t = transform; t != null && body == null; t = t.parentTransform)
				{
					foreach (Component c in t.go.components)
					{
						if (c is Rigidbody r && !r.destroyed) { body = r; break; }
					}
				}
				return body;
			}
		}

		internal void UpdateBox()
		{
			WorldBox(out Vector3 c, out Vector3 e);
			boxMin = c - e;
			boxMax = c + e;
			hasBody = attachedRigidbody != null;
			moving = hasBody || this is CharacterController;
		}

		// Local centre and half size, and the scale that applies to them.
		internal abstract void LocalBox(out Vector3 center, out Vector3 half, out Vector3 scale);

		internal void WorldBox(out Vector3 center, out Vector3 extents)
		{
			Transform t = transform;
			LocalBox(out Vector3 c, out Vector3 half, out Vector3 s);
			center = t.TransformPoint(c);
			Vector3 e = Vector3.Scale(half, s);
			Quaternion r = t.rotation;
			Vector3 ax = r * Vector3.right, ay = r * Vector3.up, az = r * Vector3.forward;
			extents = new Vector3(
				Math.Abs(ax.x) * e.x + Math.Abs(ay.x) * e.y + Math.Abs(az.x) * e.z,
				Math.Abs(ax.y) * e.x + Math.Abs(ay.y) * e.y + Math.Abs(az.y) * e.z,
				Math.Abs(ax.z) * e.x + Math.Abs(ay.z) * e.y + Math.Abs(az.z) * e.z);
		}

		internal static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override void LocalBox(out Vector3 c, out Vector3 half, out Vector3 scale)
		{
			c = center;
			half = size * 0.5f;
			scale = Abs(transform.lossyScale);
		}
	}

	// An upright capsule (radius, height along y) that Move keeps out of solid colliders.
	public class CharacterController : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;

		internal override void LocalBox(out Vector3 c, out Vector3 half, out Vector3 scale)
		{
			Vector3 s = Abs(transform.lossyScale);
			float xz = Math.Max(s.x, s.z);
			c = center;
			half = new Vector3(radius, Math.Max(height * 0.5f, radius), radius);
			scale = new Vector3(xz, s.y, xz);
		}

		// Moves by motion, stopping at the faces of enabled solid colliders on active objects
		// (one axis after the other); colliders it already overlaps do not hold it back.
		public void Move(Vector3 motion)
		{
			Physics.MoveController(this, motion);
		}
	}

	// Marks an object as moving for the physics: trigger and collision messages need one in the pair.
	// Nothing is simulated (no gravity or forces).
	public class Rigidbody : Component { }

	public class Collision
	{
		internal Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public class PhysicMaterial : Object
	{
		public float dynamicFriction = 0.6f;
	}
}
