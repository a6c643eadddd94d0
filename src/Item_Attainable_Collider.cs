/*
 * Drives the life of a pooled pickup item. When spawned it plays a particle and an optional sound,
 * enables its collider after 0.25 s and becomes destructible after one second in total. An
 * explosion trigger breaks the mesh and despawns the item through IGotDestroyed. IGotEaten returns
 * itemName and removes the item through IPickItUp, either directly or by way of the rotation
 * component's despawn animation. OnDespawned clears the flags, so each reuse stays untouchable
 * until the spawn timers run again.
 */
using UnityEngine;
using System.Collections;
using MyDataStorage;

public class Item_Attainable_Collider : MonoBehaviour {
	public ItemType itemType = ItemType.none;
	public Props_Child_Collider pCCollider;
	public Item_Attainable_Rotation iaRotation;
	public string itemName;
	private Transform prefab;

	private Transform myTransform;

	private bool isDestructible;

	/// <summary>
	/// The transform is cached first because IGotDestroyed, IGotEaten, IPickItUp and SpawnAudio all
	/// read myTransform.
	/// </summary>
	private IEnumerator OnSpawned ()
	{	if (myTransform == null) {
			myTransform = transform;
		}

		prefab = null;
		prefab = PoolManager.Pools ["Particles"].prefabs ["Item Spawn"];
		if (prefab != null) {
			PoolManager.Pools ["Particles"].Spawn (prefab, myTransform.position, prefab.rotation);
		}

		//audio
		MySingleton mySingleton = new MySingleton ();
		if (mySingleton.IsPoofAllowed) {
			Debug.Log(name);
			SpawnAudio ("spawn sweets", 0.75f);
		}

		// The two waits add up: the collider turns on at 0.25 s and the item becomes destructible
		// at 1.0 s, so an explosion that touches it in between is ignored.
		yield return new WaitForSeconds (0.25f);
		collider.enabled = true;

		yield return new WaitForSeconds (0.75f);
		isDestructible = true;
	}

	public void OnTriggerEnter (Collider other)
	{	if (other.tag == "explosion") {
			if (isDestructible && gameObject.activeSelf) {
				// Disabling the collider at once stops further explosion triggers from starting
				// IGotDestroyed a second time.
				collider.enabled = false;

				if (pCCollider == null) {
					pCCollider = GetComponent<Props_Child_Collider> ();
				}

				if (pCCollider != null) {
					pCCollider.ExplodeMesh ();
				}

				StartCoroutine ("IGotDestroyed");
			}
		}
	}

	public ItemType GetItemType ()
	{	return itemType;
	}

	private IEnumerator IGotDestroyed ()
	{	if (gameObject.activeSelf) {
			collider.enabled = false;

			prefab = null;
			prefab = PoolManager.Pools ["Particles"].prefabs ["Item Destroyed"];
			if (prefab != null) {
				PoolManager.Pools ["Particles"].Spawn (prefab, myTransform.position, prefab.rotation);
			}

			// Random.Range with int arguments excludes the upper bound, so this picks one of four
			// clips, with suffixes 000 through 003.
			SpawnAudio ("softBlock hit 00" + Random.Range (0, 4));

			yield return new WaitForFixedUpdate ();

			PoolManager.Pools ["Items"].Despawn (myTransform);
		}
	}

	/// <summary>
	/// The name is returned at once; the particle, pick-up effect and despawn finish later in
	/// IPickItUp.
	/// </summary>
	public string IGotEaten ()
	{	prefab = null;
		prefab = PoolManager.Pools ["Particles"].prefabs ["Item Spawn"];
		if (prefab != null) {
			PoolManager.Pools ["Particles"].Spawn (prefab, myTransform.position, prefab.rotation);
		}

		StartCoroutine ("IPickItUp");
		
		return itemName;
    }

    private IEnumerator IPickItUp()
    {	if (gameObject.activeSelf) {
			collider.enabled = false;

			prefab = null;
			prefab = PoolManager.Pools["Particles"].prefabs["Pick Up Item"];
			if (prefab != null) {
				PoolManager.Pools["Particles"].Spawn(prefab, myTransform.position + new Vector3(0f, 0.5f, 0f), prefab.rotation);
			}

			yield return new WaitForSeconds(0.25f);
			if (iaRotation != null) {
				iaRotation.PlayDespawnAnim();
			} else {
				PoolManager.Pools["Items"].Despawn(myTransform);
			}
		}
	}

	private void	ItemAudio ()
	{	switch (itemType)
		{	case ItemType.candy:
				SpawnAudio ("bite 000");
			break;

			case ItemType.cake:
				SpawnAudio ("bite 003");
			break;

			case ItemType.choco:
				SpawnAudio ("bite 002");
			break;

			case ItemType.cookie:
				SpawnAudio ("bite 001");
			break;

			default:
				SpawnAudio ("bite 000");
			break;
		}
	}

	/// <summary>
	/// Pitch is randomised between 0.8 and 1, and the default volume is 1; OnSpawned passes 0.75.
	/// </summary>
	private void	SpawnAudio (string clipName, float volume = 1f)
	{	AudioSource audio = SoundManager.PlaySFX (SoundManager.Load (clipName), volume, Random.Range (0.8f, 1f), myTransform.position);
		audio.minDistance = 5f;
	}

	/// <summary>
	/// Resetting both flags means a reused item cannot be hit or destroyed until OnSpawned
	/// re-enables them.
	/// </summary>
	public void OnDespawned ()
	{	isDestructible = false;
		collider.enabled = false;
	}
}
