/*
 * Plays looping idle animation on a prop character, switching between idle1 and idle2 every 15 s.
 * It plays random plant and death clips on request. For the dive it plays the diveDown clip and
 * sinks the prop 0.25 units.
 */
using UnityEngine;
using System.Collections;

public class Props_Anim : MonoBehaviour {

	AnimationState plantBomb, plantBugLeg, plantSpinneret;
	public AnimationState diveDown;
	string idleName = "idle1";

	IEnumerator Start() {
		plantBomb = animation["plant1"];
		plantBugLeg = animation["plant2"];
		plantSpinneret = animation["plant3"];
		diveDown = animation["diveDown"];
		plantBomb.layer = 1;
		plantBugLeg.layer = 1;
		plantSpinneret.layer = 1;
		plantBomb.blendMode = AnimationBlendMode.Additive;
		plantBugLeg.blendMode = AnimationBlendMode.Additive;
		plantSpinneret.blendMode = AnimationBlendMode.Additive;
		StartCoroutine("IdleChange");
		// The idle clip is crossfaded every fixed step, so a finished plant clip returns to idle.
		while(true) {
			yield return new WaitForFixedUpdate();
			animation.CrossFade(idleName);
		}
	}
	IEnumerator IdleChange() {
		while (true) {
			// Random.Range(1, 3) excludes 3, so only "idle1" and "idle2" are used.
			idleName = "idle" + Random.Range(1, 3);
			yield return new WaitForSeconds(15f);
		}
	}
	public void PlantAnim() {
		animation.CrossFade("plant" + Random.Range(1, 4), 0.01f);
	}

	public void DeathAnim() {
		StopAllCoroutines();
		animation.CrossFade("death" + Random.Range(1, 4));
	}
	public void GoInAnim(Vector3 position) {
		StopAllCoroutines();
		animation.CrossFade("diveDown");
		StartCoroutine("MoveToPosition", position);
	}
	/// <summary>
	/// Movement only starts 2 s into the clip and lasts until the diveDown length. Example: a 3 s
	/// clip gives about 1 s of sinking. A clip of 2 s or less moves nothing.
	/// </summary>
	IEnumerator MoveToPosition(Vector3 position) {
		float timeElapse = 2f;
		float duration = diveDown.length;
		position.y = transform.position.y - 0.25f;
		yield return new WaitForSeconds(timeElapse);
		while (timeElapse < duration) {
			transform.position = Vector3.MoveTowards (transform.position, position, Time.deltaTime);
			timeElapse += Time.deltaTime;
			yield return new WaitForFixedUpdate ();
		}
	}
}
