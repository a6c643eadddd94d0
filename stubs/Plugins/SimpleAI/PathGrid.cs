// Stand-in for SimpleAI's path grid (SimpleAI.Navigation.PathGrid, which a navigation agent plans
// over): the asset-store package is not available here. A row-major grid of square cells with
// solidity, written from the game's calls.
using UnityEngine;

namespace SimpleAI.Navigation
{
	/// <summary>Cell index = row * columns + column; columns run along +x, rows along +z, starting at
	/// the origin. Indices outside the grid count as blocked.</summary>
	public class PathGrid
	{
		private Vector3 m_origin;
		private int m_rows, m_columns;
		private float m_cellSize = 1f;
		private bool[] m_solid = new bool[0];

		/// <summary>Stand-in only: (re)builds this grid with every cell open.</summary>
		public void Awake(Vector3 origin, int rows, int columns, float cellSize)
		{
			m_origin = origin;
			m_rows = rows;
			m_columns = columns;
			m_cellSize = cellSize;
			m_solid = new bool[rows * columns];
		}

		public int NumberOfColumns { get { return m_columns; } }
		public int NumberOfCells { get { return m_solid.Length; } }

		public int GetColumn(int cell) { return cell % m_columns; }
		public int GetRow(int cell) { return cell / m_columns; }

		/// <summary>Index of the cell containing position, or -1 outside the grid.</summary>
		public int GetCellIndex(Vector3 position)
		{
			int col = Mathf.FloorToInt((position.x - m_origin.x) / m_cellSize);
			int row = Mathf.FloorToInt((position.z - m_origin.z) / m_cellSize);
			if (col < 0 || row < 0 || col >= m_columns || row >= m_rows) return -1;
			return row * m_columns + col;
		}

		public Vector3 GetCellCenter(int cell)
		{
			return m_origin + new Vector3((GetColumn(cell) + 0.5f) * m_cellSize, 0f, (GetRow(cell) + 0.5f) * m_cellSize);
		}

		/// <summary>Centre of the cell containing position (of the nearest cell for a point outside).</summary>
		public Vector3 GetNearestCellCenter(Vector3 position)
		{
			int col = Mathf.Clamp(Mathf.FloorToInt((position.x - m_origin.x) / m_cellSize), 0, m_columns - 1);
			int row = Mathf.Clamp(Mathf.FloorToInt((position.z - m_origin.z) / m_cellSize), 0, m_rows - 1);
			return GetCellCenter(row * m_columns + col);
		}

		public bool IsBlocked(int cell)
		{
			return cell < 0 || cell >= m_solid.Length || m_solid[cell];
		}

		public void SetSolidity(int cell, bool solid)
		{
			if (cell >= 0 && cell < m_solid.Length) m_solid[cell] = solid;
		}

		public void SetSolidity(Vector3 position, bool solid)
		{
			SetSolidity(GetCellIndex(position), solid);
		}
	}
}
