// Stand-in for SimpleAI's PathManagerComponent (global namespace): the asset-store package is not
// available here. Plans shortest 4-neighbour paths over the open cells of its PathGridComponent's grid.
using System.Collections.Generic;
using UnityEngine;
using SimpleAI.Navigation;

public class PathManagerComponent : MonoBehaviour
{
	static PathManagerComponent()
	{
		Simulation.OnReset += () => Latest = null;
	}

	/// <summary>Stand-in only: the manager that woke last (the one the agents plan with).</summary>
	public static PathManagerComponent Latest { get; private set; }

	void Awake()
	{
		Latest = this;
	}

	/// <summary>The grid of the PathGridComponent beside it.</summary>
	public PathGrid PathTerrain
	{
		get { return GetComponent<PathGridComponent>().PathGrid; }
	}

	/// <summary>Stand-in only: the cells of a shortest path from startCell to goalCell, both included,
	/// stepping right, left, up or down through open cells, or null when there is none. The start cell
	/// may be solid; the goal must be open unless it is the start.</summary>
	public List<int> PlanPath(int startCell, int goalCell)
	{
		PathGrid grid = PathTerrain;
		if (startCell < 0 || startCell >= grid.NumberOfCells) return null;
		if (goalCell != startCell && grid.IsBlocked(goalCell)) return null;
		int cols = grid.NumberOfColumns;
		int[] cameFrom = new int[grid.NumberOfCells];
		for (int i = 0; i < cameFrom.Length; i++) cameFrom[i] = -1;
		cameFrom[startCell] = startCell;
		Queue<int> open = new Queue<int>();
		open.Enqueue(startCell);
		while (open.Count > 0 && cameFrom[goalCell] < 0) {
			int cell = open.Dequeue();
			int col = grid.GetColumn(cell);
			int[] next = { col < cols - 1 ? cell + 1 : -1, col > 0 ? cell - 1 : -1, cell + cols, cell - cols };
			foreach (int n in next) {
				if (!grid.IsBlocked(n) && cameFrom[n] < 0) {
					cameFrom[n] = cell;
					open.Enqueue(n);
				}
			}
		}
		if (cameFrom[goalCell] < 0) return null;
		List<int> path = new List<int>();
		for (int cell = goalCell; cell != startCell; cell = cameFrom[cell]) path.Add(cell);
		path.Add(startCell);
		path.Reverse();
		return path;
	}
}
