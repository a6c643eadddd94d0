// Stand-in for UnityEngine's Physics: plain box physics. Each fixed step, overlapping enabled
// colliders on active objects send OnTriggerEnter/Stay/Exit (when either is a trigger) or
// OnCollisionEnter (both solid) to the scripts of both objects. As in Unity a pair needs a
// Rigidbody (or, for triggers, a CharacterController) on one side; colliders of one object, of an
// object and its ancestors, or of one Rigidbody never touch; Physics.IgnoreCollision pairs are left out. A collider
// that is disabled or deactivated while touching leaves without OnTriggerExit, as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		internal static readonly List<Collider> colliders = new List<Collider>();
		static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
		static Dictionary<(int, int), Contact> contacts = new Dictionary<(int, int), Contact>();
		static Dictionary<(int, int), Contact> nextContacts = new Dictionary<(int, int), Contact>();
		static Collider[] active = new Collider[64];
		static float[] keys = new float[64];
		static readonly List<(Contact, string)> events = new List<(Contact, string)>();

		sealed class Contact
		{
			internal Collider a, b;
			internal bool trigger;
		}

		static (int, int) Key(Collider a, Collider b)
		{
			return a.instanceId < b.instanceId ? (a.instanceId, b.instanceId) : (b.instanceId, a.instanceId);
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2) { IgnoreCollision(collider1, collider2, true); }

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
		{
			if (collider1 == null || collider2 == null) return;
			if (ignore) ignored.Add(Key(collider1, collider2));
			else ignored.Remove(Key(collider1, collider2));
		}

		internal static void ResetWorld()
		{
			colliders.Clear();
			ignored.Clear();
			contacts.Clear();
			nextContacts.Clear();
			Array.Clear(active, 0, active.Length);
			events.Clear();
		}

		static bool Takes(Collider c) { return !c.destroyed && c.enabled && c.go.activeState; }

		static bool Related(Collider a, Collider b)
		{
			for (Transform t = a.transform; t != null; t = t.parentTransform) if (ReferenceEquals(t, b.transform)) return true;
			for (Transform t = b.transform.parentTransform; t != null; t = t.parentTransform) if (ReferenceEquals(t, a.transform)) return true;
			return false;
		}

		static bool Overlap(Collider p, Collider q)
		{
			// Tests axis-aligned boxes only; Unity tests the real collider shapes, so spheres,
			// capsules and rotated boxes can touch here where they would not in Unity.
			return p.boxMin.x < q.boxMax.x && q.boxMin.x < p.boxMax.x && p.boxMin.y < q.boxMax.y && q.boxMin.y < p.boxMax.y
				&& p.boxMin.z < q.boxMax.z && q.boxMin.z < p.boxMax.z;
		}

		// Sweep and prune along x over the boxes of this step.
		internal static void Simulate()
		{
			int n = 0;
			foreach (Collider c in colliders)
			{
				if (!Takes(c)) continue;
				c.UpdateBox();
				if (n == active.Length)
				{
					Array.Resize(ref active, n * 2);
					Array.Resize(ref keys, n * 2);
				}
				active[n] = c;
				keys[n++] = c.boxMin.x;
			}
			Array.Sort(keys, active, 0, n);
			events.Clear();
			nextContacts.Clear();
			for (int i = 0; i < n; i++)
			{
				Collider p = active[i];
				for (int j = i + 1; j < n && keys[j] < p.boxMax.x; j++)
				{
					Collider q = active[j];
					if (!p.moving && !q.moving) continue;
					if (!Overlap(p, q)) continue;
					bool trigger = p.isTrigger || q.isTrigger;
					if (!trigger && !p.hasBody && !q.hasBody) continue;
					(int, int) key = Key(p, q);
					if (ignored.Contains(key) || Related(p, q) || (p.hasBody && ReferenceEquals(p.attachedRigidbody, q.attachedRigidbody))) continue;
					if (contacts.TryGetValue(key, out Contact old) && old.trigger == trigger)
					{
						nextContacts[key] = old;
						if (trigger) events.Add((old, "OnTriggerStay"));
					}
					else
					{
						Contact c = new Contact { a = p, b = q, trigger = trigger };
						nextContacts[key] = c;
						// Solid pairs get OnCollisionEnter only; Unity also sends OnCollisionStay
						// and OnCollisionExit, which this stub never sends.
						events.Add((c, trigger ? "OnTriggerEnter" : "OnCollisionEnter"));
					}
				}
			}
			foreach (KeyValuePair<(int, int), Contact> kv in contacts)
			{
				Contact c = kv.Value;
				if (!c.trigger || nextContacts.ContainsKey(kv.Key)) continue;
				if (Takes(c.a) && Takes(c.b) && !ignored.Contains(kv.Key)) events.Add((c, "OnTriggerExit"));
			}
			Dictionary<(int, int), Contact> swap = contacts;
			contacts = nextContacts;
			nextContacts = swap;
			Array.Clear(active, 0, n);
			foreach ((Contact c, string message) in events)
			{
				Deliver(c.a, c.b, message);
				Deliver(c.b, c.a, message);
			}
		}

		static void Deliver(Collider to, Collider other, string message)
		{
			if (to.destroyed || other.destroyed) return;
			// The Collision built here carries only the other collider, unlike Unity's, which also
			// holds contact points and relative velocity.
			object arg = message == "OnCollisionEnter" ? new Collision { collider = other } : (object)other;
			Messages.Send(to.go, message, arg, true, false);
		}

		/// <summary>
		/// Moves axis by axis and stops at box faces, with none of Unity's step offset, slope limit
		/// or skin width.
		/// </summary>
		internal static void MoveController(CharacterController cc, Vector3 motion)
		{
			List<Collider> solids = new List<Collider>();
			foreach (Collider c in colliders)
			{
				if (ReferenceEquals(c, cc) || c.isTrigger || !Takes(c)) continue;
				if (ignored.Contains(Key(cc, c)) || Related(cc, c)) continue;
				c.UpdateBox();
				solids.Add(c);
			}
			cc.UpdateBox();
			Vector3 min = cc.boxMin, max = cc.boxMax, moved = Vector3.zero;
			for (int axis = 0; axis < 3; axis++)
			{
				float d = motion[axis];
				if (d == 0f) continue;
				float allowed = d;
				foreach (Collider s in solids)
				{
					if (!OverlapOthers(min, max, s, axis)) continue;
					if (d > 0f && max[axis] <= s.boxMin[axis] + 1e-5f) allowed = Math.Min(allowed, Math.Max(0f, s.boxMin[axis] - max[axis]));
					else if (d < 0f && min[axis] >= s.boxMax[axis] - 1e-5f) allowed = Math.Max(allowed, Math.Min(0f, s.boxMax[axis] - min[axis]));
				}
				moved[axis] = allowed;
				min[axis] += allowed;
				max[axis] += allowed;
			}
			cc.transform.position += moved;
		}

		static bool OverlapOthers(Vector3 min, Vector3 max, Collider q, int axis)
		{
			for (int k = 0; k < 3; k++)
			{
				if (k != axis && !(min[k] < q.boxMax[k] && q.boxMin[k] < max[k])) return false;
			}
			return true;
		}
	}
}
