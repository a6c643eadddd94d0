using System.Collections.Generic;
using UnityEngine;
using SimpleAI.Navigation;
using MyDataStorage;

/// <summary>
/// Sits beside the PathGridComponent (on the floor's parent) and answers MySingleton's cell questions through
/// the PathGrid the ants plan on: cells run row by row (row = cell / columns, col = cell % columns).
/// A cell closed through it (a block, a bomb, a trap) is made solid in that grid, so enemies route
/// around it, and is kept in its own record, which IfCellClose answers from: the cells that the
/// instantiator makes solid for placement (where ants and the hero started) stay open to blasts.
/// </summary>
public class Holder_Grid : MonoBehaviour
{
	public PathGridComponent pathGridComponent;
	private MySingleton mySingleton;
	private HashSet<int> closedCells = new HashSet<int> ();

	/// <summary>
	/// Registers itself, and the path planner beside it when there is one, before any Start runs, so
	/// the instantiator finds the path grid and the ants stop waiting in StartAnt. The counts are
	/// valid from here on; the floor is fitted at the first fixed step once the level has sized the
	/// grid (the scene's grid starts empty).
	/// </summary>
	void Awake ()
	{
		this.mySingleton = new MySingleton (null, this, this.GetComponent<PathManagerComponent> ());
		this.mySingleton.SetPathGridComponent (this.pathGridComponent);
		this.SetCounts ();
	}

	/// <summary>
	/// SpawnLevel resizes the PathGridComponent itself, then waits for the next fixed step before it
	/// spawns; FixedUpdate runs before that wait ends, so the counts and the floor follow the new size
	/// first. The floor is refitted once per size: MySingleton holds the size last handed on.
	/// </summary>
	void FixedUpdate ()
	{
		if (this.mySingleton.CountRow != this.pathGridComponent.m_numberOfRows || this.mySingleton.CountCol != this.pathGridComponent.m_numberOfColumns) {
			this.SetCounts ();
			this.mySingleton.RunFloorUpdate ();
		}
	}

	private void SetCounts ()
	{
		this.mySingleton.CountRow = this.pathGridComponent.m_numberOfRows;
		this.mySingleton.CountCol = this.pathGridComponent.m_numberOfColumns;
		this.mySingleton.CellSize = this.pathGridComponent.m_cellSize;
	}

	private PathGrid Grid {
		get {
			return this.pathGridComponent.PathGrid;
		}
	}

	public int GetCellIndex (Vector3 position)
	{
		return this.Grid.GetCellIndex (position);
	}

	public Vector3 GetCellCenter (int cell)
	{
		return this.Grid.GetCellCenter (cell);
	}

	/// <summary>
	/// The centre of the cell that holds the position.
	/// </summary>
	public Vector3 GetCellPosition (Vector3 position)
	{
		return this.Grid.GetNearestCellCenter (position);
	}

	public Vector3 GetCellAndBlockIt (int cell)
	{
		this.SetCellClose (cell);
		return this.GetCellCenter (cell);
	}

	public void SetCellClose (int cell)
	{
		this.closedCells.Add (cell);
		this.Grid.SetSolidity (cell, true);
	}

	public void SetCellOpen (int cell)
	{
		this.closedCells.Remove (cell);
		this.Grid.SetSolidity (cell, false);
	}

	public bool IfCellClose (int cell)
	{
		return this.closedCells.Contains (cell);
	}

	public int GetCol (int cell)
	{
		return this.Grid.GetColumn (cell);
	}

	public int GetRow (int cell)
	{
		return this.Grid.GetRow (cell);
	}
}
