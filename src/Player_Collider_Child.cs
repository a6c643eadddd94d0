/*
 * The player's trigger. Explosions and enemies kill the player and turn the trigger off.
 * Attainable items go to Player_Control, and splats apply acid, slow or odor. Odor drains odorTime
 * inside deadly splats and kills at zero, and leaving starts a refill. Slow runs a timer that
 * honey keeps topping up.
 */
using System.Collections;
using UnityEngine;

public class Player_Collider_Child : MonoBehaviour
{
	public Player_Control playerControl;

	public float odorDuration = 3;
	public float slowDuration = 1;

	public float odorTime = 0;
	public bool isInOdor = false;
	public float slowTime = 0;
	public bool isInSlow = false;

	private Item_Attainable_Collider itemAttainableCollider;
	private Item_Explosion_Splat itemExplosionSplat;

	/// <summary>
	/// Refills the odor gauge, clears the slow and odor a death left set, and turns the trigger back
	/// on, since deaths and level finishes switch it off.
	/// </summary>
	public void OnSpawned ()
	{
		if (this.playerControl == null) {
			this.playerControl = this.transform.parent.GetComponent<Player_Control> ();
		}

		this.odorTime = this.odorDuration;
		this.isInSlow = false;
		this.isInOdor = false;
		this.collider.enabled = true;
	}

	public void OnTriggerEnter (Collider other)
	{
		switch (other.tag) {
		case "explosion":
			this.playerControl.LoseLife (0);
			this.collider.enabled = false; //stop trigger events
			this.StopAllCoroutines ();
			break;
		case "attainableItem":
			// Splitting at '(' drops the pool's clone suffix from the name; ExitHole is not picked
			// up here.
			string[] newname = other.name.Split ('(');
			if (newname [0] != "ExitHole") {
				this.itemAttainableCollider = other.GetComponent<Item_Attainable_Collider> ();
				this.playerControl.AddItemType (this.itemAttainableCollider.GetItemType (), other.transform);
				// Disabling the item's collider stops a second pickup before IPickItUp finishes.
				other.enabled = false;
				this.itemAttainableCollider.StartCoroutine ("IPickItUp");
			}
			break;
		case "enemyCollider":
			this.playerControl.LoseLife (0);
			this.collider.enabled = false; //stop trigger events
			this.StopAllCoroutines ();
			break;
		default:
			break;
		}
	}

	public void TriggerLevelFinish (Vector3 position)
	{
		this.collider.enabled = false;
		this.playerControl.StartCoroutine ("DiveDownAnimation", position);
	}

	public void OnTriggerStay (Collider other)
	{
		if (other.tag == "splat") {
			this.itemExplosionSplat = other.GetComponent<Item_Explosion_Splat> ();
			switch (this.itemExplosionSplat.splatType) {
			case SplatType.acid:
				this.playerControl.isOnAcid = true;
				break;
			case SplatType.deadly:
				this.InOdor ();
				break;
			case SplatType.slow:
				this.InSlow ();
				break;
			default:
				break;
			}
		}
	}

	public void InSlow ()
	{
		// Only the first entry slows movement and starts the timer; staying in honey only refills
		// slowTime, so DecreaseMovement runs once.
		if (!this.isInSlow) {
			this.isInSlow = true;
			this.slowTime = this.slowDuration;
			this.playerControl.DecreaseMovement ();
			StartCoroutine ("SlowDuration");
		} else {
			this.slowTime = this.slowDuration;
		}
	}

	public void InOdor ()
	{
		if (!this.isInOdor) {
			this.isInOdor = true;

			// Stops the refill so two coroutines never change odorTime at once.
			StopCoroutine ("OdorRegen");
			StartCoroutine ("OdorDuration");
		}
	}

	IEnumerator OdorRegen ()
	{
		// Refills 1.5 times as fast as it drains: from 0 to 3 takes 2 s. The value can overshoot,
		// so it is clamped to full afterwards.
		while (this.odorTime <= this.odorDuration) {
			this.odorTime += Time.deltaTime * 1.5f;

			this.playerControl.UIFPBarUpdate (this.odorTime / this.odorDuration, (int)this.odorTime);

			yield return new WaitForFixedUpdate ();
		}

		this.odorTime = this.odorDuration;
		this.playerControl.UIFPBarUpdate (0, -1);
	}

	public void OnTriggerExit (Collider other)
	{
		if (other.tag == "splat") {
			this.itemExplosionSplat = other.GetComponent<Item_Explosion_Splat> ();
			if (this.itemExplosionSplat.splatType == SplatType.deadly) {

				// The refill only starts while odor was active; clearing the flag ends
				// OdorDuration on its next check, which calls OffOdor.
				if (isInOdor) {
					StartCoroutine ("OdorRegen");
				}
				
				this.isInOdor = false;
			} else if (this.itemExplosionSplat.splatType == SplatType.acid) {
				this.playerControl.isOnAcid = false;
			}
		}
	}

	public IEnumerator SlowDuration ()
	{
		bool looper = true;

		int frameCount = Time.frameCount;

		while (looper) {
			// Frames since the last check times the current deltaTime gives the time passed; at 60
			// fps a 0.125 s wait is about 8 frames, so about 0.133 s is subtracted.
			frameCount = Time.frameCount - frameCount;

			this.slowTime -= Time.deltaTime * frameCount;

			if (this.slowTime <= 0) {
				this.playerControl.IncreaseMovement ();

				looper = false;
				this.isInSlow = false;
			}

			frameCount = Time.frameCount;

			yield return new WaitForSeconds (0.125f);
		}
	}

	public IEnumerator OdorDuration ()
	{
		this.playerControl.OnOdor ();

		// Each fixed step updates the bar and then subtracts deltaTime, so from a full 3 s gauge
		// about 3 s of standing in a deadly splat costs a life.
		while (true) {
			if (this.isInOdor) {
				yield return new WaitForFixedUpdate ();

				this.playerControl.UIFPBarUpdate (this.odorTime / this.odorDuration, (int)this.odorTime);

				this.odorTime -= Time.deltaTime;

				if (this.odorTime <= 0) {
					this.isInOdor = false;

					this.playerControl.OffOdor ();
					this.playerControl.LoseLife (1);
					this.collider.enabled = false; //stop trigger events
					break;
				}
			} else {
				this.playerControl.OffOdor ();
				break;
			}
		}
	}

	public void OnDespawned ()
	{
		// Ends slow, odor and refill timers so none carry over into the next spawn.
		this.StopAllCoroutines ();
	}
}
