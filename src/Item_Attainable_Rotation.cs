/*
 * Animates a spawned item's rotation in a randomly chosen direction. It plays a spawn clip from a
 * random offset, switches to an idle loop when that clip ends, and plays a despawn clip whose
 * event returns the parent to the Items pool. AnimStateEventFinder must run before playback so
 * that the end-of-clip events exist.
 */
using UnityEngine;

public class Item_Attainable_Rotation : MonoBehaviour {
	private AnimationState idleState;
	private AnimationEvent spawnEvent, _spawnEvent;
	private AnimationEvent despawnEvent, _despawnEvent;
	private bool isRotationCW;

	private void OnSpawned ()
	{	AnimStateEventFinder ();
		RandomBoolean ();
		PlaySpawnAnim ();
	}

	public void RandomBoolean ()
	{	isRotationCW = (Random.value > 0.5f);
	}

	public void PlaySpawnAnim ()
	{	if (isRotationCW) {
			// Starting from a random point in the clip leaves items spawned together out of step.
			animation ["spawn"].time = Random.Range (0f, animation ["spawn"].length);
			animation.Play ("spawn");
		} else {
			animation ["-spawn"].time = Random.Range (0f, animation ["-spawn"].length);
			animation.Play ("-spawn");
		}
	}

	public void PlayLoopAnim ()
	{	if (idleState != null) {
			if (isRotationCW) {
				// A speed of -1 plays idle backwards when isRotationCW is false.
				idleState.speed = 1f;
			} else {
				idleState.speed = -1f;
			}
			animation.CrossFade ("idle");
		}
	}

	public void PlayDespawnAnim ()
	{	if (isRotationCW) {
			animation.CrossFade ("despawn");
		} else {
			animation.CrossFade ("-despawn");
		}
	}

	public void AnimStateEventFinder ()
	{	if (idleState == null) {
			idleState = animation ["idle"];
		}

		// Each event is added only while its field is null, so repeated spawns of this component
		// do not add the same event again.
		if (spawnEvent == null) {
			spawnEvent = new AnimationEvent();
			spawnEvent.functionName = "PlayLoopAnim";
			spawnEvent.time = animation ["spawn"].clip.length;
			animation ["spawn"].clip.AddEvent (spawnEvent);
		}
		if (_spawnEvent == null) {
			_spawnEvent = new AnimationEvent();
			_spawnEvent.functionName = "PlayLoopAnim";
			_spawnEvent.time = animation ["-spawn"].clip.length;
			animation ["-spawn"].clip.AddEvent (_spawnEvent);
		}

		if (despawnEvent == null) {
			despawnEvent = new AnimationEvent();
			despawnEvent.functionName = "DespawnObject";
			// This fires 0.3 s before the clip ends; for example, a 1.0 s clip calls DespawnObject
			// at 0.7 s.
			despawnEvent.time = animation ["despawn"].clip.length - 0.3f;
			animation ["despawn"].clip.AddEvent (despawnEvent);
		}
		if (_despawnEvent == null) {
			_despawnEvent = new AnimationEvent();
			_despawnEvent.functionName = "DespawnObject";
			_despawnEvent.time = animation ["-despawn"].clip.length - 0.3f;
			animation ["-despawn"].clip.AddEvent (_despawnEvent);
		}
    }

    public void DespawnObject()
    {
		// The parent, not this object, is despawned, so this component must sit on a child of the
		// pooled item.
		PoolManager.Pools["Items"].Despawn(transform.parent.transform);
	}
}
