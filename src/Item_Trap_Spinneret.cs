using UnityEngine;
using System.Collections;
using MyDataStorage;

/// <summary>
/// Pooled web trap. Once armed it freezes an ant, or the player after the player has left it, pulls
/// the target into the web and then despawns. Acid splats arm it at once, and two explosion hits
/// destroy it.
/// </summary>
public class Item_Trap_Spinneret : MonoBehaviour
{
	// VARIABLES
	public bool							playerTrigger;
	public bool							playerExit;
	public bool							trapSetted;
	public bool							isVulnerable;
	public MySingleton					mySingleton;
	private Transform					prefab;
	private Transform					prefabClone;
	private Vector3						angle;
	private Vector3						prefabPos;
	private float						timeElapse;
	private float						duration;
	
	public float						timeToActivate				= 1;
	public Transform					myTransform;
	public Transform					childTransform;
	public GameObject					childGameObject;
	public AI_Locomotion				aiLocomotion;
	public Player_Control				playerControl;



	public int							life						= 2;
	public float						vulnerableDuration			= 0.5f;
	


	void OnSpawned()
	{
		// Transform Finder
		TransformFinder();

		// Single instance
		SingletonFinder();

		// Turn on the appearance
		if (childGameObject != null)
		{
			childGameObject.renderer.enabled 		= true;
		}
		
		// Spawn an animation
		prefab 								= null;
		prefab 								= PoolManager.Pools["Particles"].prefabs["Item Spawn"];
		if (prefab != null)
		{
			PoolManager.Pools["Particles"].Spawn(prefab, myTransform.position+new Vector3(0,0.25f,0), prefab.rotation);
		}		
		
		// Begin trap timer
		StartCoroutine("TrapActivate", timeToActivate);
	}	
	

	// FUNCTIONS
	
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

	
	void SingletonFinder()
	{
		if (mySingleton == null)
		{
			mySingleton							= new MySingleton();
		}
	}


	public IEnumerator TrapActivate(float hold)
	{
		yield return new WaitForSeconds(hold);
		trapSetted=true;
	}
	
	
	// When enemy touch trap
	public void OnTriggerStay(Collider other)
	{
		if (trapSetted)
		{
			// check which tag by hit detection
			if (other.tag == "enemyAnt")
			{
				// OnTriggerStay fires every frame of contact, but SpawnParticle turns the collider
				// off right away, so only one web sequence starts per trap.
				aiLocomotion						= other.GetComponent<AI_Locomotion>();
				
				// Lock down
				aiLocomotion.SetOnTrap();

				// Spawn the animation
				StartCoroutine("SpawnParticle",other.transform);
			}
			else if (other.tag == "player" && playerTrigger)
			{
				playerControl						= other.GetComponent<Player_Control>();
				
				// Lock down
				playerControl.SetOnTrap();
				
				// Spawn the animation
				StartCoroutine("SpawnParticle",other.transform);
			}
		}
		
		if (other.tag == "splat")
		{
			// check which splat
			if (!playerTrigger || !trapSetted)
			{
				if (other.GetComponent<Item_Explosion_Splat>().splatType == SplatType.acid)
				{
					trapSetted						= true;
					playerTrigger					= true;
				}
			}
		}
		else if (other.tag == "explosion" && !isVulnerable)
		{
			// Subtract life
			life--;
			
			// Destroy
			if (life <= 0)
			{
				// Destroy
				StopSpawnDestroy();
			}
			else
			{
				isVulnerable						= true;
				StartCoroutine ("Vulnerable",vulnerableDuration);
			}
		}
	}
	
	void SpawnAudio(string clipName, float volume = 1 )
	{
		AudioSource source 										= SoundManager.PlaySFX(SoundManager.Load(clipName), volume , Random.Range(0.8f, 1f), myTransform.position);
		source.minDistance 										= 2;
	}
	
	
	/// <summary>
	/// Coroutines must stop first so an active web pull or timer doesn't keep running on a
	/// despawned pooled object.
	/// </summary>
	void StopSpawnDestroy()
	{
		// First we need to stop the coroutine, because we
		// are going to spawn an explosion
		StopAllCoroutines();
		
		// Audio
		SpawnAudio("softBlock hit 00"+Random.Range(0,4), 1);
		
		// Destroys itself
		DestroyObject();
	}
	
	// Web Spawning
	IEnumerator SpawnParticle (Transform target)
	{
		// Turn off the collider, so others can passthrough it while webbing
		// the Player or any others.
		collider.enabled 							= false;
		
		// Spawn an animation
		prefab 									= null;
		prefab 									= PoolManager.Pools["Particles"].prefabs["Spinneret Burst"];
		if (prefab != null)
		{
			prefabClone 							= PoolManager.Pools["Particles"].Spawn(prefab, myTransform.position+new Vector3(0,0.25f,0), prefab.rotation);
			
			// to know the direction of the enemy
			angle 									= target.eulerAngles;
			prefabPos								= prefabClone.position;
			
			// The target's yaw picks the offset direction: near 0 moves back on Z, near 90 moves
			// back on X, and so on. Unity's eulerAngles are in 0 to 360, so the -45 bound only
			// matters at 0.
			if ((angle.y > -45 && angle.y <= 45) || angle.y > 315)
			{
				prefabPos.z 						-= 0.1f;
			}
			else if (angle.y > 45 && angle.y <= 135)
			{
				prefabPos.x 						-= 0.1f;
			}
			else if (angle.y > 135 && angle.y <= 225)
			{
				prefabPos.z 						+= 0.1f;
			}
			else if (angle.y > 225 && angle.y <= 315)
			{
				prefabPos.x 						+= 0.1f;
			}
			
			// Pulls the target down to ground level at the web point.
			prefabPos.y								= 0;

			// Stop enemy position and zoom it up to web and wait for
			// some seconds later.
			timeElapse 								= 0;
			duration								= prefabClone.particleSystem.duration;

			
			// Sound
			SpawnAudio("web shot", 1);
			
			// Run the time loop
			while(timeElapse < duration)
			{
				// Zoom enemy up to the point
				if (timeElapse >= duration/3)
				{
					target.position 			= Vector3.MoveTowards(target.position, prefabPos, Time.deltaTime);	
				}
				
				// Get the prefab to face onto the enemy
				prefabClone.LookAt(target.position + Vector3.down);
				
				// Because the orientation is wrong, so we have to flip the
				// angle 180 degrees
				angle									= prefabClone.eulerAngles;
				angle.y 								+= 180;
				prefabClone.eulerAngles					= angle;
				
				// Add Timer
				timeElapse 								+= Time.deltaTime;

				// A fixed-update step with deltaTime counting up uses the fixed timestep, so
				// timing stays tied to physics.
				yield return new WaitForFixedUpdate();
			}
		}
			
		// Destroys itself
		StopSpawnDestroy();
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
		playerTrigger							= true;
	}
	
	
	// Explosion cannot harm trap after getting hit
	public IEnumerator Vulnerable(float duration)
	{
		yield return new WaitForSeconds(duration);
		isVulnerable						= false;
	}	
	
	
	// Spawn an animation and destroy itself
	public void DestroyObject()
	{
		// If you still have free spinneret
		if (gameObject.activeSelf)
		{
			// Spawn an animation
			prefab 							= null;
			prefab 							= PoolManager.Pools["Particles"].prefabs["Item Spawn"];
			if (prefab != null)
			{
				PoolManager.Pools["Particles"].Spawn(prefab, myTransform.position+new Vector3(0,0.25f,0), prefab.rotation);
			}		
			
			// The activeSelf check keeps the object from being despawned twice, for example when
			// OnTriggerStay and SpawnParticle both reach StopSpawnDestroy.
			PoolManager.Pools["Objects"].Despawn(myTransform);
		}
	}
	
	void OnDespawned()
	{
		// Transform Finder
		TransformFinder();

		// Single instance
		SingletonFinder();
		
		// Reset values
		life									= 2;
		aiLocomotion							= null;
		playerControl							= null;
		playerTrigger							= false;
		playerExit								= false;
		trapSetted								= false;
		isVulnerable							= false;
		// SpawnParticle turned the collider off, so it has to be turned back on for the next
		// spawn.
		collider.enabled						= true;
		
		mySingleton.SpinneretPlanted--;
		mySingleton.RunExplodeSpin();
		mySingleton.RemoveToGridList(myTransform.position, false);
		myTransform.position 					= new Vector3(-10,0,0);
	}
}
