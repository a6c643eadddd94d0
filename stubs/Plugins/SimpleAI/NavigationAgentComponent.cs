// Stand-in for SimpleAI's NavigationAgentComponent: the asset-store package is not available here.
// Takes movement requests (a planned path to a target, or straight steering through given points),
// hands the waypoints to the SteeringAgentComponent beside it and, when the agent arrives, sends
// "OnNavigationRequestSucceeded" to its GameObject ("OnNavigationRequestFailed" when a replan finds no
// way). MyPathSteering is the game's own addition, rebuilt here from its callers.
using System.Collections.Generic;
using UnityEngine;

namespace SimpleAI.Navigation
{
	[RequireComponent(typeof(SteeringAgentComponent))]
	public class NavigationAgentComponent : MonoBehaviour
	{
		// the planner (and through it the grid): the PathManagerComponent that woke last
		private PathManagerComponent m_pathManager;

		private bool m_active;               // a request is running
		private List<int> m_cells;           // cells of a planned request, one per waypoint
		private int m_goalCell;
		private float m_replanInterval, m_replanTimer;

		public PathGrid PathTerrain
		{
			get {
				if (m_pathManager == null) m_pathManager = PathManagerComponent.Latest;
				return m_pathManager.PathTerrain;
			}
		}

		private SteeringAgentComponent Steering
		{
			get { return GetComponent<SteeringAgentComponent>(); }
		}

		/// <summary>Plans a path from the agent's cell to target's cell and starts following it,
		/// replanning every replanInterval seconds while a cell on the rest of the way has turned
		/// solid. Returns false, and sends nothing, when there is no path.</summary>
		public bool MoveToPosition(Vector3 target, float replanInterval)
		{
			PathGrid grid = PathTerrain;
			m_goalCell = grid.GetCellIndex(target);
			if (!Plan(grid)) return false;
			m_replanInterval = replanInterval;
			m_replanTimer = replanInterval;
			m_active = true;
			return true;
		}

		/// <summary>Steers straight through waypoints in order (copied), without planning; arrival is
		/// reported the same way (an empty array completes at the next steering update).</summary>
		public bool MyPathSteering(Vector3[] waypoints)
		{
			m_cells = null;
			Steering.SetPath((Vector3[])waypoints.Clone());
			m_active = true;
			return true;
		}

		/// <summary>Stops where the agent stands; sends no message.</summary>
		public void CancelActiveRequest()
		{
			m_active = false;
			m_cells = null;
			Steering.Stop();
		}

		private bool Plan(PathGrid grid)
		{
			List<int> cells = m_pathManager.PlanPath(grid.GetCellIndex(transform.position), m_goalCell);
			if (cells == null) return false;
			Vector3[] waypoints = new Vector3[cells.Count];
			for (int i = 0; i < cells.Count; i++) waypoints[i] = grid.GetCellCenter(cells[i]);
			m_cells = cells;
			Steering.SetPath(waypoints);
			return true;
		}

		void Update()
		{
			if (!m_active || m_cells == null || m_replanInterval <= 0f) return;
			m_replanTimer -= Time.deltaTime;
			if (m_replanTimer > 0f) return;
			m_replanTimer = m_replanInterval;
			PathGrid grid = PathTerrain;
			bool blocked = false;
			for (int i = Mathf.Max(1, Steering.WaypointIndex); i < m_cells.Count; i++) blocked |= grid.IsBlocked(m_cells[i]);
			if (blocked && !Plan(grid)) {
				CancelActiveRequest();
				SendMessage("OnNavigationRequestFailed", SendMessageOptions.DontRequireReceiver);
			}
		}

		void LateUpdate()
		{
			if (m_active && !Steering.HasPath) {
				m_active = false;
				m_cells = null;
				SendMessage("OnNavigationRequestSucceeded", SendMessageOptions.DontRequireReceiver);
			}
		}

		void OnDisable()
		{
			CancelActiveRequest();
		}
	}
}
