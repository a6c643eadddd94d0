/*
 * Pooled blast segment that lies along one grid axis. One fixed step after spawning, it snaps to
 * its grid cell, stretches across the cells it can reach on both sides of that cell and plays a
 * particle sized to match. It despawns after duration seconds, and while it exists its trigger
 * destroys any soft block it touches.
 */
using UnityEngine;
using System.Collections;
using MyDataStorage;

public class Item_Explosion_Ant : MonoBehaviour
{
	public float duration = 1.0f;
	public int distanceX  = 1;
	public int distanceZ  = 1;
	public Axis axis;

	private MySingleton mySingleton;
	
	private int rangeCol;
	private int rangeRow;
	private int cellIndex;
	private int cellClone;
	private int myCol;
	private int myRow;
	
	public Transform myTransform;
	
	public Transform prefabName;
	public Transform prefabClone;

	void Awake()
	{
		mySingleton = new MySingleton();
		TransformFinder();
	}
	
	public void TransformFinder()
	{
		if(myTransform == null)
		{
			myTransform = transform;
		}
		
	}
	
	/// <summary>
	/// Grid data is read after the fixed step, so reaches set through SetDistanceAndDuration right
	/// after spawning still apply.
	/// </summary>
	IEnumerator OnSpawned()
	{
		collider.enabled = true;
		yield return new WaitForFixedUpdate();
		rangeCol    = mySingleton.CountCol;
		rangeRow    = mySingleton.CountRow;
		cellIndex   = mySingleton.GetCellIndex(myTransform.position);
		myCol       = mySingleton.GetCol(cellIndex);
		myRow       = mySingleton.GetRow(cellIndex);


		myTransform.position = mySingleton.GetCellPosition(myTransform.position);

		if(axis == Axis.horizontal)
		{
			ScaleHorizontal(distanceX, mySingleton.CellSize);
		}
		else if(axis == Axis.vertical)
		{
			ScaleVertical(distanceZ, mySingleton.CellSize);
		}

		StartCoroutine("ExplosionDuration", duration);
	}
	
	/// <summary>
	/// Each side grows one cell at a time, up to range cells. A block cell ends the side without
	/// being covered, a closed cell is covered and then ends it, and the column check keeps the
	/// reach inside the row. Example with cellSize 1, range 2, myCol 0, rangeCol 5 and no blocks:
	/// the left loop stops at once and the right adds two cells, giving cSize 3 and distance +1.
	/// The segment is scaled to 3 and centred on column 1, spanning columns 0 to 2.
	/// </summary>
	void ScaleHorizontal(int range, float cellSize)
	{
		float halfCol   = cellSize * 0.5f;
		float cSize     = cellSize;
		float distance  = 0;
		
		//< 0 - to left
		for(int i = 1; i <= range; i++)
		{
			if(myCol - i >= 0)
			{
				cellClone = cellIndex - i;
				
				if(mySingleton.BlockSpaces.IndexOf(cellClone) != -1)
				{
					break;
				}

				cSize += cellSize;
				distance -= halfCol;
				
				if(mySingleton.IfCellClose(cellClone))
				{
					break;
				}
			}
			else
			{
				break;
			}
		}
		
		//< rangeCol - to right
		for(int i = 1; i <= range; i++)
		{
			if(myCol + i < rangeCol)
			{
				cellClone   = cellIndex + i;
				
				if(mySingleton.BlockSpaces.IndexOf(cellClone) != -1)
				{
					break;
				}

				cSize += cellSize;
				distance += halfCol;
				
				if(mySingleton.IfCellClose(cellClone))
				{
					break;
				}
			}
			else
			{
				break;
			}
		}
		
		myTransform.localScale = new Vector3(cSize, myTransform.localScale.y, myTransform.localScale.z);
		myTransform.position  += new Vector3(distance, 0.5f, 0);
		
		prefabName = null;
		prefabClone = null;
		// The particle prefab is picked by total length, for example "Explosion Particle 3"; the
		// check below skips the particle when the lookup gives null.
		prefabName  = PoolManager.Pools["Particles"].prefabs["Explosion Particle " + cSize];
		
		if(prefabName != null)
		{
			prefabClone = PoolManager.Pools["Particles"].Spawn(prefabName, myTransform.position + new Vector3(0, 0.25f, 0), myTransform.rotation);
			prefabClone.eulerAngles = new Vector3(-90, 0, 0);
			prefabClone.particleSystem.Play();
		}
	}
	
	/// <summary>
	/// Rows are rangeCol indices apart, so each step up or down adds or subtracts rangeCol.
	/// Otherwise the horizontal rules apply, with the offset on z.
	/// </summary>
	void ScaleVertical(int range, float cellSize)
	{
		float halfCol   = cellSize * 0.5f;
		float cSize     = cellSize;
		float distance  = 0;
		
		//< rangeRow - to UpFront
		for(int i = 1; i <= range; i++)
		{
			if(myRow + i < rangeRow)
			{
				cellClone = cellIndex + (rangeCol * i);
				
				if(mySingleton.BlockSpaces.IndexOf(cellClone) != -1)
				{
					break;
				}

				cSize += cellSize;
				distance += halfCol;
				
				if(mySingleton.IfCellClose(cellClone))
				{
					break;
				}
			}
			else
			{
				break;
			}
		}
		
		//< 0 - to BackDown
		for(int i = 1; i <= range; i++)
		{
			if(myRow - i >= 0)
			{
				cellClone   = cellIndex - (rangeCol * i);
				
				if(mySingleton.BlockSpaces.IndexOf(cellClone) != -1)
				{
					break;
				}

				cSize += cellSize;
				distance -= halfCol;
				
				if(mySingleton.IfCellClose(cellClone))
				{
					break;
				}
			}
			else
			{
				break;
			}
		}
		
		myTransform.localScale   = new Vector3(myTransform.localScale.x, myTransform.localScale.y, cSize);
		myTransform.position    += new Vector3(0, 0.5f, distance);
		
		prefabName = null;
		prefabClone = null;
		prefabName  = PoolManager.Pools["Particles"].prefabs["Explosion Particle " + cSize];
		
		if(prefabName != null)
		{
			prefabClone = PoolManager.Pools["Particles"].Spawn(prefabName, myTransform.position + new Vector3(0, 0.25f, 0), prefabName.rotation);
			prefabClone.eulerAngles = new Vector3(-90, 90, 0);
			prefabClone.particleSystem.Play();
		}
	}

	IEnumerator ExplosionDuration(float hold)
	{
		yield return new WaitForSeconds(hold);
		
		DestroyObject();
	}

	public void OnTriggerEnter(Collider other)
	{
		if(other.tag == "softBlock")
		{
			other.GetComponent<Obstacle_Box>().DestroyObject();
		}
	}
	
	public void DestroyObject()
	{
		PoolManager.Pools["Objects"].Despawn(myTransform);
	}

	/// <summary>
	/// Only the two reaches are set; duration keeps its current value.
	/// </summary>
	public void SetDistanceAndDuration(int horizontal, int vertical)
	{
		distanceX = horizontal;
		distanceZ = vertical;
	}

	/// <summary>
	/// Collider off, scale back to 1 and parked at (-10,0,0), so a pooled segment neither triggers
	/// nor keeps its old stretch.
	/// </summary>
	void OnDespawned()
	{
		TransformFinder();
		collider.enabled     = false;
		transform.localScale = new Vector3(1, 1, 1);
		transform.position   = new Vector3(-10, 0, 0);
	}
}
