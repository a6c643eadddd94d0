/*
 * A pooled, destructible board block. On spawn it caches its props child and mesh, may turn the
 * props to a random angle, and closes its grid cell through the singleton. A hit goes through
 * DestroyObject: a resin block's first hit only sets it burning, and any other hit starts
 * SlowDestruction (sound, mesh explosion, fire removal, singleton notice, despawn). On the way
 * back to the "Blocks" pool it leaves a splat effect and its hidden item. OnDespawned then stops
 * coroutines, clears the item and fire, frees the grid cell and parks the block off the board.
 */
using System.Collections;
using UnityEngine;

public class Obstacle_Box : MonoBehaviour
{
	/// <summary>
	/// Created on first need by SingletonFinder. It closes the grid cell on spawn, is told of the
	/// destruction, and frees the cell on despawn.
	/// </summary>
	private MyDataStorage.MySingleton mySingleton;
	public BlockType blockType;
	public SoftType softType = SoftType.none;
	public bool isRotate = false;

	public int distanceX = 1;
	public int distanceZ = 1;
	public float duration = 10;

	private bool isDestroyed = false;

	/// <summary>
	/// Prefab name in the "Items" pool, dropped when the block despawns; empty means no drop.
	/// OnDespawned clears it so a reused block does not repeat the last item.
	/// </summary>
	public string itemOutput = string.Empty;
	private Transform prefabSpawn;
	private Transform prefabClone;
	/// <summary>
	/// Holds the burning effect from SpawnExplosion until SlowDestruction or OnDespawned despawns
	/// it; prefabClone only holds the latest spawn.
	/// </summary>
	private Transform prefabParticle;

	public Transform myTransform;
	public Transform childTransform;

	public GameObject childGameObject;
	public MeshExploder myExploder;

	/// <summary>
	/// Set by a resin block's first hit, so the next DestroyObject call really destroys it.
	/// </summary>
	public bool isHit = false;

	public GameObject ChildMeshObject ()
	{
		ChildGameObjectFinder ();

		return this.childGameObject;
	}

	public void ChildGameObjectFinder ()
	{
		// Searches only while unset and needs childTransform, so TransformFinder must run first.
		// All children are scanned, so the last child with a matching tag wins.
		if (this.childGameObject == null) {
			foreach (Transform child in this.childTransform) {
				if (child.tag == "meshAlpha") {
					this.childGameObject = child.gameObject;
				} else if (child.tag == "meshAlphaJpeg") {
					this.childGameObject = child.gameObject;
				} else if (child.tag == "meshJpeg") {
					this.childGameObject = child.gameObject;
				}
			}
		}
	}

	public void MeshExploderFinder ()
	{
		this.ChildGameObjectFinder ();

		if (this.childGameObject != null && this.myExploder == null) {
			this.myExploder = this.childGameObject.GetComponent<MeshExploder> ();
		}
	}

	public void SingletonFinder ()
	{
		if (this.mySingleton == null) {
			this.mySingleton = new MyDataStorage.MySingleton ();
		}
	}

	public void TransformFinder ()
	{
		if (this.myTransform == null) {
			this.myTransform = this.transform;
		}

		if (this.childTransform == null) {
			// Only direct children are checked, and the first one tagged "childProps" is kept.
			foreach (Transform child in this.myTransform) {
				if (child.tag == "childProps") {
					this.childTransform = child;
					break;
				}
			}
		}
	}

	public void RandomDirection ()
	{
		if (this.childTransform != null && this.isRotate) {
			// The integer Range excludes 360, so the props turn a whole number of degrees from 0
			// to 359 around Y.
			this.childTransform.Rotate (Vector3.up * UnityEngine.Random.Range (0, 360));
		}
	}

	public void OnSpawned ()
	{
		this.SingletonFinder ();

		// Transforms must be found before the mesh, because ChildGameObjectFinder walks
		// childTransform.
		this.TransformFinder ();
		this.ChildGameObjectFinder ();
		this.RandomDirection ();

		this.mySingleton.GetCellIndexAndCloseIt (this.myTransform.position);

		// Resets both flags so a reused pooled block can be destroyed again and a resin block
		// again takes two hits.
		this.IsDestroyed = false;

		this.isHit = false;
	}

	public void SetItemOutput (string item)
	{
		this.itemOutput = item;
	}

	public void InstantiateSplat (SplatType type)
	{
		this.SplashSpawning ();

		// Two splat prefabs, horizontal and vertical, get the same distances, type and duration,
		// which sets how far the effect reaches along each axis.
		this.prefabSpawn = PoolManager.Pools ["Objects"].prefabs ["Splat Box Hor"];
		this.prefabClone = PoolManager.Pools ["Objects"].Spawn (this.prefabSpawn, this.myTransform.position, this.myTransform.rotation);
		this.prefabClone.GetComponent<Item_Explosion_Splat> ().SetDistanceAndTypeAndDurationOfSplat (this.distanceX, this.distanceZ, type, this.duration);

		this.prefabSpawn = PoolManager.Pools ["Objects"].prefabs ["Splat Box Ver"];
		this.prefabClone = PoolManager.Pools ["Objects"].Spawn (this.prefabSpawn, this.myTransform.position, this.myTransform.rotation);
		this.prefabClone.GetComponent<Item_Explosion_Splat> ().SetDistanceAndTypeAndDurationOfSplat (this.distanceX, this.distanceZ, type, this.duration);
	}

	public void SplashSpawning ()
	{
		switch (this.blockType) {
		case BlockType.lemon:
			this.prefabSpawn = PoolManager.Pools ["Particles"].prefabs ["Splash Acid"];
			// Lemon and honey splashes sit at height 0.1 with the prefab's own rotation; the poop
			// splash uses the block's full position and rotation.
			this.prefabClone = PoolManager.Pools ["Particles"].Spawn (this.prefabSpawn, new Vector3 (this.myTransform.position.x, 0.1f, this.myTransform.position.z), this.prefabSpawn.rotation);

			this.SpawnAudio ("splash lemon");

			break;
		case BlockType.poop:
			this.prefabSpawn = PoolManager.Pools ["Particles"].prefabs ["Splash Fart"];
			this.prefabClone = PoolManager.Pools ["Particles"].Spawn (this.prefabSpawn, this.myTransform.position, this.myTransform.rotation);

			this.SpawnAudio ("splash fart");

			break;
		case BlockType.honey:
			this.prefabSpawn = PoolManager.Pools ["Particles"].prefabs ["Splash Honey"];
			this.prefabClone = PoolManager.Pools ["Particles"].Spawn (this.prefabSpawn, new Vector3 (this.myTransform.position.x, 0.1f, this.myTransform.position.z), this.prefabSpawn.rotation);

			this.SpawnAudio ("splash honey");

			break;
		default:
			break;
		}
	}

	public bool IsDestroyed {
		get {
			return this.isDestroyed;
		}
		set {
			this.isDestroyed = value;
		}
	}

	private void SplatCreation ()
	{
		// Honey leaves a slow splat, lemon acid and poop deadly; any other type leaves no splat,
		// just as SplashSpawning spawns nothing for it.
		switch (this.blockType) {
		case BlockType.honey:
			this.InstantiateSplat (SplatType.slow);
			break;
		case BlockType.lemon:
			this.InstantiateSplat (SplatType.acid);
			break;
		case BlockType.poop:
			this.InstantiateSplat (SplatType.deadly);
			break;
		default:
			break;
		}
	}

	public void SpawnExplosion ()
	{
		this.SpawnAudio ("explosion");

		// Stored in prefabParticle so SlowDestruction or OnDespawned can despawn this burning effect
		// later.
		this.prefabSpawn = PoolManager.Pools ["Particles"].prefabs ["Burning"];
		this.prefabParticle = PoolManager.Pools ["Particles"].Spawn (this.prefabSpawn, this.myTransform.position + new Vector3 (0f, 0.25f, 0f), this.prefabSpawn.rotation);

		this.SpawnBurnMark ();
	}

	public void SpawnBurnMark ()
	{
		// Unlike the other spawns, this one checks that the pool and prefab exist first.
		if (PoolManager.Pools.ContainsKey ("Particles")) {
			this.prefabSpawn = PoolManager.Pools ["Particles"].prefabs ["Burnt Ground"];
			if (this.prefabSpawn != null) {
				PoolManager.Pools ["Particles"].Spawn (this.prefabSpawn, this.myTransform.position - new Vector3 (0f, 0.45f, 0f), this.prefabSpawn.rotation);
			}
		}
	}

	public void ItemSpawning ()
	{
		if (this.itemOutput != string.Empty) {
			this.prefabSpawn = PoolManager.Pools ["Items"].prefabs [this.itemOutput];
			// Items drop at ground height y = 0, except "ExitHole", which keeps the block's own
			// position.
			if (this.itemOutput != "ExitHole") {
				PoolManager.Pools ["Items"].Spawn (this.prefabSpawn, new Vector3 (this.myTransform.position.x, 0f, this.myTransform.position.z), this.myTransform.rotation);
			} else {
				PoolManager.Pools ["Items"].Spawn (this.prefabSpawn, this.myTransform.position, this.myTransform.rotation);
			}
		}
	}

	public void DestroyObject ()
	{
		// Trace for resin: first call, isHit is false, so it burns and stays; second call sets
		// IsDestroyed and starts SlowDestruction. Other types skip the burning step. Once
		// IsDestroyed is set, calls do nothing until OnSpawned.
		if (!this.IsDestroyed) {
			if (this.blockType == BlockType.resin && !isHit) {
				this.isHit = true;

				this.SpawnExplosion ();
			} else {
				this.IsDestroyed = true;

				StartCoroutine ("SlowDestruction");
			}
		}
	}

	public void InstantDestroyObject ()
	{
		// Skips the hit sound and delays, and never calls RunBlockDestroyed.
		if (!this.IsDestroyed) {
			this.IsDestroyed = true;

			this.ExplodeMesh ();
			this.DespawnedOnject ();
		}
	}

	IEnumerator SlowDestruction ()
	{
		this.BlockAudio ();

		this.ExplodeMesh ();

		// Timeline: fire removed at 0.25 s; singleton told and block despawned at 0.5 s.
		yield return new WaitForSeconds (0.25f);

		if (this.prefabParticle != null) {
			PoolManager.Pools ["Particles"].Despawn (this.prefabParticle);
			this.prefabParticle = null;
		}

		yield return new WaitForSeconds (0.25f);

		this.mySingleton.RunBlockDestroyed (this.childGameObject);

		this.DespawnedOnject ();
	}

	private void BlockAudio ()
	{
		// A block with type none makes no sound. The default case picks from 0 to 7, since the
		// integer upper bound is excluded.
		if (this.blockType != BlockType.none) {
			switch (softType) {
			case SoftType.grass:
				this.SpawnAudio ("softBlock hit 000");
				break;
			case SoftType.brush:
				this.SpawnAudio ("softBlock hit 001");
				break;
			case SoftType.flower:
				this.SpawnAudio ("softBlock hit 002");
				break;
			case SoftType.shroom:
				this.SpawnAudio ("softBlock hit 003");
				break;
			case SoftType.cactus:
				this.SpawnAudio ("softBlock hit 007");
				break;
			case SoftType.vase:
				this.SpawnAudio ("softBlock hit 005");
				break;
			case SoftType.log:
				this.SpawnAudio ("softBlock hit 006");
				break;
			case SoftType.splat:
				this.SpawnAudio ("softBlock hit 004");
				break;
			default:
				this.SpawnAudio ("softBlock hit 00" + UnityEngine.Random.Range (0, 8));
				break;
			}
		}
	}

	private void SpawnAudio (string clipName)
	{
		AudioSource source = SoundManager.PlaySFX (SoundManager.Load (clipName), 1, UnityEngine.Random.Range (0.8f, 1), this.myTransform.position);
		// The random value in the call changes on each play so repeated sounds differ.
		source.minDistance = 2;
	}

	public void ExplodeMesh ()
	{
		this.MeshExploderFinder ();

		if (this.myExploder != null) {
			// The whole mesh is hidden before exploding so only fragments show; without an
			// exploder the mesh stays visible.
			this.childGameObject.renderer.enabled = false;
			this.myExploder.Explode ();
		}
	}

	public void DespawnedOnject ()
	{
		// An inactive block was already despawned, so this keeps splats and items from spawning
		// twice and the pool from getting a second despawn.
		if (this.gameObject.activeSelf) {
			this.SplatCreation ();
			this.ItemSpawning ();

			PoolManager.Pools ["Blocks"].Despawn (this.myTransform);
		}
	}

	void OnDespawned ()
	{
		this.SingletonFinder ();

		this.TransformFinder ();
		this.ChildGameObjectFinder ();

		// Stops a running SlowDestruction so a block despawned mid-way does not notify or despawn
		// again later.
		this.StopAllCoroutines ();

		this.itemOutput = string.Empty;
		if (this.prefabParticle != null) {
			PoolManager.Pools ["Particles"].Despawn (this.prefabParticle);
			this.prefabParticle = null;
		}

		// Frees the cell while the block still sits on it; the next line moves it away.
		this.mySingleton.RemoveToGridList (this.myTransform.position, true);

		// Parks the pooled block off the board at x = -10.
		this.myTransform.position = new Vector3 (-10f, 0f, 0f);
	}
}
