/*
 * Drives a pooled flying bomb: on spawn it counts flyTime down from flyDuration and then explodes,
 * spawning blast prefabs and a burn mark and despawning itself. StopBomb freezes it by swapping
 * the fly countdown for a stop countdown, which pauses the animation and can show a HUD counter,
 * and which restarts the full fly countdown when it ends. AutoExplode explodes a flying bomb but
 * only ends the stop of a frozen one. Coroutines are started and stopped by name so they can be
 * cancelled, and IsDestroyed keeps the explosion and the despawn from running twice.
 */
using UnityEngine;
using System.Collections;
using MyDataStorage;

public class Item_Bomb_FlyHead : MonoBehaviour
{
	private MySingleton mySingleton;

	/// <summary>
	/// Seconds left before the bomb explodes; FlyHeadDuration sets it to flyDuration and counts it
	/// down.
	/// </summary>
	public float flyTime;
	/// <summary>
	/// Seconds left in a stop. StopBomb's second branch refills it, which lengthens a running
	/// RestartFlyHeadDuration because that loop reads this field.
	/// </summary>
	public float stopTime;

	public bool isTaken;
	public bool isStop;
	private bool isDestroyed;

	public Transform myTransform;
	public AnimationState animationIdle;
	public MeshExploder myExploder;

	public float   flyDuration  = 3;
	public float   stopDuration = 3;
	public float waitDuration = 0.5f;

	/// <summary>
	/// Scratch slot that each spawn method reuses for the prefab it looks up; every lookup
	/// overwrites it.
	/// </summary>
	public Transform prefabName;
	public Transform prefabTimer;
	/// <summary>
	/// HUD countdown instance spawned by HudSpawn, null when none is shown.
	/// </summary>
	private Transform webHUD;

	public Material myNormalMat;
	public Material myStopMat;


	/// <summary>
	/// Pool callback: fills missing references, clears all three flags, restores the normal look
	/// and starts the fly countdown, which also spawns a puff and a timer.
	/// </summary>
	public void OnSpawned()
	{
		AnimationFinder();
		TransformFinder();
		SingletonFinder();
		IsDestroyed = false;
		IsStop      = false;
		IsTaken     = false;
		ChangeToNormMaterial();

		if(renderer != null)
		{
			renderer.enabled = true;
		}

		StartCoroutine("FlyHeadDuration");
	}

	public void ItemSpawnParticle()
	{
		prefabName = null;
		prefabName = PoolManager.Pools["Particles"].prefabs["Item Spawn"];
		
		if(prefabName != null)
		{
			PoolManager.Pools["Particles"].Spawn(prefabName, myTransform.position + new Vector3(0, 0.5f, 0), prefabName.rotation);
		}
	}
	
	public void BombTimer()
	{
		prefabName = null;
		prefabName = PoolManager.Pools["Objects"].prefabs["Bomb Timer"];
		
		if(prefabName != null)
		{
			// A restarted countdown replaces the timer of the one before.
			if(prefabTimer != null)
			{
				PoolManager.Pools["Objects"].Despawn(prefabTimer);
			}

			prefabTimer = PoolManager.Pools["Objects"].Spawn(prefabName, myTransform.position, prefabName.rotation);
		}
	}
	
	public void SingletonFinder()
	{
		if(mySingleton == null)
		{
			mySingleton = new MySingleton();
		}

	}

	public void AnimationFinder()
	{
		if(animationIdle == null)
		{
			animationIdle = animation["idle"];
		}

	}

	public void TransformFinder()
	{
		if(myTransform == null)
		{
			myTransform = transform;
		}

	}
	
	/// <summary>
	/// Each pass waits one fixed step and then subtracts Time.deltaTime, so with flyDuration 3 the
	/// bomb explodes after about 3 seconds unless this coroutine is stopped by name first.
	/// </summary>
	public IEnumerator FlyHeadDuration()
	{
		flyTime = flyDuration;
		ItemSpawnParticle();
		BombTimer();

		while(true)
		{
			if(flyTime <= 0)
			{
				InstantiateExplosion();

				break;
			}
			
			yield return new WaitForFixedUpdate();
			
			flyTime -= Time.deltaTime;
		}
	}
	

	/// <summary>
	/// An ant that bumps into the bomb is sent back the way it came, and the cell at the bomb's
	/// position is closed.
	/// </summary>
	public void OnCollisionEnter(Collision other)
	{
		if(other.gameObject.tag == "enemyAnt")
		{
			other.gameObject.GetComponent<AI_Locomotion>().StopAndOppositeDirection();

			mySingleton.GetCellIndexAndCloseIt(myTransform.position);
		}
	}

	/// <summary>
	/// A flying bomb explodes at once. A stopped one has both countdowns stopped, its HUD removed
	/// and its normal look restored, and the full fly countdown restarts only while its GameObject
	/// is active, since StartCoroutine cannot run on an inactive object.
	/// </summary>
	public void AutoExplode()
	{
		if(!IsStop && !IsDestroyed)
		{
			InstantiateExplosion();
		}
		else
		{
			StopCoroutine("RestartFlyHeadDuration");
			StopCoroutine("FlyHeadDuration");

			if(gameObject.activeSelf)
			{
				StartCoroutine("FlyHeadDuration", flyDuration);
			}
			
			HudDespawn();
			ChangeToNormMaterial();

			IsStop      = false;
		}
	}

	/// <summary>
	/// The word selects the kind of stop. "StartDisableItem" also shows a puff and a HUD counter.
	/// "StartScissorSlice" freezes the countdown but leaves IsStop false, so a later AutoExplode
	/// still detonates. Any other word sets IsStop. A call made while already stopped only refills
	/// stopTime and resets the HUD counter.
	/// </summary>
	public void StopBomb(string word)
	{
		if(!IsStop && !IsDestroyed)
		{
			// Both names are stopped before the restart; otherwise a second stop countdown or the
			// fly countdown would keep running alongside the new one.
			StopCoroutine("RestartFlyHeadDuration");
			StopCoroutine("FlyHeadDuration");
			StartCoroutine("RestartFlyHeadDuration");

			if(word == "StartDisableItem")
			{
				SpawnParticle();
				HudSpawn();
			}

			if(word != "StartScissorSlice")
			{
				IsStop      = true;
			}
			else
			{
				IsStop      = false;
			}
		}
		else
		{
			stopTime   = stopDuration;

			if(webHUD != null)
			{
				if(word == "StartDisableItem")
				{
					webHUD.GetComponent<UI_HudText_Link>().ResetCountDown((int) stopDuration);
				}
			}
		}
	}

	/// <summary>
	/// In the stopped look the bomb leaves the grid list and its collider becomes a trigger, so
	/// OnCollisionEnter no longer fires while it stays that way.
	/// </summary>
	public void ChangeToStopMaterial()
	{
		if(myStopMat != null)
		{
			renderer.sharedMaterial = myStopMat;
		}

		mySingleton.RemoveToGridList(myTransform.position, true);

		collider.isTrigger      = true;
	}

	/// <summary>
	/// The collider becomes solid again, so ants collide with it and OnCollisionEnter fires again.
	/// </summary>
	public void ChangeToNormMaterial()
	{
		if(myNormalMat != null)
		{
			renderer.sharedMaterial = myNormalMat;
		}

		collider.isTrigger      = false;
	}

	/// <summary>
	/// Only an active HUD is returned to the pool. In either case a puff is spawned and webHUD is
	/// cleared, so StopBomb's refill branch skips the HUD reset afterwards.
	/// </summary>
	public void HudDespawn()
	{
		if(webHUD != null)
		{
			if(webHUD.gameObject.activeSelf)
			{
				PoolManager.Pools["Objects"].Despawn(webHUD);
			}

			SpawnParticle();
			webHUD = null;
		}
	}

	public void SpawnParticle()
	{
		prefabName = PoolManager.Pools["Particles"].prefabs["Ant Spawn"];
		
		if(prefabName != null)
		{
			PoolManager.Pools["Particles"].Spawn(prefabName, myTransform.position + new Vector3(0, 0.5f, 0), myTransform.rotation);
		}
	}

	/// <summary>
	/// The HUD is spawned at (-5,-5,-5). GUITrapCountDown receives its parent at spawn before the
	/// HUD is moved under the UI camera; swapping the last two lines would pass the camera
	/// transform instead.
	/// </summary>
	public void HudSpawn()
	{
		prefabName = PoolManager.Pools["Objects"].prefabs["AntPointer"];
		webHUD = PoolManager.Pools["Objects"].Spawn(prefabName, new Vector3(-5, -5, -5), prefabName.rotation);
		var uiCamera             = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("UI"));
		UI_HudText_Link uiHud       = webHUD.GetComponent<UI_HudText_Link>();
		uiHud.GUITrapCountDown(myTransform, Camera.main, uiCamera, (int) stopDuration, webHUD.parent);
		webHUD.parent            = uiCamera.transform;
	}

	/// <summary>
	/// Pauses the idle animation and counts stopTime down once per fixed step. At zero it clears
	/// IsStop, restores the look and the animation speed, and starts a fresh fly countdown.
	/// </summary>
	IEnumerator RestartFlyHeadDuration()
	{
		stopTime   = stopDuration;
		if(animationIdle != null)
		{
			animationIdle.speed = 0;
		}

		while(true)
		{
			if(stopTime <= 0)
			{
				IsStop      = false;
				
				ChangeToNormMaterial();
				
				if(animationIdle != null)
				{
					animationIdle.speed = 1;
				}

				StartCoroutine("FlyHeadDuration", flyDuration);


				break;
			}
			
			yield return new WaitForFixedUpdate();
			
			stopTime -= Time.deltaTime;
		}
	}


	public bool IsTaken
	{
		get
		{
			return isTaken;
		}
		
		set
		{
			isTaken = value;
		}
	}

	/// <summary>
	/// True while StopBomb has frozen the bomb; AutoExplode and StopBomb both branch on it.
	/// </summary>
	public bool IsStop
	{
		get
		{
			return isStop;
		}
		
		set
		{
			isStop = value;
		}
	}

	public bool IsDestroyed
	{
		get
		{
			return isDestroyed;
		}
		
		set
		{
			isDestroyed = value;
		}
	}

	/// <summary>
	/// Plays the named clip at the bomb with a random value between 0.8 and 1.0 as the third
	/// argument, then sets the source's minDistance to 2.
	/// </summary>
	private void SpawnAudio(string filename, float volume = 1.0f)
	{
		AudioSource aud = SoundManager.PlaySFX(SoundManager.Load(filename), volume, Random.Range(0.8f, 1.0f), myTransform.position);
		aud.minDistance = 2f;
	}

	/// <summary>
	/// Removes the countdown timer, spawns the blast particle and two explosion prefabs, leaves a
	/// burn mark and despawns through DestroyObject, whose flag turns later calls into no-ops.
	/// </summary>
	public void InstantiateExplosion()
	{
		if(!IsDestroyed)
		{
			SpawnAudio("explosion", 1.0f);

			if(prefabTimer != null)
			{
				PoolManager.Pools["Objects"].Despawn(prefabTimer);
				prefabTimer = null;
			}

			if(PoolManager.Pools.ContainsKey("Objects"))
			{
				prefabName = null;
				prefabName = PoolManager.Pools["Particles"].prefabs["Bomb Explode"];
				
				if(prefabName != null)
				{
					PoolManager.Pools["Particles"].Spawn(prefabName, myTransform.position + new Vector3(0, 0.5f, 0), prefabName.rotation);
				}
				
				prefabName = null;
				prefabName = PoolManager.Pools["Objects"].prefabs["Explosion Collada Hor Hero"];
				
				if(prefabName != null)
				{
					PoolManager.Pools["Objects"].Spawn(prefabName, myTransform.position, prefabName.rotation);
				}
				
				prefabName = null;
				prefabName = PoolManager.Pools["Objects"].prefabs["Explosion Collada Ver Hero"];
				
				if(prefabName != null)
				{
					PoolManager.Pools["Objects"].Spawn(prefabName, myTransform.position, prefabName.rotation);
				}
			}

			SpawnBurnMark();
			DestroyObject();
		}
	}

	/// <summary>
	/// The mark sits 0.05 above the bomb's position, so it lies just over the ground.
	/// </summary>
	public void SpawnBurnMark()
	{
		if(PoolManager.Pools.ContainsKey("Particles"))
		{
			prefabName = null;
			prefabName = PoolManager.Pools["Particles"].prefabs["Burnt Ground"];
			
			if(prefabName != null)
			{
				PoolManager.Pools["Particles"].Spawn(prefabName, myTransform.position + new Vector3(0, 0.05f, 0), prefabName.rotation);
			}
		}
	}

	/// <summary>
	/// IsDestroyed is set before Despawn, so any later call does nothing until OnSpawned clears the
	/// flag.
	/// </summary>
	public void DestroyObject()
	{
		if(!IsDestroyed)
		{
			IsDestroyed = true;
			PoolManager.Pools["Objects"].Despawn(myTransform);
		}
	}

	/// <summary>
	/// Pool callback on return: lowers the planted count, runs the grid service's explode step,
	/// frees the bomb's grid entry and stops all countdowns. The animation speed is reset because a
	/// stop may have left it at 0, and the bomb is parked at (-10,0,0).
	/// </summary>
	void OnDespawned()
	{
		AnimationFinder();
		TransformFinder();
		SingletonFinder();
		mySingleton.FlyHeadPlanted--;
		mySingleton.RunExplodeBomb();
		mySingleton.RemoveToGridList(myTransform.position, true);
		StopAllCoroutines();

		if(animationIdle != null)
		{
			animationIdle.speed = 1;
		}

		
		webHUD = null;
		myTransform.position = new Vector3(-10, 0, 0);
	}
}
