/*
 * Pooled blast segment whose reach on both axes comes from the grid service's FlyBombRange instead
 * of the inspector fields. On spawn it snaps to its cell, stretches along its axis over the
 * reachable cells on each side and plays a matching particle. It despawns after duration seconds,
 * and soft blocks entering its trigger are destroyed.
 */
using UnityEngine;
using System.Collections;
using MyDataStorage;

public class Item_Explosion_FlyHead : MonoBehaviour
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


	/// <summary>
	/// All setup runs in the spawn call itself with no physics step in between. Both reaches are
	/// overwritten from FlyBombRange, so values set before spawning have no effect.
	/// </summary>
	public void OnSpawned()
	{
		if(myTransform == null)
		{
			myTransform = transform;
		}

		collider.enabled = true;
		
		mySingleton     = new MySingleton();
		rangeCol        = mySingleton.CountCol;
		rangeRow        = mySingleton.CountRow;
		// The cell index comes from the position before snapping; column and row below are derived
		// from that index.
		cellIndex       = mySingleton.GetCellIndex(myTransform.position);

		transform.position = mySingleton.GetCellPosition(myTransform.position);

		myCol           = mySingleton.GetCol(cellIndex);
		myRow           = mySingleton.GetRow(cellIndex);
		distanceX       = mySingleton.FlyBombRange;
		distanceZ       = mySingleton.FlyBombRange;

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
	/// A step left subtracts 1 from the index and a step right adds 1; a blocked cell ends a side
	/// before it is counted, a closed cell after. Example: cellSize 2, range 1, myCol 4, rangeCol
	/// 5. Left adds one cell (cSize 4, distance -1) and right stops at the edge, so the segment is
	/// 4 wide, shifted 1 left and covers columns 3 and 4.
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
		// Half a cell of shift per added cell keeps the centre midway between the two ends; the
		// 0.5 lifts the segment above the ground.
		myTransform.position  += new Vector3(distance, 0.5f, 0);
		
		prefabName = null;
		prefabClone = null;
		prefabName  = PoolManager.Pools["Particles"].prefabs["Explosion Particle " + cSize];
		
		if(prefabName != null)
		{
			prefabClone = PoolManager.Pools["Particles"].Spawn(prefabName, myTransform.position + new Vector3(0, 0.25f, 0), myTransform.rotation);
			prefabClone.eulerAngles = new Vector3(-90, 0, 0);
			prefabClone.particleSystem.Play();
		}
	}
	
	/// <summary>
	/// Worked case: rangeRow 4, myRow 3, range 2, cellSize 1. The up loop stops at the last row and
	/// the down loop covers rows 2 and 1, so cSize 3 and distance -1 put the segment's z-centre on
	/// row 2.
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

	/// <summary>
	/// Waits the given seconds, which is duration as passed from OnSpawned, then returns the
	/// segment to the pool.
	/// </summary>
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
	/// Collider off, scale reset to 1 and parked off the board, so the pooled segment starts
	/// unstretched on its next spawn.
	/// </summary>
	void OnDespawned()
	{
		if(myTransform == null)
		{
			myTransform = transform;
		}
		
		collider.enabled     = false;
		transform.localScale = new Vector3(1, 1, 1);
		transform.position   = new Vector3(-10, 0, 0);
	}
}
