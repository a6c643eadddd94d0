/*
 * Trigger on a child of the bomb. It passes explosion hits and acid-splat hits to the parent's
 * Item_Bomb_FlyHead.AutoExplode. While ants or the hero are inside the trigger, it lets them pass
 * through the parent's solid collider by ignoring that collider pair until they leave.
 */
using UnityEngine;
using System.Collections;

public class Item_Collider_Child : MonoBehaviour
{
	public Item_Bomb_FlyHead itemBombFlyHead;

	/// <summary>
	/// The collider stays off until the parent component is fetched and one fixed step has passed,
	/// so no trigger call runs while itemBombFlyHead is unset.
	/// </summary>
	IEnumerator OnSpawned()
	{
		collider.enabled = false;
		itemBombFlyHead = gameObject.transform.parent.GetComponent<Item_Bomb_FlyHead>();
		yield return new WaitForFixedUpdate();
		collider.enabled = true;
	}

	public void OnTriggerEnter(Collider other)
	{
		switch(other.tag)
		{
		case "explosion":
		{
			itemBombFlyHead.AutoExplode();
			break;
		}
	
		case "enemyAnt":
		{
			if(other.gameObject.activeSelf && transform.parent.gameObject.activeSelf)
			{
				if(transform.parent.collider && other.collider)
				{
					Physics.IgnoreCollision(transform.parent.collider, other.collider, true);
				}
			}

			break;
		}

		// The hero's solid collider sits on the parent of the tagged object, so that parent's
		// collider is the one paired.
		case "heroCollider":
		{
			if(other.gameObject.activeSelf && transform.parent.gameObject.activeSelf)
			{
				if(transform.parent.collider && other.transform.parent.collider)
				{
					Physics.IgnoreCollision(transform.parent.collider, other.transform.parent.collider, true);
				}
			}

			break;
		}

		// Only acid splats detonate the bomb; other splat types are ignored.
		case "splat":
			{
				Item_Explosion_Splat itemExplosionSplat = other.GetComponent<Item_Explosion_Splat>();

				if(itemExplosionSplat.splatType == SplatType.acid)
				{
					itemBombFlyHead.AutoExplode();
				}

			}
			break;

		default:
			
			break;
		}
	}

	public void OnTriggerExit(Collider other)
	{
		if(other.tag == "enemyAnt")
		{
			if(other.gameObject.activeSelf && transform.parent.gameObject.activeSelf)
			{
				if(transform.parent.collider && other.collider)
				{
					Physics.IgnoreCollision(transform.parent.collider, other.collider, false);
				}
			}
		}
		else if(other.tag == "heroCollider")
		{
			if(other.gameObject.activeSelf && transform.parent.gameObject.activeSelf)
			{
				if(transform.parent.collider && other.transform.parent.collider)
				{
					Physics.IgnoreCollision(transform.parent.collider, other.transform.parent.collider, false);
				}
			}
		}
	}
	
}
