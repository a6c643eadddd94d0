/*
 * On spawn, plays the assigned effect's animation from zero, if set.
 */
using UnityEngine;

public class Item_PlayOnSpawn : MonoBehaviour
{
	public EffectManager effectManager;


	void OnSpawned()
	{
		if (effectManager != null)
		{
			effectManager.PlayAnimation(0f);
		}
	}
}
