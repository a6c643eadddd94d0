/*
 * Adds two animation events the first time an item spawns. At the end of "spawn" the item moves to
 * the Particles layer and idles. 0.3 s before "flew up" ends, the item's parent is despawned from
 * the Items pool.
 */
using UnityEngine;

public class Props_Anim_Control : MonoBehaviour {

	private AnimationEvent loopFrame, flewFrame;

	void OnSpawned() {
		ChangeLayer("Default");

			// The null checks add each event only once per component, even across repeated spawns.
			if(loopFrame == null) {
				loopFrame = new AnimationEvent();
				loopFrame.functionName = "PlayLoopAnim";
				loopFrame.time = animation["spawn"].clip.length;
				animation["spawn"].clip.AddEvent(loopFrame);
			}
			if (flewFrame == null) {
				flewFrame = new AnimationEvent();
				flewFrame.functionName = "DespawnedObject";
				flewFrame.time = animation["flew up"].clip.length -0.3f;
				animation["flew up"].clip.AddEvent(flewFrame);
			}
	}

	void ChangeLayer (string layerName) {
		gameObject.layer = LayerMask.NameToLayer(layerName);
	}
	
	void PlayLoopAnim() {
		ChangeLayer("Particles");
		animation.CrossFade("idle");
	}
	
	void DespawnedObject() {
		PoolManager.Pools["Items"].Despawn(transform.parent.transform);
	}
}
