using UnityEngine;
using System.Collections;
using MyDataStorage;

/// <summary>
/// Pooled mine-style trap. It arms after timeToActivate, then explodes when an ant touches it, or
/// the player once the player has left it and the delay has passed. Acid splats set it off at once,
/// and explosions take one life per hit.
/// </summary>
public class Item_Trap_BugLeg : MonoBehaviour
{
	// VARIABLES
	public bool						playerTrigger;
	public bool						playerExit;
	public bool						trapSetted;
	public bool						isVulnerable;
	private MySingleton				mySingleton;
	
	// PLUGINS
	public Transform				myTransform;
	public Transform				childTransform;
	public GameObject				childGameObject;
	public Transform				prefabName;									//< Prefab

	// VARYING VARIABLES
	public float					timeToActivate				= 1;			//< Trap Activation


	public int						life						= 2;		// Trap Life
	public float					vulnerableDuration			= 0.5f;		// Explosion Vulnerable Delay


	/// <summary>
	/// Rotating the mesh at random on each spawn varies how placed traps look. Arming starts over
	/// every time the trap is spawned.
	/// </summary>
	void OnSpawned()
	{
		// Single instance
		SingletonFinder();

		// Transform Finder
		TransformFinder();
		
		// Randomizer rotation
		RandomDirection();
		
		// Turn on the appearance
		if (childGameObject != null)
		{
			childGameObject.renderer.enabled 		= true;
		}
		
		// Spawn an animation
		prefabName 							= null;
		prefabName 							= PoolManager.Pools["Particles"].prefabs["Item Spawn"];
		if (prefabName != null)
		{
			PoolManager.Pools["Particles"].Spawn(prefabName, myTransform.position+new Vector3(0,0.25f,0), prefabName.rotation);
		}		

		// Start trap timer
		StartCoroutine("TrapActivate", timeToActivate);
	}
	
	
	
	void SpawnAudio(string clipName, float volume = 1 )
	{
		// minDistance 2 keeps the sound at full volume close to the trap before it starts to fall
		// off.
		AudioSource source 										= SoundManager.PlaySFX(SoundManager.Load(clipName), volume , Random.Range(0.8f, 1f), myTransform.position);
		source.minDistance 										= 2;
	}
	
	// FUNCTIONS
	//
	// Take the mesh object that was on child
	public GameObject ChildMeshObject()
	{
		ChildGameObjectFinder();
		return childGameObject;
	}
	public void ChildGameObjectFinder()
	{
		if (childGameObject == null)
		{
			foreach (Transform child in childTransform)
			{
				// This needs childTransform to be set first. TransformFinder finds it by the
				// "childProps" tag.
				if (child.tag == "mesh")
				{
					childGameObject					= child.gameObject;
					break;
				}
			}
		}
	}

	// Transform Finder
	public void TransformFinder()
	{
		// Get Transform Component
		if (myTransform == null)
		{
			myTransform 							= transform;
		}
		
		// Get child transform - known as Mesh
		if (childTransform == null)
		{
			foreach (Transform child in myTransform)
			{
				if (child.tag == "childProps")
				{
					childTransform					= child;
					break;
				}
			}
		}
	}
	
	// Random rotation
	public void RandomDirection()
	{
		if (childTransform != null)
		{
			childTransform.Rotate(Vector3.up * Random.Range(0,360));
		}
	}
	

	public void SingletonFinder()
	{
		if (mySingleton == null)
		{
			mySingleton						= new MySingleton();
		}
	}

	public IEnumerator TrapActivate(float hold)
	{
		yield return new WaitForSeconds(hold);
		trapSetted	= true;
	}
	
	// When enemy touch trap
	public void OnTriggerStay(Collider other)
	{
		// The trap does nothing to the player until the player has stepped off it once and
		// timeToActivate has passed, so whoever places it can walk away.
		if (trapSetted)
		{
			// check which tag by hit detection
			if (other.tag == "enemyAnt" || (other.tag == "player" && playerTrigger))
			{
				InstantiateExplosion();
				return;
			}
		}
		
		// Acid sets off the trap even before it is armed.
		if (other.tag == "splat")
		{
			// check which splat
			if (other.GetComponent<Item_Explosion_Splat>().splatType == SplatType.acid)
			{
				StopAllCoroutines();
				InstantiateExplosion();
				return;
			}
		}
		else if (other.tag == "explosion")
		{
			// Life goes down on every frame of contact, but isVulnerable lets only the first hit
			// start a grace period. Later hits during the grace period still lower life without
			// exploding, and the next check may then explode.
			life--;
			// destroy
			if (!isVulnerable)
			{
				isVulnerable					= true;
				if (life <= 0)
				{
					StopAllCoroutines();
					InstantiateExplosion();
					return;
				}
				else
				{
					if (gameObject.activeSelf)
					{
						StartCoroutine("Vulnerable",vulnerableDuration);
					}
				}
			}
		}		
	}

	// Explosion cannot harm trap after getting hit
	public IEnumerator Vulnerable(float duration)
	{
		yield return new WaitForSeconds(duration);
		isVulnerable						= false;
	}
	
	
	// When player exit trap
	public void OnTriggerExit(Collider other)
	{
		// Check if player trigger is active
		if (other.tag == "player" && !playerExit)
		{
			playerExit							= true;
			if (gameObject.activeSelf)
			{
				StartCoroutine("PlayerTrapCanEffect", timeToActivate);
			}
		}
	}
	// Delay when player is in trap
	IEnumerator PlayerTrapCanEffect(float hold)
	{
		yield return new WaitForSeconds(hold);
		playerTrigger						= true;
	}
	
	
	// Objects spawn on hit
	public void InstantiateExplosion()
	{
		if (PoolManager.Pools.ContainsKey("Objects"))
		{
			// Audio
			SpawnAudio("explosion", 1);
			
			// Object
			prefabName 							= null;
			prefabName 							= PoolManager.Pools["Objects"].prefabs["Explosion Collada BugLeg"];
			if (prefabName != null)
			{
				PoolManager.Pools["Objects"].Spawn(prefabName, myTransform.position,myTransform.rotation);
			}
			
			// Spawn an animation
			prefabName 							= null;
			prefabName 							= PoolManager.Pools["Particles"].prefabs["Bomb Explode"];
			if (prefabName != null)
			{
				PoolManager.Pools["Particles"].Spawn(prefabName, myTransform.position+new Vector3(0,0.5f,0), prefabName.rotation);
			}	
		}
		// It despawns even with no "Objects" pool, so no effects are shown in that case.
		DestroyObject();
	}
	
	// Just destroy itself
	public void DestroyObject()
	{
		if (gameObject.activeSelf)
		{
			PoolManager.Pools["Objects"].Despawn(myTransform);
		}
	}
	
	
	/// <summary>
	/// Besides resetting, this updates the shared trap count and grid entry, so every despawn
	/// lowers BugLegPlanted once.
	/// </summary>
	void OnDespawned()
	{
		// Single instance
		SingletonFinder();
	
		TransformFinder();

		// Reset values
		life									= 2;
		playerTrigger							= false;
		playerExit								= false;
		trapSetted								= false;
		isVulnerable							= false;
		mySingleton.BugLegPlanted--;
		mySingleton.RunExplodeTrap();
		mySingleton.RemoveToGridList(myTransform.position, false);
		myTransform.position 					= new Vector3(-10,0,0);
	}
}
