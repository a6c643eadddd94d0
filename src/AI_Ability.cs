/*
 * Drives an ant's special moves as timed coroutine sequences layered on AI_Locomotion.
 * AbilityUpdate, started by StartAnt, waits one cooldown and then polls every updateYield seconds.
 * Whenever isOnAbility is clear, it launches the sequence chosen by antAbility; the eat, scissor
 * and disable sequences have no branch there. Most sequences follow four steps: a Before step
 * halts LocomotionUpdate and sets isOnAbility, then an Activate step and an After step run, and a
 * Reset step resumes locomotion and starts AbilityCoolDown, which clears isOnAbility once it
 * elapses. Coroutines are started and stopped by string name, so those strings must match the
 * method names exactly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AI_Ability : MonoBehaviour
{
	/// <summary>
	/// Selects the branch AbilityUpdate runs; none, or any value without a case, falls to the
	/// default wait of noabilityYield seconds.
	/// </summary>
	public AntAbility	antAbility				= AntAbility.none;
	
	public AI_Locomotion aiLocomotion;
	/// <summary>
	/// Set by SetBeforeAbilityParameters and cleared only by AbilityCoolDown or OnSpawned, so it
	/// stays true through a whole move plus its cooldown, and AbilityUpdate starts nothing
	/// meanwhile.
	/// </summary>
	public bool       isOnAbility;
    /// <summary>
    /// Marks that a move is under way, though each move sets and clears it at its own steps;
    /// IsTurnInvicible reads it to choose between starting and cancelling invisibility.
    /// </summary>
    public bool       isOnAbilityOnce;

    /// <summary>
    /// Counts bombs removed by ActivateEatBomb; reset to 0 by OnSpawned.
    /// </summary>
    public int        bombsEaten;
    /// <summary>
    /// Names returned by eaten items, in eating order; AI_Animation.DeathEvent spawns one item per
    /// entry when the ant dies. Replaced with a new empty list by OnSpawned.
    /// </summary>
    public List<string> sweetsList;

    /// <summary>
    /// All values are seconds: updateYield is the poll interval, noabilityYield the extra wait when
    /// antAbility has no case, abilityCoolDown both the first delay and the gap after each move,
    /// and abilityDuration the active time of crazy run and invisibility. abilityYield is passed to
    /// LookToTarget while aiming bullets.
    /// </summary>
    public float      updateYield             = 0.2f;
	public float 	  noabilityYield		  = 5f;
	public float 	  abilityYield	    	  = 2f;
	public float      abilityCoolDown		  = 20f;
    public float      abilityDuration         = 10f;
	#region Game States
	#region 1. Start
	/// <summary>
	/// OnDespawned stops this loop along with every other coroutine here, so it has to be started
	/// again for each new life.
	/// </summary>
	void StartAnt()
	{
		StartCoroutine("AbilityUpdate");
	}
	#endregion
	#region 2. Spawn
	/// <summary>
	/// Resets per-life state. The collider is re-enabled because BulletFire turns it off, and a
	/// despawn in the middle of firing would stop ResetBulletFire before it turns it back on.
	/// </summary>
	public void OnSpawned()
	{
        sweetsList = new List<string>();
		if(aiLocomotion == null)
		{
			aiLocomotion = GetComponent<AI_Locomotion>();
		}
		
		isOnAbilityOnce = false;
		isOnAbility = false;
        
        bombsEaten = 0;

        collider.enabled = true;
	}
	#endregion
	
	IEnumerator AbilityUpdate()
	{
        // No move can start until one full cooldown after StartAnt, 20 s with the defaults.
        yield return new WaitForSeconds(abilityCoolDown);
        while(Application.isPlaying)
		{
	    	yield return new WaitForSeconds(updateYield);
			// StartCoroutine runs a coroutine up to its first yield at once, so each move's Before
			// step has already set isOnAbility, and the next poll skips here until AbilityCoolDown
			// clears it.
			if(isOnAbility)
			{
			    continue;
			}
			else
			{
				switch(antAbility)
				{
				case AntAbility.bulletFire:
					 // Fires only while the hero is alive, IsOverLook holds and the ant is not
					 // trapped; otherwise the loop simply polls again after updateYield.
					 if(!aiLocomotion.mySingleton.IsHeroDead && aiLocomotion.IsOverLook() && !aiLocomotion.isOnTrap)
					{
						StartCoroutine("StartBulletFire");
					}
					break;
				case AntAbility.crazyRun:
					 if(!aiLocomotion.isOnTrap)
					{
						StartCoroutine("StartCrazyRun");
					}
					break;
				case AntAbility.turnInvicible:
					 if(!aiLocomotion.isOnTrap)
					{
						StartCoroutine("StartTurnInvicible");
					}
					break;
				case AntAbility.summonAnt:
					 if(!aiLocomotion.isOnTrap)
					{
						// Summons only while at least one of the two summon slots is empty; with
						// both filled, the loop waits half a cooldown (10 s by default) before
						// polling again.
						if(aiLocomotion.firstSummon == null || aiLocomotion.secondSummon == null)
						{
							StartCoroutine("StartSummonAnt");
						}
						else
						{
							yield return new WaitForSeconds(abilityCoolDown/2);
						}
					}
					break;
                case AntAbility.splatSpawn:
                    if (!aiLocomotion.isOnTrap)
                    {
                        // This random 1 to 5 s pause happens inside the polling loop itself, so
                        // the loop does nothing else until it ends.
                        yield return new WaitForSeconds(Random.Range(1f, 5f));
                        StartCoroutine("SplatSpawn");
                    }
                    break;
                default: 
                    // Ants without a matching case keep looping, each pass taking noabilityYield
                    // plus updateYield (5.2 s with the defaults).
                    yield return new WaitForSeconds(noabilityYield); 
                    break;
				}
			}		
		}
	}

	/// <summary>
	/// Started only from ResetAfterAbility, so the lockout on new moves lasts the whole move plus
	/// abilityCoolDown.
	/// </summary>
	IEnumerator AbilityCoolDown()
    {
        yield return new WaitForSeconds(abilityCoolDown);
        isOnAbility = false;
    }
    
    #region SplatSpawn
    /// <summary>
    /// ActivateSplatSpawn sets AbilityLength to 2 before the next wait is computed, so the active
    /// phase always lasts 2 × 2 = 4 s, between the PrepareLength and CeaseLength waits.
    /// </summary>
    IEnumerator SplatSpawn()
    {
        BeforeSplatSpawn();
        yield return new WaitForSeconds(aiLocomotion.PrepareLength);
        ActivateSplatSpawn();
        yield return new WaitForSeconds(aiLocomotion.AbilityLength*2f);
        AfterSplatSpawn();
        yield return new WaitForSeconds(aiLocomotion.CeaseLength);
        ResetSplatSpawn();
    }

    void BeforeSplatSpawn()
    {
        aiLocomotion.StopCoroutine("LocomotionUpdate");
        aiLocomotion.PrepareAnimation();
        SetBeforeAbilityParameters();
    }

    void ActivateSplatSpawn()
    {
        aiLocomotion.AbilityLength = 2f;
        aiLocomotion.AbilityAnimation();
        aiLocomotion.ActivateSplatSpawn();
        isOnAbilityOnce = true;
    }

    void AfterSplatSpawn()
    {
        aiLocomotion.CeaseAnimation();
    }

    /// <summary>
    /// Normal movement parameters are restored before ResetAfterAbility resumes locomotion and
    /// starts the cooldown.
    /// </summary>
    void ResetSplatSpawn()
    {
        SetToNormalParameters();
        ResetAfterAbility();
        isOnAbilityOnce = false;
    }
    #endregion
    #region SummonAnt

    /// <summary>
    /// ActivateSummonAnt sets AbilityLength to 3 before the wait below is computed, so the active
    /// phase lasts 3 × 4 = 12 s.
    /// </summary>
    IEnumerator StartSummonAnt()
	{
		BeforeSummonAnt();
		yield return new WaitForSeconds(aiLocomotion.PrepareLength);
		ActivateSummonAnt();
		yield return new WaitForSeconds(aiLocomotion.AbilityLength*4f);
		AfterSummonAnt();
		yield return new WaitForSeconds(aiLocomotion.CeaseLength);
		ResetSummonAnt();
	}

	void BeforeSummonAnt()
	{
		aiLocomotion.StopCoroutine("LocomotionUpdate");
		aiLocomotion.PrepareAnimation();
		SetBeforeAbilityParameters();
	}

	void ActivateSummonAnt()
	{
		// isTakingDamage is held true for the whole active phase and cleared again in
		// AfterSummonAnt.
		aiLocomotion.isTakingDamage = true;
		aiLocomotion.AbilityLength = 3f;	
		aiLocomotion.ActivateAuraParticle();
		aiLocomotion.AbilityAnimation();
		aiLocomotion.SummonAnt();
	}

	void AfterSummonAnt()
	{
	 	aiLocomotion.isTakingDamage = false;
		aiLocomotion.CeaseAnimation();
	}

	void ResetSummonAnt()
	{
		SetToNormalParameters();
		ResetAfterAbility();
	}
	#endregion
	#region BulletFire
	/// <summary>
	/// Unlike the other moves there is no fixed active time: BulletFire polls until BulletUpdate
	/// reports completion, and that is what triggers the After and Reset steps.
	/// </summary>
	IEnumerator StartBulletFire()
	{
		BeforeBulletFire();
		yield return new WaitForSeconds(aiLocomotion.PrepareLength);
		ActivateBulletFire();
	}

	public void BeforeBulletFire()
	{
		aiLocomotion.TurnVicibleParameters();
		aiLocomotion.StopCoroutine("LocomotionUpdate");
		aiLocomotion.PrepareAnimation();
		SetBeforeAbilityParameters();
		aiLocomotion.BulletRotateParameters();
		// LookToTarget runs on aiLocomotion with abilityYield (2 by default) as its argument,
		// overlapping the prepare wait.
		aiLocomotion.StartCoroutine("LookToTarget",abilityYield);
	}

	public void ActivateBulletFire()
	{
		aiLocomotion.BulletFireParameters();
		aiLocomotion.ActivateBulletFire();
		StartCoroutine("BulletFire");
		aiLocomotion.AbilityAnimation();
	}

	IEnumerator BulletFire()
	{
		// When the flag is already set, aiLocomotion's Invulnerable coroutine is stopped before
		// this coroutine takes the flag over; ResetBulletFire clears it after the cease wait.
		if(aiLocomotion.isTakingDamage)
		{
			aiLocomotion.StopCoroutine("Invulnerable");
		}
		aiLocomotion.isTakingDamage = true;
		isOnAbilityOnce = true;
		// The collider stays off until ResetBulletFire, CeaseLength after firing ends, or until
		// the next OnSpawned.
		collider.enabled = false;
		while(true)
		{
			yield return new WaitForSeconds(0.2f);
			// Checked every 0.2 s; the loop has no other exit, so it runs until BulletUpdate
			// returns true or the coroutine is stopped.
			if(aiLocomotion.BulletUpdate())
			{
                AfterBulletFire();
				break;
			}
		}
	}

	public void AfterBulletFire()
    {
		aiLocomotion.TurnVicibleParameters();
		aiLocomotion.pCCollider.isOnAbility = false;
		aiLocomotion.StopNavigationAsSuccessed();
		isOnAbilityOnce = false;
        SetBulletNormalParameters();
        StartCoroutine("ResetBulletFire");
	}

	IEnumerator ResetBulletFire()
	{
        aiLocomotion.CeaseAnimation();
        aiLocomotion.jetParticle = null;
		yield return new WaitForSeconds(aiLocomotion.CeaseLength);
        aiLocomotion.isTakingDamage = false;
		collider.enabled = true;
		ResetAfterAbility();
	}
	#endregion
	#region TurnInvicible

	/// <summary>
	/// Full path with a prepare phase during which MeshFlicker blinks the mesh; FastTurnInvicible
	/// runs the same steps without that phase.
	/// </summary>
	IEnumerator StartTurnInvicible()
	{
		BeforeTurnInvicible();
		yield return new WaitForSeconds(aiLocomotion.PrepareLength);
		ActivateTurnInvicible();
		yield return new WaitForSeconds(abilityDuration);
		AfterTurnInvicible();
		yield return new WaitForSeconds(aiLocomotion.CeaseLength);
		ResetTurnInvicible();
	}

	/// <summary>
	/// Acts only for turnInvicible ants. Outside a move, it starts the fast sequence at once,
	/// regardless of AbilityUpdate's timing. During one, it stops every invisibility coroutine,
	/// restores visibility and collision, halts LocomotionUpdate and runs ResetTurnInvicible, which
	/// restarts locomotion and the cooldown only if the ant is alive.
	/// </summary>
	public void IsTurnInvicible()
	{
		if(antAbility == AntAbility.turnInvicible)
		{
				if(!isOnAbilityOnce)
				{
					StartCoroutine("FastTurnInvicible");
				}
				else
				{
					StopCoroutine("StartTurnInvicible");
					StopCoroutine("FastTurnInvicible");
					StopCoroutine("MeshFlicker");
					StopCoroutine("TurnInvicible");
					SetTurnVicibleParameters();
					aiLocomotion.UnIgnoreCollision();
					aiLocomotion.aiBehaviour.idleTime = 2f;
					aiLocomotion.StopCoroutine("LocomotionUpdate");
					ResetTurnInvicible();
				}
		}	
	}

	IEnumerator FastTurnInvicible()
	{
		// isOnAbilityOnce is raised before anything else, so a second IsTurnInvicible call during
		// this sequence takes the cancel branch instead of starting another one.
		StopCoroutine("AbilityCoolDown");
		isOnAbilityOnce = true;
		aiLocomotion.StopCoroutine("LocomotionUpdate");
		SetBeforeAbilityParameters();
		ActivateTurnInvicible();
		yield return new WaitForSeconds(abilityDuration);
		AfterTurnInvicible();
		yield return new WaitForSeconds(aiLocomotion.CeaseLength);
		ResetTurnInvicible();
	}

	/// <summary>
	/// Alternates invisible and visible for duration seconds each, shortening duration by 0.005 per
	/// cycle from 0.15. That gives about 30 cycles and roughly 4.6 s in total, unless
	/// ActivateTurnInvicible stops it sooner after PrepareLength.
	/// </summary>
	IEnumerator MeshFlicker()
	{
		float  duration = 0.15f;
		while(true)
		{
			aiLocomotion.TurnInvicibleParameters();
			yield return new WaitForSeconds(duration);
			aiLocomotion.TurnVicibleParameters();
			yield return new WaitForSeconds(duration);
			duration -= 0.005f;
			if(duration <= 0)
			{
				break;
			}
		}
	}

	public void BeforeTurnInvicible()
	{
		isOnAbilityOnce = true;
		StartCoroutine("MeshFlicker");
		aiLocomotion.StopCoroutine("LocomotionUpdate");
		aiLocomotion.PrepareAnimation();
		SetBeforeAbilityParameters();
	}

	public void ActivateTurnInvicible()
	{
		// The blinking must stop first, or its next step would call TurnVicibleParameters after
		// the ant has gone invisible.
		StopCoroutine("MeshFlicker");
		aiLocomotion.ActivatePoofParticle();
		aiLocomotion.SpawnParticle();
		aiLocomotion.TurnInvicibleParameters();
		aiLocomotion.IgnoreCollision();
		StartCoroutine("TurnInvicible");
		aiLocomotion.AbilityAnimation();
	}

	/// <summary>
	/// Calls GhostUpdate every 0.2 s with no exit of its own; AfterTurnInvicible or IsTurnInvicible
	/// stops it by name.
	/// </summary>
	IEnumerator TurnInvicible()
	{
		while(true)
		{
			aiLocomotion.GhostUpdate();
			yield return new WaitForSeconds(0.2f);
		}
	}

	public void AfterTurnInvicible()
	{
		aiLocomotion.StopNavigationAsSuccessed();
		aiLocomotion.SpawnParticle();
		aiLocomotion.CeaseAnimation();
		aiLocomotion.aiBehaviour.idleTime = 2f;
		StopCoroutine("TurnInvicible");
		StartCoroutine("MeshFlicker2");
	}

	/// <summary>
	/// Reverse blink for the cease phase, shortening by 0.01 per cycle: about 15 cycles over
	/// roughly 2.4 s. ResetTurnInvicible stops it if it is still running and then forces
	/// visibility.
	/// </summary>
	IEnumerator MeshFlicker2()
	{
		float  duration = 0.15f;
		while(true)
		{
			aiLocomotion.TurnVicibleParameters();
			yield return new WaitForSeconds(duration);
			aiLocomotion.TurnInvicibleParameters();
			yield return new WaitForSeconds(duration);
			duration -= 0.01f;
			if(duration <= 0)
			{
				break;
			}
		}
	}

	/// <summary>
	/// Reached from both sequences and from the cancel branch of IsTurnInvicible, so it stops
	/// MeshFlicker2 and reapplies visibility whichever blink state was last set.
	/// </summary>
	public void ResetTurnInvicible()
	{
		isOnAbilityOnce = false;
		StopCoroutine("MeshFlicker2");
		SetTurnVicibleParameters();
		aiLocomotion.UnIgnoreCollision();
		aiLocomotion.ActivatePoofParticle();
		aiLocomotion.TurnVicibleParameters();
		ResetAfterAbility();
	}
	#endregion
	#region CrazyRun
	/// <summary>
	/// The active phase lasts abilityDuration (10 s by default), and CrazyRun calls CrazyUpdate
	/// once per physics step via WaitForFixedUpdate.
	/// </summary>
	IEnumerator StartCrazyRun()
	{
		BeforeCrazyRun();
		yield return new WaitForSeconds(aiLocomotion.PrepareLength);
		ActivateCrazyRun();
		yield return new WaitForSeconds(abilityDuration);
		AfterCrazyRun();
		yield return new WaitForSeconds(aiLocomotion.CeaseLength);
		ResetCrazyRun();
	}

	public void BeforeCrazyRun()
	{
		aiLocomotion.StopCoroutine("LocomotionUpdate");
		aiLocomotion.PrepareAnimation();
		SetBeforeAbilityParameters();
	}

	public void ActivateCrazyRun()
	{
		aiLocomotion.ActivateRunParticle();
		aiLocomotion.ActivateYeyParticle();
		aiLocomotion.CrazyRunParameters();
		StartCoroutine("CrazyRun");
		aiLocomotion.AbilityAnimation();
	}

	IEnumerator CrazyRun()
	{
		isOnAbilityOnce = true;
		while(true)
		{
			aiLocomotion.CrazyUpdate();
			yield return new WaitForFixedUpdate();
		}
	}

	/// <summary>
	/// Normal parameters are restored here instead of in ResetCrazyRun, so they already apply
	/// during the cease wait.
	/// </summary>
	public void AfterCrazyRun()
	{
		isOnAbilityOnce = false;
		aiLocomotion.StopNavigationAsSuccessed();
		StopCoroutine("CrazyRun");
		aiLocomotion.CeaseAnimation();
		aiLocomotion.ParticleDespawnDelay(aiLocomotion.runParticle);
        SetToNormalParameters();	
	}

	public void ResetCrazyRun()
	{
		aiLocomotion.runParticle = null;
		ResetAfterAbility();
	}
    #endregion
    #region EatBomb

    /// <summary>
    /// Raises the three phase lengths to 2, 2 and 3 s, and sets them back to 1 each only at the
    /// very end; if the coroutine is stopped earlier, they keep the raised values. With these
    /// lengths the waits are about 0.67 s, 0.33 s, 0.95 s (2 / 2.1) and 1 s.
    /// </summary>
    IEnumerator StartEatBomb(Item_Bomb_FlyHead itemBombFlyHead)
    {
        aiLocomotion.PrepareLength = 2f;
        aiLocomotion.AbilityLength = 2f;
        aiLocomotion.CeaseLength = 3f;
        BeforeEatBomb();
        // The item is read again after each wait with no null check; ActivateEatBomb skips it only
        // if it has been deactivated.
        transform.LookAt(itemBombFlyHead.transform);
        aiLocomotion.PrepareAnimation();
        aiLocomotion.SpawnAudio("before eatBomb", 1f, 2f);
        yield return new WaitForSeconds(aiLocomotion.PrepareLength / 3f);
        aiLocomotion.ActivateEatParticle(itemBombFlyHead.transform.position);
        yield return new WaitForSeconds(aiLocomotion.PrepareLength / 6f);
        // Activate and After run in the same frame, so the ability animation starts the moment the
        // item is taken.
        ActivateEatBomb(itemBombFlyHead);
        AfterEatBomb();
        yield return new WaitForSeconds(aiLocomotion.AbilityLength / 2.1f);
        aiLocomotion.CeaseAnimation();
        yield return new WaitForSeconds(aiLocomotion.CeaseLength / 3f);
        aiLocomotion.SpawnAudio("after eatBomb", 1f, 2f);
        ResetEatBomb();
        aiLocomotion.PrepareLength = 1f;
        aiLocomotion.AbilityLength = 1f;
        aiLocomotion.CeaseLength = 1f;
    }

    /// <summary>
    /// Same timing as the bomb overload; here the eaten item's name goes into sweetsList instead of
    /// raising bombsEaten.
    /// </summary>
    IEnumerator StartEatBomb(Item_Attainable_Collider itemAttainableCollider)
    {
        aiLocomotion.PrepareLength = 2f;
        aiLocomotion.AbilityLength = 2f;
        aiLocomotion.CeaseLength = 3f;
        BeforeEatBomb();
        transform.LookAt(itemAttainableCollider.transform);
        aiLocomotion.PrepareAnimation();
        aiLocomotion.SpawnAudio("before eatBomb", 1f, 2f);
        yield return new WaitForSeconds(aiLocomotion.PrepareLength / 3f);
        aiLocomotion.ActivateEatParticle(itemAttainableCollider.transform.position);
        yield return new WaitForSeconds(aiLocomotion.PrepareLength / 6f);
        ActivateEatBomb(itemAttainableCollider);
        AfterEatBomb();
        yield return new WaitForSeconds(aiLocomotion.AbilityLength / 2.1f);
        aiLocomotion.CeaseAnimation();
        yield return new WaitForSeconds(aiLocomotion.CeaseLength / 3f);
        aiLocomotion.SpawnAudio("after eatBomb", 1f, 2f);
        ResetEatBomb();
        aiLocomotion.PrepareLength = 1f;
        aiLocomotion.AbilityLength = 1f;
        aiLocomotion.CeaseLength = 1f;
    }

    public void BeforeEatBomb()
    {
        aiLocomotion.StopCoroutine("LocomotionUpdate");
        SetBeforeAbilityParameters();
    }

    public void ActivateEatBomb(Item_Bomb_FlyHead itemBombFlyHead)
    {
        if (itemBombFlyHead.gameObject.activeSelf)
        {
            itemBombFlyHead.DestroyObject();
            // Counted only when the bomb was still active, so a bomb already removed does not
            // raise bombsEaten.
            ++bombsEaten;
        }
    }

    public void ActivateEatBomb(Item_Attainable_Collider itemAttainableCollider)
    {
        // Needs both an active object and an enabled collider, so an item whose collider is off
        // adds nothing to sweetsList.
        if (itemAttainableCollider.gameObject.activeSelf && itemAttainableCollider.gameObject.collider.enabled)
        {
            // The returned name is stored as it is; AI_Animation.SpawnSweets later ignores any
            // null entry.
            sweetsList.Add(itemAttainableCollider.IGotEaten());
        }
    }

    public void AfterEatBomb()
    {
        aiLocomotion.AbilityAnimation();
    }

    public void ResetEatBomb()
    {
        ResetAfterAbility();
    }
    #endregion
    #region ScissorSlice

    /// <summary>
    /// Uses a fixed 0.5 s windup instead of a PrepareLength fraction, and accepts a null target, in
    /// which case the ant only plays the cut.
    /// </summary>
    IEnumerator StartScissorSlice(Item_Bomb_FlyHead itemBombFlyHead)
    {
       BeforeScissorSlice();
        aiLocomotion.PrepareLength = 2f;
        aiLocomotion.AbilityLength = 2f;
        aiLocomotion.CeaseLength = 3f;
        aiLocomotion.PrepareAnimation();
        if (itemBombFlyHead != null)
        {
            transform.LookAt(itemBombFlyHead.transform);
        }
        yield return new WaitForSeconds(0.5f);
        ActivateScissorSlice(itemBombFlyHead);
        AfterScissorSlice();
        yield return new WaitForSeconds(aiLocomotion.AbilityLength / 2.1f);
        aiLocomotion.CeaseAnimation();
        yield return new WaitForSeconds(aiLocomotion.CeaseLength / 3f);
        ResetScissorSlice();
        aiLocomotion.PrepareLength = 1f;
        aiLocomotion.AbilityLength = 1f;
        aiLocomotion.CeaseLength = 1f;
    }

    /// <summary>
    /// Same sequence aimed at another ant's locomotion; if that ant is active, the cut calls
    /// FastRemoveTrap on it.
    /// </summary>
    IEnumerator StartScissorSlice(AI_Locomotion aiLoc)
    {
        BeforeScissorSlice();
        aiLocomotion.PrepareLength = 2f;
        aiLocomotion.AbilityLength = 2f;
        aiLocomotion.CeaseLength = 3f;
        aiLocomotion.PrepareAnimation();
        if (aiLoc != null)
        {
            transform.LookAt(aiLoc.transform);
        }
        yield return new WaitForSeconds(0.5f);
        ActivateScissorSlice(aiLoc);
        AfterScissorSlice();
        yield return new WaitForSeconds(aiLocomotion.AbilityLength / 2.1f);
        aiLocomotion.CeaseAnimation();
        yield return new WaitForSeconds(aiLocomotion.CeaseLength / 3f);
        ResetScissorSlice();
        aiLocomotion.PrepareLength = 1f;
        aiLocomotion.AbilityLength = 1f;
        aiLocomotion.CeaseLength = 1f;
    }

    /// <summary>
    /// Variant with no target: it plays the cut particle and sound without touching any item or
    /// ant.
    /// </summary>
    IEnumerator StartScissorSliceOnly()
    {
        BeforeScissorSlice();
        aiLocomotion.PrepareLength = 2f;
        aiLocomotion.AbilityLength = 2f;
        aiLocomotion.CeaseLength = 3f;
        aiLocomotion.PrepareAnimation();
        yield return new WaitForSeconds(0.5f);
        aiLocomotion.ActivateCutParticle();
        AfterScissorSlice();
        yield return new WaitForSeconds(aiLocomotion.AbilityLength / 2.1f);
        aiLocomotion.CeaseAnimation();
        yield return new WaitForSeconds(aiLocomotion.CeaseLength / 3f);
        ResetScissorSlice();
        aiLocomotion.PrepareLength = 1f;
        aiLocomotion.AbilityLength = 1f;
        aiLocomotion.CeaseLength = 1f;
    }

    public void BeforeScissorSlice()
    {
        aiLocomotion.StopCoroutine("LocomotionUpdate");
        SetBeforeAbilityParameters();
    }

    public void ActivateScissorSlice(Item_Bomb_FlyHead itemBombFlyHead)
    {
        aiLocomotion.ActivateCutParticle();
        if (itemBombFlyHead != null && itemBombFlyHead.gameObject.activeSelf)
        {
            itemBombFlyHead.AutoExplode();
        }
    }

    public void ActivateScissorSlice(AI_Locomotion aiLoc)
    {
        aiLocomotion.ActivateCutParticle();
        if (aiLoc != null && aiLoc.gameObject.activeSelf)
        {
            aiLoc.FastRemoveTrap();
        }
    }

    public void AfterScissorSlice()
    {
        aiLocomotion.AbilityAnimation();
        aiLocomotion.SpawnAudio("activate scissorSlice", 1f, 2f);
    }

    public void ResetScissorSlice()
    {
        ResetAfterAbility();
    }
    #endregion
    #region DisableItem

    /// <summary>
    /// Same timing as StartEatBomb; the bomb is only given the stop material, not removed, and it
    /// must be non-null because it is read without a check.
    /// </summary>
    IEnumerator StartDisableItem(Item_Bomb_FlyHead itemBombFlyHead)
    {
        BeforeDisableItem();
        aiLocomotion.PrepareLength = 2f;
        aiLocomotion.AbilityLength = 2f;
        aiLocomotion.CeaseLength = 3f;
        aiLocomotion.PrepareAnimation();
        transform.LookAt(itemBombFlyHead.transform);
        yield return new WaitForSeconds(aiLocomotion.PrepareLength / 3f);
        aiLocomotion.ActivateStopParticle(itemBombFlyHead.transform.position);
        aiLocomotion.SpawnAudio("activate stopBomb", 1f, 2f);
        yield return new WaitForSeconds(aiLocomotion.PrepareLength / 6f);
        ActivateDisableItem(itemBombFlyHead);
        AfterDisableItem();
        yield return new WaitForSeconds(aiLocomotion.AbilityLength / 2.1f);
        aiLocomotion.CeaseAnimation();
        yield return new WaitForSeconds(aiLocomotion.CeaseLength / 3f);
        ResetDisableItem();
        aiLocomotion.PrepareLength = 1f;
        aiLocomotion.AbilityLength = 1f;
        aiLocomotion.CeaseLength = 1f;
    }

    public void BeforeDisableItem()
    {
        aiLocomotion.StopCoroutine("LocomotionUpdate");
        SetBeforeAbilityParameters();
    }

    public void ActivateDisableItem(Item_Bomb_FlyHead itemBombFlyHead)
    {
        if (itemBombFlyHead.gameObject.activeSelf)
        {
            itemBombFlyHead.ChangeToStopMaterial();
        }
    }

    public void AfterDisableItem()
    {
        aiLocomotion.AbilityAnimation();
    }

    public void ResetDisableItem()
    {
        ResetAfterAbility();
    }
    #endregion
	#region In-Use Functions
	public bool IsOnAbility()
	{
		return isOnAbility;
	}
	
	public bool IsNotOnAbility()
	{
		return !IsOnAbility();
	}
	
	public void SetBeforeAbilityParameters()
	{
		// A cooldown still pending from an earlier move would clear isOnAbility mid-sequence.
		StopCoroutine("AbilityCoolDown");
		isOnAbility = true;
		aiLocomotion.StopAndChangeBehaviour(BehaviourState.ability);
	}
	
	public void SetAfterAbilityParameters(BehaviourState state)
	{
		aiLocomotion.StopAndChangeBehaviour(state);
	}
	
	public void SetToNormalParameters()
	{
	 	aiLocomotion.NormalParameters();
		aiLocomotion.DirectionOnLookAt();
		aiLocomotion.ToThreeFalse();
	}

	public void SetTurnVicibleParameters()
	{
		aiLocomotion.TurnVicibleParameters();
	}

    public void SetBulletNormalParameters()
    {
		aiLocomotion.BulletNormalParameters();
    }
	
	/// <summary>
	/// Common exit for every move: idles the ant and then, only while life is above 0, resumes
	/// LocomotionUpdate and starts AbilityCoolDown. A dead ant therefore keeps isOnAbility set, and
	/// AbilityUpdate keeps skipping it.
	/// </summary>
	void ResetAfterAbility()
	{
        SetAfterAbilityParameters(BehaviourState.idle);
		if(aiLocomotion.life > 0)
		{				
			aiLocomotion.StartCoroutine("LocomotionUpdate");
			StartCoroutine("AbilityCoolDown");
		}
	}
	#endregion
	#region Game States 
	
	#region 4. Death
	/// <summary>
	/// Stops every coroutine started on this component, including AbilityUpdate and any
	/// half-finished move; coroutines started on aiLocomotion are not affected.
	/// </summary>
	void OnDespawned()
	{
        StopAllCoroutines();
    }
	#endregion
	#endregion
	#endregion
}
