/*
 * Spawns a horizontal and a vertical splat box from the "Objects" pool at this position and
 * rotation, gives each the same settings, then destroys itself; without that pool it just destroys
 * itself.
 */
using UnityEngine;

public class Item_Splat : MonoBehaviour
{
	// MEMBER VARIABLES
	public SplatType		splatType		= SplatType.none;
	public int				distanceX		= 1;
	public int				distanceZ		= 1;
	public float			duration		= 10f;
	
	
	// Use this for initialization
	void Start ()
	{	
		// Check if Pool Manager has Objects
		if (PoolManager.Pools.ContainsKey("Objects"))
		{
			Transform boxPrefabHor 			= PoolManager.Pools["Objects"].prefabs["Splat Box Hor"];
			Transform boxPrefabVer 			= PoolManager.Pools["Objects"].prefabs["Splat Box Ver"];
			
			Transform boxSpawnHor 			= PoolManager.Pools["Objects"].Spawn(boxPrefabHor, transform.position, transform.rotation);
			// Each box uses only the distance matching its own axis, and its OnSpawned waits a
			// fixed update before reading them, so setting them right after Spawn is in time.
			boxSpawnHor.GetComponent<Item_Explosion_Splat>().SetDistanceAndTypeAndDurationOfSplat(distanceX, distanceZ,splatType, duration);
			
			Transform boxSpawnVer 			= PoolManager.Pools["Objects"].Spawn(boxPrefabVer, transform.position, transform.rotation);
			boxSpawnVer.GetComponent<Item_Explosion_Splat>().SetDistanceAndTypeAndDurationOfSplat(distanceX, distanceZ,splatType, duration);
		}
		
		// Destroy gameObject after all instances are done.
		DestroyObject();
	}
	
	
	
	
	
	// FUNCTIONS
	//
	// Destroy gameObject
	public void DestroyObject()
	{
		Destroy(gameObject);
	}
}
