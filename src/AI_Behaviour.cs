/*
 * Drives a pooled AI's wander, idle, turn and chase behaviour by switching the state held on its
 * AI_Locomotion. On spawn it picks one random start index for four parallel pattern arrays, and
 * AllSequences reads the next entry of each into stepLimit, idleTime, isTurn and isAlternate.
 * LocomotionCheck and BehaviourCheck are coroutines started by name in StartAnt that poll on ticks
 * of wanderTick times tickController. Wander lasts until NavigationCompleted has added enough step
 * cost to reach stepLimit, then the AI idles and loads the next pattern. Aggressive AIs also chase
 * when in range, with ChaseDuration timing the chase.
 */
using System.Collections;
using UnityEngine;

public class AI_Behaviour : MonoBehaviour
{
	public AI_Locomotion aiLocomotion;
	public BehaviourChar behaviourChar = BehaviourChar.none;
	/// <summary>
	/// Step cost allowed per wander leg, one entry per pattern; read in order and wrapped to the
	/// start.
	/// </summary>
	public int[] stepCountSequence;
	public int stepSequence;
	public int stepLimit;
	/// <summary>
	/// Sum of costs from NavigationCompleted during the current leg; StepSequence resets it to
	/// zero.
	/// </summary>
	public int stepCounter;
	public bool[] alternateCountSequence;
	public int alternateSequence;
	public bool isAlternate;
	public bool[] turnCountSequence;
	public int turnSequence;
	public bool isTurn;
	public float[] idleCountSequence;
	public int idleSequence;
	public float idleTime;
	public float wanderTick = 0.5f;
	/// <summary>
	/// Tick multiplier from GetTickSpeed: with wanderTick 0.5, normal waits 0.5 s and fast waits
	/// 0.25 s.
	/// </summary>
	public float tickController = 1f;
	public int sequence;
	public TickSpeed tickSpeed = TickSpeed.normal;
	public int chaseRange = 4;
	public float chaseDuration = 3f;
	public float chaseTime;
	public bool isChasing;

	private void Awake()
	{
		if (aiLocomotion == null)
		{
			aiLocomotion = GetComponent<AI_Locomotion>();
		}
	}

	private void OnSpawned()
	{
		// The start index is drawn below the longest array, so lengths 3 and 5 give an index from
		// 0 to 4. A shorter array whose index is past its end wraps to 0 on its first read. If all
		// four arrays are empty, Random.Range(0, 0) returns 0.
		sequence = stepCountSequence.Length;
		if (sequence < idleCountSequence.Length)
		{
			sequence = idleCountSequence.Length;
		}
		if (sequence < alternateCountSequence.Length)
		{
			sequence = alternateCountSequence.Length;
		}
		if (sequence < turnCountSequence.Length)
		{
			sequence = turnCountSequence.Length;
		}
		sequence = Random.Range(0, sequence);
		stepSequence = sequence;
		alternateSequence = sequence;
		turnSequence = sequence;
		idleSequence = sequence;
		isChasing = false;
		AllSequences();
	}

	private void StartAnt()
	{
		StartCoroutine("LocomotionCheck");
		StartCoroutine("BehaviourCheck");
	}

	private IEnumerator LocomotionCheck()
	{
		while (Application.isPlaying)
		{
			// Ticks are skipped at the normal rate while IsThreeThere is false.
			if (aiLocomotion.IsThreeThere())
			{
				if (IsBehaviourState(BehaviourState.wander))
				{
					// A stepLimit of zero sends the AI to idle, and the idle branch below needs a
					// nonzero stepLimit. The AI therefore stays idle while stepLimit is zero.
					if (stepLimit != 0)
					{
						if (stepCounter >= stepLimit)
						{
							if (idleTime > 0f)
							{
								IdleFunction();
								yield return new WaitForSeconds(idleTime);
							}
							// Loads the next pattern and resets stepCounter before wandering
							// again.
							AllSequences();
							if (IsNotBehaviourState(BehaviourState.ability))
							{
								AlternateFunction();
								TurnFunction();
								WanderFunction();
							}
						}
					}
					else
					{
						IdleFunction();
						aiLocomotion.behaviourState = BehaviourState.idle;
					}
				}
				else if (IsBehaviourState(BehaviourState.idle) && stepLimit != 0)
				{
					if (idleTime > 0f)
					{
						yield return new WaitForSeconds(idleTime);
					}
					if (IsNotBehaviourState(BehaviourState.ability))
					{
						WanderAiLocomotion();
					}
				}
				if (tickController > 0f)
				{
					yield return new WaitForSeconds(wanderTick * tickController);
				}
				continue;
			}
			yield return new WaitForSeconds(wanderTick * GetTickSpeed(TickSpeed.normal));
		}
	}

	private IEnumerator BehaviourCheck()
	{
		while (Application.isPlaying)
		{
			if (tickController > 0f)
			{
				yield return new WaitForSeconds(wanderTick * tickController);
			}
			if (IsBehaviourChar(BehaviourChar.aggresive))
			{
				// Chasing stops being checked once the hero is dead.
				if (aiLocomotion.IsThreeThere() && !aiLocomotion.mySingleton.IsHeroDead)
				{
					if (IsBehaviourState(BehaviourState.wander))
					{
						if (IsAIChasable())
						{
							ChaseFunction();
						}
					}
					else if (IsBehaviourState(BehaviourState.chaser) && IsAIChasable() && isChasing)
					{
						// Staying in range during a chase refills the timer, so the chase lasts
						// until the AI has been out of range for chaseDuration.
						chaseTime = chaseDuration;
					}
				}
				else
				{
					yield return new WaitForSeconds(wanderTick * GetTickSpeed(TickSpeed.normal));
				}
			}
			else
			{
				yield return new WaitForSeconds(wanderTick * GetTickSpeed(TickSpeed.normal));
			}
		}
	}

	private IEnumerator ChaseDuration()
	{
		int frameCount = Time.frameCount;
		chaseTime = chaseDuration;
		while (true)
		{
			// Subtracts deltaTime multiplied by the frames since the last pass. For example, 15
			// frames at 0.0167 s takes about 0.25 s off chaseTime.
			frameCount = Time.frameCount - frameCount;
			chaseTime -= Time.deltaTime * frameCount;
			if (chaseTime <= 0f)
			{
				IdleFunction();
				// Gives one second of idle before LocomotionCheck resumes wandering.
				idleTime = 1f;
				SetIsChasing(false);
				aiLocomotion.SideColliderStateTo(true);
				break;
			}
			frameCount = Time.frameCount;
			yield return new WaitForSeconds(GetTickSpeed(TickSpeed.fast));
		}
	}

	public void ChaseFunction()
	{
		tickSpeed = TickSpeed.fast;
		SetTickController(tickSpeed);
		SetAiReplanController(tickSpeed);
		SetAsChaser(BehaviourState.chaser);
		SetIsChasing(true);
		// Started by name so the string matches the coroutine method; it ends itself when
		// chaseTime runs out.
		StartCoroutine("ChaseDuration");
	}

	public void SetAsChaser(BehaviourState state)
	{
		aiLocomotion.StopAndChangeBehaviour(state);
	}

	public void SetIsChasing(bool chasing)
	{
		isChasing = chasing;
	}

	public void ChangeBehaviour()
	{
		if (behaviourChar == BehaviourChar.aggresive && aiLocomotion.behaviourState == BehaviourState.chaser)
		{
			aiLocomotion.StopAndChangeBehaviour(BehaviourState.idle);
		}
	}

	public void SetTickController(TickSpeed speed)
	{
		tickController = GetTickSpeed(speed);
	}

	public void SetAiReplanController(TickSpeed speed)
	{
		aiLocomotion.replanController = GetTickSpeed(speed);
	}

	public float GetTickSpeed(TickSpeed speed)
	{
		// Unlisted speeds fall back to the normal rate.
		return speed switch
		{
			TickSpeed.fast => 0.5f, 
			TickSpeed.normal => 1f, 
			_ => 1f, 
		};
	}

	public bool IsAIChasable()
	{
		return aiLocomotion.IsChasable(chaseRange);
	}

	public bool IsBehaviourState(BehaviourState state)
	{
		return aiLocomotion.behaviourState == state;
	}

	public bool IsNotBehaviourState(BehaviourState state)
	{
		return !IsBehaviourState(state);
	}

	public bool IsBehaviourChar(BehaviourChar state)
	{
		return behaviourChar == state;
	}

	public bool IsNotBehaviourChar(BehaviourChar state)
	{
		return !IsBehaviourChar(state);
	}

	public void IdleFunction()
	{
		tickSpeed = TickSpeed.normal;
		SetTickController(tickSpeed);
		SetAiReplanController(tickSpeed);
		IdleAiLocomotion();
	}

	public void IdleAiLocomotion()
	{
		aiLocomotion.StopAndChangeBehaviour(BehaviourState.idle);
	}

	public void IdleAiWander()
	{
		AllSequences();
	}

	public void TurnFunction()
	{
		TestTurnFunction();
	}

	public void TestTurnFunction()
	{
		if (isTurn)
		{
			TurnAiLocomotion();
		}
	}

	public void TurnAiLocomotion()
	{
		aiLocomotion.ToTurn();
	}

	public void WanderFunction()
	{
		tickSpeed = TickSpeed.normal;
		SetTickController(tickSpeed);
		SetAiReplanController(tickSpeed);
		WanderAiLocomotion();
	}

	public void WanderAiLocomotion()
	{
		aiLocomotion.behaviourState = BehaviourState.wander;
	}

	public void AlternateFunction()
	{
		TestAlternateFunction();
	}

	public void TestAlternateFunction()
	{
		if (isAlternate)
		{
			AlternateAiFunction();
		}
	}

	public void AlternateAiFunction()
	{
		aiLocomotion.OppositeDirection();
		aiLocomotion.ToThreeFalse();
	}

	public void AllSequences()
	{
		IdleSequence();
		StepSequence();
		TurnSequence();
		AlternateSequence();
	}

	public void IdleSequence()
	{
		// An empty array leaves idleTime unchanged. Otherwise the index reads one entry, wraps to
		// 0 when past the end, and moves one place forward, so lengths 2 and index 2 read entry 0
		// and leave index 1. The three methods below follow the same rule.
		if (idleCountSequence.Length != 0)
		{
			if (idleSequence < idleCountSequence.Length)
			{
				idleTime = idleCountSequence[idleSequence];
			}
			else
			{
				idleSequence = 0;
				idleTime = idleCountSequence[idleSequence];
			}
			idleSequence++;
		}
	}

	public void StepSequence()
	{
		if (stepCountSequence.Length != 0)
		{
			if (stepSequence < stepCountSequence.Length)
			{
				stepLimit = stepCountSequence[stepSequence];
			}
			else
			{
				stepSequence = 0;
				stepLimit = stepCountSequence[stepSequence];
			}
			stepSequence++;
			stepCounter = 0;
		}
	}

	public void TurnSequence()
	{
		if (turnCountSequence.Length != 0)
		{
			if (turnSequence < turnCountSequence.Length)
			{
				isTurn = turnCountSequence[turnSequence];
			}
			else
			{
				turnSequence = 0;
				isTurn = turnCountSequence[turnSequence];
			}
			turnSequence++;
		}
	}

	public void AlternateSequence()
	{
		if (alternateCountSequence.Length != 0)
		{
			if (alternateSequence < alternateCountSequence.Length)
			{
				isAlternate = alternateCountSequence[alternateSequence];
			}
			else
			{
				alternateSequence = 0;
				isAlternate = alternateCountSequence[alternateSequence];
			}
			alternateSequence++;
		}
	}

	/// <summary>
	/// Cost is counted only while wandering, so moves made while idle or chasing never end a wander
	/// leg.
	/// </summary>
	public void NavigationCompleted(int cost)
	{
		if (aiLocomotion.behaviourState == BehaviourState.wander)
		{
			stepCounter += cost;
		}
	}

	/// <summary>
	/// Stops every coroutine so a respawn from the pool starts from OnSpawned and StartAnt.
	/// </summary>
	private void OnDespawned()
	{
		StopAllCoroutines();
	}
}
