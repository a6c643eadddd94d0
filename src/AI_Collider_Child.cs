/*
 * Child trigger that passes hits to the parent's AI_Locomotion. An explosion costs a life, a slow
 * splat lowers movement until a short timer ends, and a deadly splat starts an odor countdown.
 * That countdown destroys the object unless the AI leaves the splat first. Flags keep each effect
 * from being applied twice, and OnSpawned clears them for reuse from the pool.
 */
using System.Collections;
using UnityEngine;

public class AI_Collider_Child : MonoBehaviour
{
	public AI_Locomotion aiLocomotion;
	private float splatTick = 0.125f;
	private float odorTime;
	private float odorDuration = 3f;
	private bool isOnOdor;
	private float slowTime;
	private float slowDuration = 0.5f;
	private bool isOnSlow;
	private Item_Explosion_Splat itemExplosionSplat;

	private void Awake()
	{
		if (aiLocomotion == null)
		{
			aiLocomotion = transform.parent.GetComponent<AI_Locomotion>();
		}
	}

	public void OnSpawned()
	{
		// Clears both flags so a respawned object can be slowed or poisoned again.
		isOnOdor = false;
		isOnSlow = false;
	}

	public void OnTriggerEnter(Collider other)
	{
		if (other.tag == "explosion")
		{
			aiLocomotion.LoseLife(other.transform.position);
		}
	}

	private IEnumerator OnTriggerStay(Collider other)
	{
		if (other.tag == "splat")
		{
			itemExplosionSplat = other.GetComponent<Item_Explosion_Splat>();
			// Any other splat type has no effect.
			if (itemExplosionSplat.splatType == SplatType.slow)
			{
				InSlow();
			}
			else if (itemExplosionSplat.splatType == SplatType.deadly)
			{
				InOdor();
			}
		}
		yield return new WaitForSeconds(0.1f);
	}

	public void InSlow()
	{
		// Touching a slow splat again while slowed only refreshes the timer, so DecreaseMovement
		// is matched by exactly one IncreaseMovement.
		if (!isOnSlow)
		{
			isOnSlow = true;
			slowTime = slowDuration;
			aiLocomotion.DecreaseMovement();
			StartCoroutine("SlowDuration");
		}
		else
		{
			slowTime = slowDuration;
		}
	}

	public void InOdor()
	{
		// While the countdown runs, touching the splat again does not reset odorTime.
		if (!isOnOdor)
		{
			isOnOdor = true;
			odorTime = odorDuration;
			StartCoroutine("OdorDuration");
		}
	}

	public void OnTriggerExit(Collider other)
	{
		if (other.tag == "splat" && other.GetComponent<Item_Explosion_Splat>().splatType == SplatType.deadly)
		{
			isOnOdor = false;
		}
	}

	public IEnumerator SlowDuration()
	{
		bool looper = true;
		int tFrameCount = Time.frameCount;
		while (looper)
		{
			tFrameCount = Time.frameCount - tFrameCount;
			slowTime -= Time.deltaTime * tFrameCount;
			if (slowTime <= 0f)
			{
				looper = false;
				isOnSlow = false;
				aiLocomotion.IncreaseMovement();
			}
			tFrameCount = Time.frameCount;
			yield return new WaitForSeconds(splatTick);
		}
	}

	public IEnumerator OdorDuration()
	{
		bool looper = true;
		int tFrameCount = Time.frameCount;
		aiLocomotion.OnOdor();
		while (looper)
		{
			// Leaving the deadly splat clears isOnOdor, and on the next pass the AI gets OffOdor
			// without being destroyed.
			if (isOnOdor)
			{
				tFrameCount = Time.frameCount - tFrameCount;
				odorTime -= Time.deltaTime * tFrameCount;
				if (odorTime <= 0f)
				{
					looper = false;
					isOnOdor = false;
					aiLocomotion.OffOdor();
					aiLocomotion.DestroyObject();
				}
				tFrameCount = Time.frameCount;
				yield return new WaitForSeconds(splatTick);
				continue;
			}
			aiLocomotion.OffOdor();
			looper = false;
		}
	}

	private void OnDespawned()
	{
		StopAllCoroutines();
	}
}
