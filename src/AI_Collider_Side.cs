/*
 * Side trigger that picks an ability response on the parent AI_Ability from the tag of the
 * collider entered. Bombs and attainable items start eat, disable or slice coroutines on
 * AI_Ability. The bullet ability destroys soft blocks or explodes item fly heads once per shot.
 * Coroutines are started on AI_Ability, not here, so they run on the parent object.
 */
using System.Collections.Generic;
using UnityEngine;

public class AI_Collider_Side : MonoBehaviour
{
	public AI_Ability aiAbility;
	private Item_Bomb_FlyHead itemBombFlyHead;
	private static Dictionary<string, int> hs;

	public void Awake()
	{
		if (aiAbility == null)
		{
			aiAbility = transform.parent.GetComponent<AI_Ability>();
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		switch (other.tag)
		{
		case "attainableItem":
			if (aiAbility.antAbility == AntAbility.eatBomb && !aiAbility.aiLocomotion.isOnTrap)
			{
				StopABombAndStartACoroutine("StartEatBomb", null, null, other.transform);
			}
			break;
		case "bomb":
			// Bombs are ignored while an ability is already running.
			if (!aiAbility.IsNotOnAbility())
			{
				break;
			}
			switch (aiAbility.antAbility)
			{
			case AntAbility.eatBomb:
				if (!aiAbility.aiLocomotion.isOnTrap)
				{
					StopABombAndStartACoroutine("StartEatBomb", other.transform, null, null);
				}
				break;
			case AntAbility.disableItem:
				if (!aiAbility.aiLocomotion.isOnTrap)
				{
					StopABombAndStartACoroutine("StartDisableItem", other.transform, null, null);
				}
				break;
			case AntAbility.scissorSlice:
				if (!aiAbility.aiLocomotion.isOnTrap)
				{
					StopABombAndStartACoroutine("StartScissorSlice", other.transform, null, null);
				}
				break;
			}
			break;
		case "softBlock":
			if (IsAbilityAvailable())
			{
				// IsAbilityAvailable runs before the block is touched, so the shot is used up
				// here.
				other.GetComponent<Obstacle_Box>().InstantDestroyObject();
			}
			break;
		case "hardBlock":
			// The call still uses up the shot and stops navigation, even though the block is left
			// alone.
			if (IsAbilityAvailable())
			{
			}
			break;
		case "itemCollider":
			if (IsAbilityAvailable())
			{
				other.GetComponent<Item_Collider_Child>().itemBombFlyHead.AutoExplode();
			}
			break;
		case "enemyCollider":
			if (aiAbility.antAbility == AntAbility.scissorSlice)
			{
				StopABombAndStartACoroutine("StartScissorSlice", null, other.transform, null);
			}
			break;
		}
	}

	public void SpawnParticle()
	{
		// Spawns from the "Particles" pool only when that prefab is registered, at this collider's
		// position and rotation.
		Transform prefab = PoolManager.Pools["Particles"].prefabs["Bullet Hit"];
		if (prefab)
		{
			PoolManager.Pools["Particles"].Spawn(prefab, transform.position, transform.rotation);
		}
	}

	public bool IsAbilityAvailable()
	{
		// One-shot check: it needs bulletFire active and isOnAbilityOnce still set. It clears that
		// flag, so later contacts return false until something sets it again.
		if (IsOnBulletAbility() && aiAbility.isOnAbilityOnce)
		{
			aiAbility.isOnAbilityOnce = false;
			StopNavigationAsSuccessed();
			SpawnParticle();
			return true;
		}
		return false;
	}

	public void StopABombAndStartACoroutine(string routine, Transform flyHead, Transform aiColliderChild, Transform itemAttainableCollider)
	{
		// The first non-null target wins. A bomb is first stopped with the same routine name and
		// then passed as Item_Bomb_FlyHead. An enemy passes its AI_Locomotion, and an item passes
		// its Item_Attainable_Collider.
		if (flyHead != null)
		{
			itemBombFlyHead = flyHead.GetComponent<Item_Bomb_FlyHead>();
			itemBombFlyHead.StopBomb(routine);
			aiAbility.StartCoroutine(routine, itemBombFlyHead);
		}
		else if (aiColliderChild != null)
		{
			aiAbility.StartCoroutine(routine, aiColliderChild.GetComponent<AI_Collider_Child>().aiLocomotion);
		}
		else if (itemAttainableCollider != null)
		{
			aiAbility.StartCoroutine(routine, itemAttainableCollider.GetComponent<Item_Attainable_Collider>());
		}
	}

	private bool IsOnBulletAbility()
	{
		if (aiAbility.antAbility == AntAbility.bulletFire && aiAbility.isOnAbility)
		{
			return true;
		}
		return false;
	}

	private void StopNavigationAsSuccessed()
	{
		aiAbility.aiLocomotion.StopNavigationAsSuccessed();
	}
}
