// Stand-in for SimpleAI's PathGridComponent (global namespace, as the game names it without a using):
// the asset-store package is not available here. Owns one PathGrid whose origin is this transform's
// position; SetRowAndColThenReAwakePathGrid is the game's own addition, rebuilt here from its callers.
using UnityEngine;
using SimpleAI.Navigation;

public class PathGridComponent : MonoBehaviour
{
	public int m_numberOfRows;
	public int m_numberOfColumns;
	public float m_cellSize = 1f;

	private readonly PathGrid m_grid = new PathGrid();

	/// <summary>The grid; the same instance for the component's whole life.</summary>
	public PathGrid PathGrid { get { return m_grid; } }

	void Awake()
	{
		m_grid.Awake(transform.position, m_numberOfRows, m_numberOfColumns, m_cellSize);
	}

	/// <summary>Sets the size and rebuilds the same PathGrid with every cell open.</summary>
	public void SetRowAndColThenReAwakePathGrid(int rows, int cols)
	{
		m_numberOfRows = rows;
		m_numberOfColumns = cols;
		Awake();
	}
}
