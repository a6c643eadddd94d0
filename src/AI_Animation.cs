/*
 * Plays an ant's Animation clips according to the behaviour state AI_Locomotion reports, and
 * handles the death sequence. Awake finds the first child tagged "animation", caches its prepare,
 * ability, cease and startle states, and scales walk, idle and chase speeds to the ant's m_speed.
 * After a spawn, OnSpawned waits for StartAnt to raise isStartFound and only then starts
 * PlayAnimation, which crossfades every animationTick seconds. DeathAnimation plays a random death
 * clip, and DeathEvent then spawns the names gathered in AI_Ability.sweetsList as pool items
 * around the ant's cell.
 */
using UnityEngine;
using System.Collections;

public class AI_Animation : MonoBehaviour
{
	#region Variables
	public AI_Locomotion		aiLocomotion;
	public Transform            animationGO;

	/// <summary>
	/// Raised by StartAnt and polled every 0.2 s by OnSpawned, which then starts PlayAnimation.
	/// </summary>
	private bool isStartFound;
	                                                   //Handler
	public bool					isAnimShuffle;

	public AnimationState		prepare;
	public AnimationState		ability;
	public AnimationState		cease;
	public AnimationState		startle;
    public AnimationState		death;
	                                                   //Animation Parameters
    public float animationTick = 0.15f;
    public string animationIdle = "idle1";
    public string animationWalk = "walk1";
                                                       //Animation Name
	#endregion
	#region Game States
	#region 1. Awake
	void Awake()
	{
		if(aiLocomotion == null)
		{
			aiLocomotion = gameObject.GetComponent<AI_Locomotion>();
		}
		
		// Only the first tagged child is used, because of the break below; with none, animationGO
		// stays null and crossfades do nothing, while StopAnimation and DeathAnimation expect it
		// to be set.
		foreach(Transform child in transform)
		{
			if(child.tag == "animation")
			{
				animationGO = child;
				prepare 	= animationGO.animation["prepare"];
				ability 	= animationGO.animation["ability"];
				cease 		= animationGO.animation["cease"];
				startle 	= animationGO.animation["startle"];
				
                                                               //ANIMATION_SPEED_THINGS
				                                               
				if(aiLocomotion.m_speed > 1.5f)
				{
                    // Speed bands: above 1.5, walk runs at 0.75 × m_speed and idle at 0.7 ×, so
                    // 2.0 gives 1.5 and 1.4; above 1.0, both run at 0.875 ×, so 1.2 gives 1.05. At
                    // 1.0 or below, walk and idle keep their clip speeds, while chase is always
                    // 1.3 × m_speed.
                    animationGO.animation["walk1"].speed		= aiLocomotion.m_speed*0.75f;
                    animationGO.animation["walk2"].speed		= aiLocomotion.m_speed*0.75f;
                    animationGO.animation["walk3"].speed        = aiLocomotion.m_speed*0.75f;
                    animationGO.animation["idle1"].speed		= aiLocomotion.m_speed*0.70f;
                    animationGO.animation["idle2"].speed		= aiLocomotion.m_speed*0.70f;
                    animationGO.animation["idle3"].speed        = aiLocomotion.m_speed*0.70f;
					
				}
				else if(aiLocomotion.m_speed > 1.0f)
				{
                    animationGO.animation["walk1"].speed		= aiLocomotion.m_speed*0.875f;
                    animationGO.animation["walk2"].speed		= aiLocomotion.m_speed*0.875f;
                    animationGO.animation["walk3"].speed        = aiLocomotion.m_speed*0.875f;
                    animationGO.animation["idle1"].speed		= aiLocomotion.m_speed*0.875f;
                    animationGO.animation["idle2"].speed		= aiLocomotion.m_speed*0.875f;
                    animationGO.animation["idle3"].speed        = aiLocomotion.m_speed*0.875f;

                    
				}
				animationGO.animation["chase"].speed = aiLocomotion.m_speed*1.3f;
				break;
			}
		}
		
		ChooseRandomIdleType();
	}
	#endregion
	#region Animation Functions
	/// <summary>
	/// Random.Range with int bounds excludes 4, so this yields idle1, idle2 or idle3. It rolls only
	/// while isAnimShuffle is false; the idle case clears the flag, so each idle stretch keeps one
	/// clip and the next non-idle state rolls a new one.
	/// </summary>
	public void ChooseRandomIdleType()
	{
		if(!isAnimShuffle)
		{
			animationIdle = "idle" + Random.Range(1,4);
			isAnimShuffle = true;
		}
	}
	#endregion 
	#region 2. Spawn
	void StartAnt()
	{
		isStartFound = true;
	}
	
	IEnumerator OnSpawned()
	{
		isStartFound = false;
		while(true)
		{
			yield return new WaitForSeconds(0.2f);
			if(isStartFound)
			{
				StartCoroutine("PlayAnimation");
				break;
			}
		}
	}
	#endregion
	#region 3. Update
	IEnumerator PlayAnimation()
	{
	    while(Application.isPlaying)
	    {
			// The ability state crossfades nothing here, leaving whatever clip the prepare,
			// ability and cease calls started undisturbed.
			switch(aiLocomotion.behaviourState)
			{
			case BehaviourState.idle :
					if(animationGO != null)
					{
						AnimationCrossFade(animationIdle);
						isAnimShuffle = false;
					}
					break;
			case BehaviourState.wander :
					if(animationGO != null)
					{
						AnimationCrossFade(animationWalk);
						ChooseRandomIdleType();
					}
					break;
			case BehaviourState.chaser :
					if(animationGO != null)
					{
						AnimationCrossFade("chase");
						ChooseRandomIdleType();
					}
					break;
			case BehaviourState.ability:
					if(animationGO != null)
					{
						ChooseRandomIdleType();
					}
					break;
			}
			yield return new WaitForSeconds(animationTick);
	    }
	}
	
	public void AnimationCrossFade(string clipName)
	{
		if(animationGO != null)
		{
			animationGO.animation.CrossFade(clipName);
		}
	}
	
	public void StopAnimation()
	{
		animationGO.animation.Stop();
	}
	#endregion
	#region 4. Death
	
    /// <summary>
    /// Picks death1, death2 or death3 and waits that clip's full length before DeathEvent runs.
    /// </summary>
    public void DeathAnimation()
    {
        string animName = "death" + Random.Range(1,4);
        death = animationGO.animation[animName];
        AnimationCrossFade(animName);
        StartCoroutine("DeathEvent", death.length);
    }

    IEnumerator DeathEvent(float time)
    {
        yield return new WaitForSeconds(time);
        aiLocomotion.ExplodeParticle();
        yield return new WaitForSeconds(0.1f);
        // One item per sweetsList entry, each aimed at a random neighbouring cell: offsets -1,
        // +horCell, +1 and -horCell for cellDir 0 to 3. A cell that IsOpen rejects falls back to
        // the ant's own position; for directions 2 and 3 that check sits in the else-if itself, so
        // the final else handles it.
        int loopCount = aiLocomotion.aiAbility.sweetsList.Count;
        int cell = aiLocomotion.GetCellIndex(aiLocomotion.myTransform.position);
        int cellDir = 0;
        for (int i = 0; i < loopCount; ++i)
        {
            cellDir = Random.Range(0, 4);
            if (cellDir == 0)
            {
                if (aiLocomotion.IsOpen(cell - 1))
                {
                    SpawnSweets(aiLocomotion.aiAbility.sweetsList[i], aiLocomotion.GetCellPosition(cell - 1));
                }
                else
                {
                    SpawnSweets(aiLocomotion.aiAbility.sweetsList[i], aiLocomotion.myTransform.position);
                }
            }
            else if (cellDir == 1)
            {
                if (aiLocomotion.IsOpen(cell + aiLocomotion.horCell))
                {
                    SpawnSweets(aiLocomotion.aiAbility.sweetsList[i], aiLocomotion.GetCellPosition(cell + aiLocomotion.horCell));
                }
                else
                {
                    SpawnSweets(aiLocomotion.aiAbility.sweetsList[i], aiLocomotion.myTransform.position);
                }
            }
            else if (cellDir == 2 && aiLocomotion.IsOpen(cell + 1))
            {
                if (aiLocomotion.IsOpen(cell + 1))
                {
                    SpawnSweets(aiLocomotion.aiAbility.sweetsList[i], aiLocomotion.GetCellPosition(cell + 1));
                }
                else
                {
                    SpawnSweets(aiLocomotion.aiAbility.sweetsList[i], aiLocomotion.myTransform.position);
                }
            }
            else if (cellDir == 3 && aiLocomotion.IsOpen(cell - aiLocomotion.horCell))
            {
                if (aiLocomotion.IsOpen(cell - aiLocomotion.horCell))
                {
                    SpawnSweets(aiLocomotion.aiAbility.sweetsList[i], aiLocomotion.GetCellPosition(cell - aiLocomotion.horCell));
                }
                else
                {
                    SpawnSweets(aiLocomotion.aiAbility.sweetsList[i], aiLocomotion.myTransform.position);
                }
            }
            else
            {
                SpawnSweets(aiLocomotion.aiAbility.sweetsList[i], aiLocomotion.myTransform.position);
            }
        }
    }

    /// <summary>
    /// Looks up the prefab by name in the "Items" pool and spawns it with the prefab's own
    /// rotation; a null name spawns nothing.
    /// </summary>
    public void SpawnSweets(string itemOutput, Vector3 position)
    {
        if (itemOutput != null)
        {
            Transform prefab = PoolManager.Pools["Items"].prefabs[itemOutput];
            PoolManager.Pools["Items"].Spawn(prefab, position, prefab.rotation);
        }
    }

    #region AnimationFunctions
    public void PrepareAnimation()
	{
		AnimationCrossFade("prepare");
	}
	public void AbilityAnimation()
	{
		AnimationCrossFade("ability");
	}
	public void CeaseAnimation()
	{
		AnimationCrossFade("cease");
	}
	public void StartleAnimation()
	{
		AnimationCrossFade("startle");
	}
	#endregion
	/// <summary>
	/// Stops PlayAnimation, the start poll in OnSpawned and any pending DeathEvent on this
	/// component.
	/// </summary>
	void OnDespawned()
	{
        StopAllCoroutines();
       }
	#endregion
	#endregion
}
