using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MyDataStorage;

/// <summary>
/// Grid-aligned splat patch spawned from the "Objects" pool. On spawn it stretches along one axis
/// until a blocked cell, a close cell or the grid edge, plays a matching particle effect, and
/// despawns itself once duration runs out.
/// </summary>
public class Item_Explosion_Splat : MonoBehaviour
{
	// MEMBER VARIABLES
	private MySingleton					mySingleton;
	public SplatType					splatType		 	= SplatType.none;
	public float						duration			= 10;
	public float						durClone;
	public int							distanceX			= 1;
	public int							distanceZ			= 1;
	public Axis							axis;
	private int							rangeCol;
	private int							rangeRow;
	private int							cellIndex;
	private int							cellClone;
	private int							myCol;
	private int							myRow;
	
	// PLUGINS
	public Transform					myTransform;
	public Transform					prefabName;																//< Prefab
	public Transform					prefabClone;															//< Clone
	
	void Awake()
	{
		// Create a class instance for our singleton
		mySingleton							 = new MySingleton();
		
		// Check if any plugins are empty
		TransformFinder();
	}
	
	public void TransformFinder()
	{
		if (myTransform == null)
		{
			myTransform						= transform;
		}
	}

	/// <summary>
	/// PoolManager calls this on every spawn. It waits one fixed update so that the setter called
	/// right after Spawn has already filled in distance, type and duration.
	/// </summary>
	IEnumerator OnSpawned()
	{
		// Wait for the next fixed update
		yield return new WaitForFixedUpdate();
		
		// Get GridList and its attributes
		rangeCol 						  = mySingleton.CountCol;
		rangeRow 						  = mySingleton.CountRow;

		// Store current Position into cellIndex
		cellIndex 						  = mySingleton.GetCellIndex(myTransform.position);
		
		// Store the Col & Row at current position
		myCol 							  = mySingleton.GetCol(cellIndex);
		myRow 							  = mySingleton.GetRow(cellIndex);
		
		// Center the splat on the grid
		myTransform.position 			  = mySingleton.GetCellPosition(myTransform.position)+new Vector3(0,-5,0);
		
		
		// Check `axis` of the Splatter
		//
		// Here we call function based on the `axis` of splatter. If the `axis` is horizontal
		// we stretch the splatter to the left or right of the current position.
		// Else we stretch it to the up or down of the current position.
		if (axis == Axis.horizontal)
		{
			ScaleHorizontal(distanceX, mySingleton.CellSize);
		}
		else if (axis == Axis.vertical)
		{
			ScaleVertical(distanceZ, mySingleton.CellSize);
		}
		
		// Start the duration of the splat before we destroy
		StartCoroutine("SplatDuration");
	}
	

	
	// FUNCTIONS
	private void ScaleHorizontal(int range, float cellSize)
	{
		// Grab half the current cell size
		float halfCellSize 								= cellSize*0.5f;
		
		// Set the size of the splatter to be current cell
		// on the horizontal and vertical
		float size 										= cellSize;

		// Set current position of explosion
		float xstart									= 0;
		

		// GO LEFT
		for (int ix = 1; ix <= range; ix++)
		{
			// Cells are indexed row by row, so the left neighbour is cellIndex - ix. The column
			// check keeps the walk from wrapping onto the end of the previous row.
			if (myCol - ix >= 0)
			{
				cellClone								= cellIndex -ix;
				if (mySingleton.BlockSpaces.IndexOf(cellClone) != -1)
				{
					// Stop the loop immediately
					break;
				}
				
				// This means this cell is close to our current position
				if (mySingleton.IfCellClose(cellClone))
				{
					// Stop the loop immediately
					break;
				}
				
				// Each free cell widens the patch by one cell and moves its centre half a cell
				// that way. With cellSize 1 and two free cells on the left, size becomes 3 and
				// xstart -1.
				size 									+= cellSize;
				xstart 									-= halfCellSize;
			}
			else
			{
				// Stop the loop immediately
				break;
			}
		}

		
		// GO RIGHT
		for (int ix = 1; ix <= range; ix++)
		{
			// The column must stay below CountCol, or cellIndex + ix would wrap onto the next row.
			if (myCol+ix < rangeCol)
			{
				cellClone								= cellIndex +ix;
								
				cellClone								= cellIndex +ix;
				if (mySingleton.BlockSpaces.IndexOf(cellClone) != -1)
				{
					// Stop the loop immediately
					break;
				}
				
				// This means this cell is close to our current position
				if (mySingleton.IfCellClose(cellClone))
				{
					// Stop the loop immediately
					break;
				}
				
				size 									+= cellSize;
				xstart 									+= halfCellSize;				
			}
			else
			{
				// Stop the loop immediately
				break;
			}
			
		}
		

		// Scale the cube
		myTransform.localScale						= new Vector3(size, myTransform.localScale.y, myTransform.localScale.z);
		// Scaling stretches about the centre, so the offset moves the centre to the middle of the
		// covered span.
		myTransform.position							+= new Vector3(xstart, 5.501f, 0);

		
		// Store Prefab Name
		prefabName										= null;
		prefabClone										= null;
		
		
		// SETTING UP THE TYPE OF PARTICLES
		switch (splatType)
		{
			case SplatType.acid:
				// The pool must hold a prefab named by type plus the final size, for example "Acid
				// Particle 3" when size is 3.
				prefabName 								= PoolManager.Pools["Particles"].prefabs["Acid Particle "+size];
				prefabClone 							= PoolManager.Pools["Particles"].Spawn(prefabName, myTransform.position-new Vector3(0, 0.47f, 0), prefabName.rotation);
				break;
			
			case SplatType.deadly:
				prefabName 								= PoolManager.Pools["Particles"].prefabs["Fart Particle "+size];
				prefabClone 							= PoolManager.Pools["Particles"].Spawn(prefabName, myTransform.position, prefabName.rotation);
				break;
			
			case SplatType.slow:
				prefabName 								= PoolManager.Pools["Particles"].prefabs["Honey Particle "+size];
				prefabClone 							= PoolManager.Pools["Particles"].Spawn(prefabName, myTransform.position-new Vector3(0, 0.49f, 0), prefabName.rotation);
				break;
			
			default:
				prefabName 								= PoolManager.Pools["Particles"].prefabs["Explosion Particle "+size];
				prefabClone 							= PoolManager.Pools["Particles"].Spawn(prefabName, myTransform.position, prefabName.rotation);
				break;
		}
		
		// Play the particles
		if (prefabClone != null)
		{
			prefabClone.particleSystem.Play();
		}
	}


	/// <summary>
	/// Same as ScaleHorizontal, but along rows. One row step is rangeCol cells. Unlike the
	/// horizontal walk, a close cell only stops the spread when IsNotInOccupantsList is also true
	/// for it.
	/// </summary>
	private void ScaleVertical(int range, float cellSize)
	{
		// Grab half the current cell size
		float halfCellSize 								= cellSize*0.5f;
		
		// Set the size of the splatter to be current cell
		// on the horizontal and vertical
		float size 										= cellSize;
		
		// Set current position of explosion
		float zstart									= 0;

		
		// GO UP
		for (int ix = 1; ix <= range; ix++)
		{
			if (myRow+ix < rangeRow)
			{
				// Moving up one row adds a full row of columns to the index. With 15 columns, two
				// rows up is cellIndex + 30.
				cellClone								= cellIndex +(rangeCol*ix);
				if (mySingleton.BlockSpaces.IndexOf(cellClone) != -1)
				{
					// Stop the loop immediately
					break;
				}

				// This means this cell is close to our current position
				if (mySingleton.IfCellClose(cellClone) && mySingleton.IsNotInOccupantsList(cellClone))
				{
					// Stop the loop immediately
					break;
				}

				size 									+= cellSize;
				zstart 									+= halfCellSize;				
			}
			else
			{
				// Stop the loop immediately
				break;
			}
			
		}
		
		
		// GO DOWN
		for (int ix = 1; ix <= range; ix++)
		{
			if (myRow-ix >= 0)
			{
				cellClone								= cellIndex -(rangeCol*ix);
				if (mySingleton.BlockSpaces.IndexOf(cellClone) != -1)
				{
					// Stop the loop immediately
					break;
				}
				
				// This means this cell is close to our current position
				if (mySingleton.IfCellClose(cellClone) && mySingleton.IsNotInOccupantsList(cellClone))
				{
					// Stop the loop immediately
					break;
				}
				
				size 									+= cellSize;
				zstart 									-= halfCellSize;
			}
			else
			{
				// Stop the loop immediately
				break;
			}
			
		}
		
		// Scale the cube
		myTransform.localScale						= new Vector3(myTransform.localScale.x, myTransform.localScale.y, size);
		myTransform.position							+= new Vector3(0, 5.501f, zstart);


		// Store Prefab Name
		prefabName										= null;
		prefabClone										= null;
		
		
		// SETTING UP THE TYPE OF PARTICLES
		switch (splatType)
		{
			case SplatType.acid:
				prefabName 								= PoolManager.Pools["Particles"].prefabs["Acid Particle "+size];
				prefabClone 							= PoolManager.Pools["Particles"].Spawn(prefabName, myTransform.position-new Vector3(0, 0.47f, 0), prefabName.rotation);
				break;
				
			case SplatType.deadly:
				prefabName 								= PoolManager.Pools["Particles"].prefabs["Fart Particle "+size];
				prefabClone 							= PoolManager.Pools["Particles"].Spawn(prefabName, myTransform.position, prefabName.rotation);
				break;
				
			case SplatType.slow:
				prefabName 								= PoolManager.Pools["Particles"].prefabs["Honey Particle "+size];
				prefabClone 							= PoolManager.Pools["Particles"].Spawn(prefabName, myTransform.position-new Vector3(0, 0.49f, 0), prefabName.rotation);
				break;
				
			default:
				prefabName 								= PoolManager.Pools["Particles"].prefabs["Explosion Particle "+size];
				prefabClone 							= PoolManager.Pools["Particles"].Spawn(prefabName, myTransform.position, prefabName.rotation);
				break;
		}

		// Play the particles
		if (prefabClone != null)
		{
			// The particle prefab is laid out along X, so turning it 90 degrees lines it up with
			// the vertical patch.
			prefabClone.eulerAngles					= new Vector3(0, 90,0);
			prefabClone.particleSystem.Play();
		}
	}


	// Function to destroy the particles
	public void DespawnParticle()
	{
		if (prefabClone != null)
		{
			prefabClone.particleSystem.loop 		= false;
			
			foreach (Transform child in prefabClone)
			{
				child.particleSystem.loop 			= false;
			}
			
			prefabClone								= null;
		}
	}
	
	
	// Long countdown
	IEnumerator SplatDuration()
	{
		bool looper = true;
		int frameCount = Time.frameCount;
		while (looper)
		{
			// This is the number of frames since the last check, and it scales deltaTime as a
			// rough measure of the time that has passed.
			frameCount					 = Time.frameCount 			- frameCount;
			duration					-= Time.deltaTime * frameCount;
			
			// Time is up!
			if (duration <= 0)
			{
				looper = false;
				
				myTransform.position	+= new Vector3(0, -2, 0);
				yield return new WaitForSeconds(1);

				// Destroy the splat
				DestroyObject();
			}
			
			// Destroy the particle
			if (prefabClone != null)
			{
				if (duration <= 4)
				{
					prefabClone.particleSystem.loop = false;
					
					foreach (Transform child in prefabClone)
					{
						child.particleSystem.loop 	= false;
					}
					
					prefabClone						= null;					
				}
			}

			// Store framecount again before looping
			frameCount 				= Time.frameCount;
			
			// Wait to the for next loop
			yield return new WaitForSeconds(duration/duration);
		}
	}
	
	
	// Set the distances
	public void SetDistanceAndTypeAndDurationOfSplat(int horizontal, int vertical, SplatType type, float splatDuration)
	{
		duration									= splatDuration;
		distanceX									= horizontal;
		distanceZ									= vertical;
		splatType									= type;
	}
	
	
	// Destroy the Splatter
	public void DestroyObject()
	{
		PoolManager.Pools["Objects"].Despawn(myTransform);
	}
	
	/// <summary>
	/// Pooled objects come back for reuse, so reset to the defaults and park off-grid at x = -10
	/// for the next spawn.
	/// </summary>
	void OnDespawned()
	{
		TransformFinder();

		// Reset
		SetDistanceAndTypeAndDurationOfSplat(1,1,SplatType.none,0);
		myTransform.position						= new Vector3(-10, 0 , 0);
		collider.transform.localPosition			+= new Vector3(0, 2, 0);
		myTransform.localScale						= new Vector3(1, 1, 1);
	}
}
