/*
 * Rotates a UI sprite in a coroutine. In spin mode the speed ramps by rotAccel per fixed update up
 * to damp while the sprite is enabled, and back down to 0 when it is not, turning about z in
 * degrees per second. In aim mode it faces a point one unit further along z than the target.
 */
using UnityEngine;
using System.Collections;

public enum MoveType {
	none,
	spin,
	aim
}

public class UI_Sprite_Rotation : MonoBehaviour {

	public Transform myTransform;
	public Transform target;
	public UISprite uiSprite;
	public float damping;
	public float damp = 5.0f;
	public float rotAccel = .1f;

	public MoveType moveType = MoveType.none;

	void OnEnable(){
		myTransform = transform;
		myTransform.rotation = Quaternion.identity;
		StopAllCoroutines();
		StartCoroutine("SpinSprite");
	}
	// Use this for initialization
	void Start () {

		damping = 0;
	}

	IEnumerator SpinSprite(){


		while (true) {


			if (moveType == MoveType.spin && uiSprite != null){

			if (uiSprite.enabled){

				damping += rotAccel;
									
				if (damping > damp){
					damping = damp;
				}
			} else {
				
				damping -= rotAccel;
				
				if (damping < 0){
					damping = 0;
				}
				
			}

			myTransform.Rotate(Vector3.forward * damping * Time.deltaTime);

			yield return new WaitForFixedUpdate();

			} else if (moveType == MoveType.aim && target != null && uiSprite != null){

				if (uiSprite.enabled){

					myTransform.LookAt(target.position - Vector3.back);

				}
				yield return new WaitForFixedUpdate();
			} else {

				// Other modes, or missing references, are rechecked only every 5 seconds.
				yield return new WaitForSeconds(5);
			}
		}
	}

	void OnDisable() {
		StopAllCoroutines();
	}
}
