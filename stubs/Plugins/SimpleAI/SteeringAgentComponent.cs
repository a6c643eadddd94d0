// Stand-in for SimpleAI's SteeringAgentComponent: the asset-store package is not available here.
// Moves and turns (yaw only) this transform along the waypoints its NavigationAgentComponent gives it,
// at m_maxSpeed times the product of the speed controllers (the *Controller fields are the game's own
// additions, rebuilt from their callers). Without a path it leaves the transform alone.
using UnityEngine;

namespace SimpleAI.Navigation
{
	public class SteeringAgentComponent : MonoBehaviour
	{
		public float m_maxSpeed = 1f;
		/// <summary>Within this distance of the last waypoint the agent slows down (to a tenth at most).</summary>
		public float m_slowingDistance = 0.001f;
		// speed factors
		public float runSpeedController = 1f;
		public float bulletSpeedController = 1f;
		public float splatSpeedController = 1f;
		public float locomotionController = 1f;
		public float spinneretController = 1f;
		// kept for the game to set; the agent turns at once and moves at full speed at once
		public float accelerationController = 1f;
		public float rotationController = 1f;
		public float lookAheadController = 1f;

		private Vector3[] m_path;
		private int m_index;

		/// <summary>Stand-in only: true while waypoints remain.</summary>
		public bool HasPath { get { return m_path != null; } }
		/// <summary>Stand-in only: index of the waypoint being steered to.</summary>
		public int WaypointIndex { get { return m_index; } }

		/// <summary>Stand-in only: follow path (not copied) from its first point.</summary>
		public void SetPath(Vector3[] path)
		{
			m_path = path;
			m_index = 0;
		}

		/// <summary>Stand-in only: drop the path.</summary>
		public void Stop()
		{
			m_path = null;
		}

		void Update()
		{
			if (m_path == null) return;
			float step = m_maxSpeed * runSpeedController * bulletSpeedController * splatSpeedController
				* locomotionController * spinneretController * Time.deltaTime;
			Transform t = transform;
			while (m_index < m_path.Length) {
				Vector3 pos = t.position;
				Vector3 to = new Vector3(m_path[m_index].x - pos.x, 0f, m_path[m_index].z - pos.z);
				float dist = to.magnitude;
				if (dist > 0.0001f) t.rotation = Quaternion.LookRotation(to);
				if (m_index == m_path.Length - 1 && dist < m_slowingDistance) step *= Mathf.Max(dist / m_slowingDistance, 0.1f);
				if (dist > step) {
					t.position = pos + to * (step / dist);
					return;
				}
				// reached: snap onto the waypoint and spend the rest of the step on the next one
				t.position = pos + to;
				step -= dist;
				m_index++;
			}
			m_path = null;
		}
	}
}
