/*
 * Moves one enemy ant cell by cell over a grid whose cell index is row * horCell + column, with up
 * adding horCell, and decides when the ant can see the hero along an open row or column. On spawn
 * it registers for the singleton's plant and level events and resets its state. A later StartAnt
 * message waits for the hero and the grid, caches the PathGrid and starts the LocomotionUpdate
 * loop. Each tick of that loop issues a new move only while m_bNavRequestCompleted is true; the
 * Stop... methods set it back once a request ends and report cellCost to AI_Behaviour. Around this
 * it handles webbing traps, damage and death, pooled particles and sounds, and summoning of
 * further ants.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleAI.Navigation;
using MyDataStorage;

[RequireComponent(typeof(NavigationAgentComponent))]
[RequireComponent(typeof(AI_UponDeath))]
public class AI_Locomotion : MonoBehaviour {
	
	//*** [AI Navigation Controls] ***
    public NavigationAgentComponent m_navigationAgent;
	/// <summary>
	/// Not a required component, so Awake only fetches it. The methods below change its speed,
	/// rotation, acceleration and other controller multipliers, and later set them back to 1.
	/// </summary>
	public SteeringAgentComponent m_steeringAgent;
	/// <summary>
	/// Multiplies m_replanInterval for each pathfinding request in MoveToPosition, so 1.0 × 0.5
	/// gives a 0.5 second replan interval. ResetParameters sets it back to 1.
	/// </summary>
	public float replanController = 1.0f;
    public float m_replanInterval = 0.5f;
	/// <summary>
	/// Stays null until StartAnt finds that the agent's terrain is a PathGrid. Every grid helper
	/// below (IsOpen, GetCellIndex and the rest) dereferences it, so none of them may run before
	/// StartAnt has finished waiting.
	/// </summary>
	PathGrid m_pathGrid = null; //*** [Unity GameObject has PathGrid Component attached] ***
	/// <summary>
	/// Gate for new moves. It is set false when a move or bullet request goes to the agent, and set
	/// true only by ResetParameters and the two OnNavigationRequest handlers.
	/// MoveAfterNavigationCompleted and BulletUpdate do nothing while it is false.
	/// </summary>
	bool m_bNavRequestCompleted = false;
	
	//*** [Properties Controls] ***
    public int horCell = 10; //***  [horizontal number of cells in the grid] ***
    public int verCell = 10; //***  [vertical number of cells in the grid] ***
    /// <summary>
    /// Caps how many steps NextDirection takes in one call. It is also the cellCost reported when a
    /// walk runs out of steps without a turn.
    /// </summary>
    public int maxCell = 10; //*** [maximum cell away to go from current position] ***
    public float m_speed = 0.5f; //*** [normal movement of ant set up] ***
    /// <summary>
    /// LocomotionUpdate sleeps 1/minDelay seconds per tick, so 10 gives ten ticks a second.
    /// </summary>
    public float minDelay = 10.0f; //*** [smart/fast movement of ant set up] ***
    public float maxDelay = 15.0f; //*** [dumb/slow movement of ant set up] ***
    /// <summary>
    /// SetLifeValue overwrites this from lifeType on every spawn. LoseLife counts it down, and the
    /// ant dies at 0 or below.
    /// </summary>
    public int life = 3; //*** [life value, only for variation] ***
    /// <summary>
    /// Seconds the Invulnerable coroutine waits before clearing isTakingDamage; LoseLife ignores
    /// further hits during that time.
    /// </summary>
    public float immuneDuration = 1; //*** [temporary invincibility] ***
	//***  [Controller for switch between [Wander, Chase and Idle] state ] ***
	public MySingleton mySingleton;
	public AI_Behaviour aiBehaviour;
	/// <summary>
	/// LocomotionUpdate issues moves only for wander and chaser; other states get no move from that
	/// loop.
	/// </summary>
	public BehaviourState behaviourState = BehaviourState.none;
	public LifeType lifeType;
    //***  [Controller for directing ants] ***
	public DirectionState directionState = DirectionState.none;
	/// <summary>
	/// Copy of directionState taken at the start of NextDirection, before any turn or reversal.
	/// TestIfInReach rejects a sighting that lies opposite either this heading or the current one.
	/// </summary>
	public DirectionState oldDirection = DirectionState.none;
    /// <summary>
    /// Direction in which TestIfInReach last found the hero in a straight open line. It is none
    /// when the two share neither a row nor a column.
    /// </summary>
    public DirectionState heroLastSeen = DirectionState.none;
    //***  [Controller for doing certain action; true(enabled), false(disabled)] ***
	public bool isTakingDamage = false; //***  [for taking damage] ***
	bool isDestroyed = false; //***  [for dying] ***
	/// <summary>
	/// While set, the next TestFrom... call may not continue in the current heading and must turn
	/// or reverse. NextDirection clears it after the first step unless isTurn is set.
	/// </summary>
	bool isDirectionBlock = false; //***  [block one of the cell from the four (left, right, up, down), left for example] ***
	/// <summary>
	/// Makes every NextDirection call reverse the heading before stepping. NextDirection clears
	/// isTurn and isDirectionBlock at the end but not this flag, so it lasts until ToTurn,
	/// ToThreeFalse or ResetParameters.
	/// </summary>
	bool isBackAndFort = false; //*** [for back and forth way] ***
    /// <summary>
    /// The next NextDirection reverses and blocks the heading before the first step, then reverses
    /// and blocks again after it. As a result both of the first two steps prefer a perpendicular
    /// direction.
    /// </summary>
    bool isTurn = false; //***  [for turning around the cell in a grid] ***
	/// <summary>
	/// NextDirection sets this to the number of steps walked, or to maxCell when the walk never
	/// turned; it is 0 before any walk. TellBehaviour passes it to AI_Behaviour.
	/// </summary>
	private int cellCost; //***  [cost of wander] ***
    /// <summary>
    /// When true, a failed navigation request does not make AI_Behaviour change behaviour.
    /// </summary>
    public bool isPersistent;
    /// <summary>
    /// OnTrap and HudSpawn wait (SpinneretDuration + 1) × trapDuration / 2 seconds. For example, a
    /// spinneret duration of 2 with the default 5 gives 7.5 seconds.
    /// </summary>
    public float trapDuration = 5; //*** [ hangon duration] ***
    /// <summary>
    /// True while OnTrap holds the ant. Trapped ants skip IsChasable, the animation calls and
    /// SetOnTrap, and they lose two lives per hit in LoseLife.
    /// </summary>
    public bool isOnTrap = false; //*** [for trap ability] ***
    /// <summary>
    /// Scales Time.deltaTime in the position and rotation easing of LookToTarget.
    /// </summary>
    public float turnRate = 2.0f; //*** [turnRate for bullet] ***
	
	//***  [Ant colors for taking damage] ***
    public Material myNormalMat = null;
    /// <summary>
    /// ChangeMaterialToNorm chooses among these from lifeType and life. A missing hit material
    /// falls back to the dying one, and a missing dying material falls back to the normal one.
    /// </summary>
    public Material myHittedMat = null;
    public Material myDyingMat = null;
    /// <summary>
    /// Applied while OnTrap holds the ant; ChangeMaterialToNorm replaces it on release.
    /// </summary>
    public Material myCocoonMat = null;
	
	//***  [Reference Controllers] ***
	public AI_Animation aiAnimation;
	public AI_UponDeath aiUponDeath;
	public AI_Ability aiAbility;
	/// <summary>
	/// StartAnt enables its collider and DestroyObject disables it. OnTrap moves its object to the
	/// BombsCollider layer, and release moves it back to EnemyCollider.
	/// </summary>
	public AI_Collider_Child aiCollider;
	public Props_Child_Collider pCCollider;
	public Transform myTransform;
	/// <summary>
	/// First direct child tagged mesh, found by Start. Materials and the run and jet particles
	/// attach to it, so it must be set before those calls.
	/// </summary>
	public Transform child;
    /// <summary>
    /// Static, so every ant shares it. TestIfICanSee overwrites it with the hero's cell on each
    /// check.
    /// </summary>
    static int heroCell = 0;
    /// <summary>
    /// Cells between the ant and the hero from the last straight-line sighting, or 0 when they are
    /// not aligned.
    /// </summary>
    public int heroDistance = 0;
    /// <summary>
    /// Also static and shared. It holds the hero's snapped cell centre from NextLostDirection or
    /// LookToTarget.
    /// </summary>
    static Vector3 heroPosition;
	Vector3 enemyPosition;
	/// <summary>
	/// Scratch cell index; each method that uses it overwrites it first.
	/// </summary>
	int myCell = 0;
    /// <summary>
    /// Static hero transform set by StartAnt. Methods that read it (visibility, chase, bullets,
    /// collisions) need StartAnt to have run on some ant first.
    /// </summary>
    static Transform heroAnt = null;
	
	//***  [Particle Controllers] ***
	public Transform jetParticle;
	public Transform runParticle;
    public Transform webHUD;
    /// <summary>
    /// Scratch references shared by all the spawn helpers. Each helper nulls and reloads them, so
    /// their values matter only within one call.
    /// </summary>
    Transform prefab;
    Transform prefabClone;
	
	//***  [Sidepanel collider for Bomb Ability] ***
    public Collider leftCollider;
    public Collider rightCollider;
	/// <summary>
	/// Reaction to each plant event, applied by AvoidByCondition; none does nothing.
	/// </summary>
	public AvoidType bombAvoid = AvoidType.none;
	public AvoidType trapAvoid = AvoidType.none;
	public AvoidType spinAvoid = AvoidType.none;
	
	//***  [For each type of enemy ant] ***
	public AntType antType = AntType.none;
	/// <summary>
	/// One-slot waypoint array that MoveToPosition2 reuses to steer straight to a single point.
	/// </summary>
	Vector3[] move = new Vector3[1];
	
	//***  [For summoner ant] ***
    public AI_Locomotion firstSummon = null;
    public AI_Locomotion secondSummon = null;
    public AI_Locomotion parentSummon = null;
	
	//*** [Initiate all parameters everytime ant spawn or respawn] ***
    public void ResetParameters()
    {
        // Set true so the first LocomotionUpdate tick after a spawn can issue a move without
        // waiting for an earlier request to end.
        m_bNavRequestCompleted = true;
        replanController = 1.0f;
        isDestroyed = false;
        isTakingDamage = false;
        isDirectionBlock = false;
        isBackAndFort = false;
        isTurn = false;
        isOnTrap = false;
		heroLastSeen = DirectionState.none;
        heroDistance = 0;
        // Chooses the material from the current life, so SetLifeValue must run first, as it does
        // in OnSpawned.
        ChangeMaterialToNorm();
    }
	
	void Awake () {
		// Each ant builds its own MySingleton object; the plant and level events used in OnSpawned
		// are static members of that type.
		mySingleton = new MySingleton();
        if (m_navigationAgent == null)
            m_navigationAgent = this.GetComponent<NavigationAgentComponent>();
        if (m_steeringAgent == null)
            m_steeringAgent = this.GetComponent<SteeringAgentComponent>();
        if (aiBehaviour == null)
            aiBehaviour = this.GetComponent<AI_Behaviour>();
        if (aiAnimation == null)
            aiAnimation = this.GetComponent<AI_Animation>();
        if (aiUponDeath == null)
            aiUponDeath = this.GetComponent<AI_UponDeath>();
        if (aiAbility == null)
            aiAbility = this.GetComponent<AI_Ability>();
        if (pCCollider == null)
            pCCollider = this.GetComponent<Props_Child_Collider>();
	}
	
    /// <summary>
    /// Runs as a coroutine. It scans direct children for the first one tagged mesh and waits one
    /// fixed update after each child that does not match. child therefore stays null for a few
    /// physics steps, and it stays null if no child has the tag.
    /// </summary>
    IEnumerator Start()
    {
        if (myTransform == null)
		{
            myTransform = this.transform;
		}
        //*** [find only the mesh attached to the children transform] ***
        foreach (Transform childRenderer in myTransform)
        {
            if (childRenderer.tag == "mesh")
            {
                child = childRenderer;
                break;
            }
            yield return new WaitForFixedUpdate();
        }
	}
	
	//*** [this function will determine which state will be at the beginning] ***
	public void RandomBehaviourState () {
		// Even odds: a Random.value above 0.5 gives idle, anything else gives wander.
		if (IsRandomBoolean()) {
			behaviourState = BehaviourState.idle;
		} else {
			behaviourState = BehaviourState.wander;	
		}
	}

	//***  [set life value according to lifetype] ***
	public void SetLifeValue () {
		// Maps size to lives, from small at 1 up to biggest at 6; any other lifeType gets 1.
		switch (lifeType) {
		case LifeType.small:
			life = 1;
			break;
		case LifeType.medium:
			life = 2;
			break;
		case LifeType.large:
			life = 3;
			break;
		case LifeType.big:
			life = 4;
			break;
		case LifeType.bigger:
			life = 5;
			break;
		case LifeType.biggest:
			life = 6;
			break;
		default:
			life = 1;
			break;
		}
	}
	
	bool IsAvoidApproval () {
		// Every condition must hold: the recorded heroDistance is within chaseRange, the ant is
		// not using its ability, the grid is known, the hero is in a straight open line within
		// chaseRange, and the ant already heads where the hero was seen. The null check must stay
		// before TestIfICanSee, because && stops at the first false and TestIfICanSee uses the
		// grid. TestIfICanSee also refreshes heroDistance, so the first test reads the value from
		// the previous check.
		if (heroDistance <= aiBehaviour.chaseRange && behaviourState != BehaviourState.ability && m_pathGrid != null && TestIfICanSee(aiBehaviour.chaseRange,aiBehaviour.chaseRange,false) && directionState == heroLastSeen) {
			return true;
        }
		return false;
	}
	
	//***  [AvoidType choices are: goBack, goTurn, goStopBack and goStopTurn] ***
	void AvoidByCondition (AvoidType avoidType) {
		// The Back variants reverse with SwitchDirection. The Turn variants reverse and also
		// forbid that new heading on the next walk's first step, so the ant turns sideways where
		// it can. goBack and goTurn clear idleTime, while the Stop variants clear chaseTime. Every
		// variant switches to wander and first clears the turn flags, so old turn state cannot
		// flip the new heading again. Nothing happens unless IsAvoidApproval passes.
		switch (avoidType)
		{
			case AvoidType.goBack:
				if (IsAvoidApproval())
				{
                    aiBehaviour.idleTime = 0;
                    behaviourState = BehaviourState.wander;
                    ToThreeFalse();
					SwitchDirection();
				}
				break;
			case AvoidType.goTurn:
				if (IsAvoidApproval())
				{
                    aiBehaviour.idleTime = 0;
                    behaviourState = BehaviourState.wander;
                    ToThreeFalse();
					ToOppositeDirectionBlock();
				}
				break;
			case AvoidType.goStopBack:
				if (IsAvoidApproval())
				{
                    aiBehaviour.chaseTime = 0;
                    behaviourState = BehaviourState.wander;
                    ToThreeFalse();
					SwitchDirection();
				}
				break;
			case AvoidType.goStopTurn:
				if (IsAvoidApproval())
				{
                    aiBehaviour.chaseTime = 0;
                    behaviourState = BehaviourState.wander;
                    ToThreeFalse();
					ToOppositeDirectionBlock();
				}
				break;
			default:
				break;
		}
	}

	//***  [when the bomb is planted] ***
	void OnPlantBomb () {
		// These three handlers answer the singleton's static plant events registered in OnSpawned.
		// Each applies this ant's chosen reaction for that item.
		AvoidByCondition (bombAvoid);
	}

	//***  [when the trap is planted] ***
	void OnPlantTrap () {
		AvoidByCondition (trapAvoid);
	}

	//***  [when the spinneret is planted] ***
	void OnPlantSpin () {
		AvoidByCondition (spinAvoid);
	}

	//***  [when the props_slackMaster rage winds off, this function would be called] ***
	void OnRageSummon () {
		// Picks and rotates to a random heading, idles for two seconds, then sends StartAnt to
		// this object and its children. DontRequireReceiver avoids an error when no receiver has
		// the method.
		RandomDirection ();
		behaviourState = BehaviourState.idle;
        aiBehaviour.idleTime = 2;
        BroadcastMessage("StartAnt", SendMessageOptions.DontRequireReceiver);
	}

	//***  [when the game level starts] ***
	void OnLevelStart () {
		// Starts either idling or wandering at random, then sends StartAnt.
		RandomBehaviourState ();
        BroadcastMessage("StartAnt", SendMessageOptions.DontRequireReceiver);
	}

    //***  [when the summoned ant restarts, this function would be called] ****
    void ReStartAnt(AI_Locomotion locomotion)
    {
        // The summoner passed in gets this ant in its first free slot. When both slots are taken,
        // the ant still keeps parentSummon but occupies no slot; a null argument just clears the
        // link.
        parentSummon = locomotion;
        if (parentSummon != null)
        {
            if (parentSummon.firstSummon == null)
            {
                parentSummon.firstSummon = this;
            }
            else if (parentSummon.secondSummon == null)
            {
                parentSummon.secondSummon = this;
            }
        }
        behaviourState = BehaviourState.idle;
        aiBehaviour.idleTime = 2;
        BroadcastMessage("StartAnt", SendMessageOptions.DontRequireReceiver);
    }

    //***  [the prefab direction is force to fixed to the nearest x, and y] ***
    public void DirectionOnLookAt()
    {
        // For example, a y of 200 lies in (135, 225] and gives down, while exactly 45 still gives
        // up.
        Vector3 angles = myTransform.eulerAngles;
        // The heading is snapped to the nearest of the four grid directions. A y angle of 0 means
        // up and 90 means right. eulerAngles run from 0 to 360, so up also takes the angles
        // above 315.
        if (angles.y > 315 || angles.y <= 45)
        {
            directionState = DirectionState.up;
        }
        else if (angles.y > 45 && angles.y <= 135)
        {
            directionState = DirectionState.right;
        }
        else if (angles.y > 135 && angles.y <= 225)
        {
            directionState = DirectionState.down;
        }
        else if (angles.y > 225 && angles.y <= 315)
        {
            directionState = DirectionState.left;
        }
    }
	
	//***  [Waiting until the Hero and the Grid is there then start the spawned ant] ***
	IEnumerator StartAnt() {
        // Sets directionState from the current rotation first, so ants placed with a rotation, as
        // ObjectSpawner does, start walking the way they face.
        DirectionOnLookAt();
        // Polls once a second until the singleton reports both the hero and the grid; the grid
        // helpers and heroAnt cannot be used before this.
        while (mySingleton.IsHeroNotThere() || mySingleton.IsGridNotThere())
		{
            yield return new WaitForSeconds(1);
		}
        // Only a PathGrid terrain is kept. With any other terrain m_pathGrid stays null, and the
        // grid helpers will fail.
        if (m_navigationAgent.PathTerrain != null && m_navigationAgent.PathTerrain is PathGrid)
		{
            m_pathGrid = m_navigationAgent.PathTerrain as PathGrid;
        }
		horCell = mySingleton.CountCol;
		verCell = mySingleton.CountRow;
        heroAnt = mySingleton.HeroAnt.transform;
        // The collider is enabled only now that locomotion is ready; DestroyObject disables it
        // again.
        aiCollider.collider.enabled = true;
        // Started by name, so StopAllCoroutines in DestroyObject and OnDespawned can end it.
        StartCoroutine("LocomotionUpdate");
	}

    //***  [register delegates when spawned] ***

	void OnSpawned () {
		// The unsubscribes in OnDespawned build new delegates. C# removes a delegate with the same
		// target and method, so each pair cancels out and a respawned ant is not subscribed twice.
		MySingleton.OnPlantBomb += new MySingleton.PlantBomb(OnPlantBomb);
		MySingleton.OnPlantTrap += new MySingleton.PlantTrap(OnPlantTrap);
		MySingleton.OnPlantSpin += new MySingleton.PlantSpin(OnPlantSpin);
		MySingleton.OnLevelStart += new MySingleton.LevelStart(OnLevelStart);
		// Life is set before ResetParameters because the material choice made there depends on it.
		SetLifeValue ();
        ResetParameters();
        IncreaseMovement();
        // Ants with the turnInvicible ability use the ability renderer path of
        // Props_Child_Collider; all others use the plain one.
        if (aiAbility.antAbility == AntAbility.turnInvicible) {
            SetMeshRenderer(true, true);
        }
        else {
            SetMeshRenderer(true, false);
        }
        SideColliderStateTo(true);
        SetSpeed(m_speed);
	}
	
    public void ActivateSplatSpawn() {
        // Spawns the splash and a size-2 splat at the centre of the ant's current cell. It needs
        // the grid, so before StartAnt it does nothing.
        if (aiUponDeath != null && m_pathGrid != null)
        {
            Vector3 tempPosition = m_pathGrid.GetNearestCellCenter(myTransform.position);
            aiUponDeath.SplashSpawning(tempPosition);
            aiUponDeath.SplatSpawning(tempPosition,2);
        }
    }
	
	IEnumerator LocomotionUpdate() {
		while (true) {
            // The wait comes first, so the first move happens one tick after StartAnt; with
            // minDelay at 10 that is 0.1 seconds.
            yield return new WaitForSeconds(1/minDelay);
			switch (behaviourState) {
				case BehaviourState.wander:
					WanderUpdate();
					break;
				case BehaviourState.chaser:
					// In chase, a known sighting direction simply becomes the heading, and the
					// WanderUpdate below walks straight along it. With none, the turn flags are
					// cleared and ChaseUpdate asks the pathfinder for the hero's cell. If the
					// agent accepts that request, the completion flag is false and the
					// WanderUpdate that follows does nothing.
					switch (heroLastSeen) {
						case DirectionState.left:
							directionState = DirectionState.left;
							break;
						case DirectionState.right:
							directionState = DirectionState.right;
							break;
						case DirectionState.up:
							directionState = DirectionState.up;
							break;
						case DirectionState.down:
							directionState = DirectionState.down;
							break;
						default:
                        ToThreeFalse();
							ChaseUpdate();
							break;
                    }
					WanderUpdate();
					break;
			}
		}
	}
	
    public DirectionState NextLostDirection()
    {
        // Returns a heading without setting it. Positions are snapped to cell centres, and the ant
        // turns only when the hero is off on a diagonal: along the axis with the larger gap, when
        // the smaller gap is at most threshold world units and the next cell that way is open.
        // Example: ant at x 10, z 10 and hero at x 4, z 9. The x gap of 6 beats the z gap of 1,
        // which is within 2, so left is returned if cell - 1 is open. An equal x or z matches no
        // branch and keeps directionState.
        enemyPosition = GetNearestCell(myTransform.position);
        // Writes the static heroPosition that every ant shares.
        heroPosition = GetNearestCell(heroAnt.position);
        myCell = GetCellIndex(enemyPosition);
        float threshold = 2;
        float xDifference = 0;
        float yDifference = 0;
        if (heroPosition.x < enemyPosition.x && heroPosition.z < enemyPosition.z)
        {
            xDifference = enemyPosition.x - heroPosition.x;
            yDifference = enemyPosition.z - heroPosition.z;
            if (xDifference > yDifference)
            {
                if (yDifference <= threshold && IsOpen(myCell - 1))
                {
                    return DirectionState.left;
                }
            }
            else
            {
                if (xDifference <= threshold && IsOpen(myCell - horCell))
                {
                    return DirectionState.down;
                }
            }
        }
        else if (heroPosition.x < enemyPosition.x && heroPosition.z > enemyPosition.z)
        {
            xDifference = enemyPosition.x - heroPosition.x;
            yDifference = heroPosition.z - enemyPosition.z;
            if (xDifference > yDifference)
            {
                if (yDifference <= threshold && IsOpen(myCell - 1))
                {
                    return DirectionState.left;
                }
            }
            else
            {
                if (xDifference <= threshold && IsOpen(myCell + horCell))
                {
                    return DirectionState.up;
                }
            }
        }
        else if (heroPosition.x > enemyPosition.x && heroPosition.z > enemyPosition.z)
        {
            xDifference = heroPosition.x - enemyPosition.x;
            yDifference = heroPosition.z - enemyPosition.z;
            if (xDifference > yDifference)
            {
                if (yDifference <= threshold && IsOpen(myCell + 1))
                {
                    return DirectionState.right;
                }
            }
            else
            {
                if (xDifference <= threshold && IsOpen(myCell + horCell))
                {
                    return DirectionState.up;
                }
            }
        }
        else if (heroPosition.x > enemyPosition.x && heroPosition.z < enemyPosition.z)
        {
            xDifference = heroPosition.x - enemyPosition.x;
            yDifference = enemyPosition.z - heroPosition.z;
            if (xDifference > yDifference)
            {
                if (yDifference <= threshold && IsOpen(myCell + 1))
                {
                    return DirectionState.right;
                }
            }
            else
            {
                if (xDifference <= threshold && IsOpen(myCell - horCell))
                {
                    return DirectionState.down;
                }
            }
        }
        return directionState;
    }
	
    public bool IsThreeThere()
    {
        // Forwards to the singleton's own check.
        return mySingleton.IsThreeThere();
    }
    
	public bool IsChasable(int range) {
        // Trapped ants never detect the hero. A chasing ant gets twice the range, so 4 becomes 8
        // and a chase holds over a longer line than the one that started it. A sighting also
        // clears the turn flags.
        if (!isOnTrap)
        {
            if (behaviourState == BehaviourState.chaser)
            {
                range *= 2;
            }
            if (TestIfICanSee(range, range, true))
            {
                ToThreeFalse();
                return true;
            }
        }
		return false;
	}
	
    public bool IsOverLook()
    {
        // Tests across the whole grid width and height, and is true only when the hero is seen
        // farther away than chaseRange. TestIfICanSee runs first, so heroDistance here is the
        // value it has just recorded.
        if (TestIfICanSee(horCell, verCell, false) && heroDistance > aiBehaviour.chaseRange)
        {
            ToThreeFalse();
            return true;
        }
        return false;
    }
	
	public bool IsOpen(int cell) {
		// Both this and IsClose wrap PathGrid.IsBlocked, so they need m_pathGrid from StartAnt.
		return !m_pathGrid.IsBlocked(cell);
	}
	
	public bool IsClose(int cell) {
		return m_pathGrid.IsBlocked(cell);
	}
	
	public bool IsRandomBoolean() {
		return (Random.value>0.5f);
	}
	
	public bool IsNavigationCompleted() {
		return m_bNavRequestCompleted;
	}
	
	//*** [after the first navigation cost completed, activate the block for the opposite direction] ***
	public void ToBlock() {
		isDirectionBlock = true;
	}
	
	public void ToOppositeDirectionBlock () {
		// Reverses the heading and then blocks it, so the next walk's first step may not go the
		// new way.
		OppositeDirection();
		ToBlock();
	}
	
	//*** [Only turn around when already proceeded in the [i]th position] ***
	public void ToTurn() {
		// Sets up a forced sideways turn for the next NextDirection and drops any back-and-forth
		// mode.
		isTurn = true;
        isDirectionBlock = false;
        isBackAndFort = false;
	}
	
	public void ToBackAndFort() {
		// Back-and-forth mode: each NextDirection reverses, and the block stops the first step
		// from continuing in that reversed heading, so the ant turns sideways where it can.
		isTurn = false;
		isDirectionBlock = true;
		isBackAndFort = true;
	}
	
	//*** [all the state are set to false, so no block on opposite direction] ***
	public void ToThreeFalse() {
		isTurn = false;
		isDirectionBlock = false;
		isBackAndFort = false;
	}
	public void ToFalse() {
		// Unlike ToThreeFalse, this keeps isBackAndFort, which NextDirection calls at its end.
		isTurn = false;
		isDirectionBlock = false;
	}
	
	public int GetColumn(int cell) {
		return m_pathGrid.GetColumn(cell);
	}
	
	public int GetRow(int cell) {
		return m_pathGrid.GetRow(cell);
	}
	
	public int GetCellIndex(Vector3 position) {
		return m_pathGrid.GetCellIndex(position);
	}
	
	public Vector3 GetCellPosition(int cell) {
		return GetNearestCell(GetCellCenter(cell));
	}
	
	public Vector3 GetCellCenter(int cell) {
		return m_pathGrid.GetCellCenter(cell);
	}
	
	public Vector3 GetNearestCell(Vector3 position) {
		return m_pathGrid.GetNearestCellCenter(position);
	}
	
	//*** [setting up the ant to get in trap mode, if the ant is not in the trap mode already] ***
	public void SetOnTrap () {
        // A trap that is already active is not restarted. Otherwise the coroutine is stopped by
        // name before it starts, so only one runs.
        if (!isOnTrap)
		{
            StopCoroutine("OnTrap");
            StartCoroutine("OnTrap");
		}
	}

    public void FastRemoveTrap()
    {
        // Ends the trap early with the same release steps as the end of OnTrap, but with a
        // two-second idle instead of one.
        StopCoroutine("OnTrap");
        aiCollider.gameObject.layer = LayerMask.NameToLayer("EnemyCollider");
        HudDespawn();
        UnIgnoreCollision();
        // Abilities already used are renewed: an eatBomb ant gets its run trail back, and a
        // turnInvicible ant calls IsTurnInvicible again.
        if (aiAbility.isOnAbilityOnce) {
            if (aiAbility.antAbility == AntAbility.eatBomb) {
                ActivateRunParticle();
            }
            else if (aiAbility.antAbility == AntAbility.turnInvicible) {
                aiAbility.IsTurnInvicible();
            }
        }
		StopAndChangeBehaviour (BehaviourState.idle);
        aiBehaviour.idleTime = 2;
		ToThreeFalse();
		aiAnimation.StartCoroutine("PlayAnimation");
        isOnTrap = false;
        m_steeringAgent.spinneretController = 1;
        ChangeMaterialToNorm();
    }
	
	//***  [Scissor ant cuts itself free quickly, other ants wait for the spinneret duration] ***
	IEnumerator OnTrap() {
        // While trapped, the collider sits on the BombsCollider layer and collisions with the hero
        // are ignored. The run and jet trails stop looping and are dropped, steering slows to
        // 0.001 of normal and animation stops.
        aiCollider.gameObject.layer = LayerMask.NameToLayer("BombsCollider");
        ParticleDespawnDelay(runParticle);
        ParticleDespawnDelay(jetParticle);
        runParticle = null;
        jetParticle = null;
        child.renderer.sharedMaterial = myCocoonMat;
        m_steeringAgent.spinneretController = 0.001f;
        isOnTrap = true;
		aiAnimation.StopCoroutine("PlayAnimation");
        aiAnimation.StopAnimation();
        SpawnParticle();
        IgnoreCollision();
        // Scissor ants show the countdown for one second, start StartScissorSliceOnly and wait one
        // more second, so they are free after about two seconds whatever trapDuration is.
        if (aiAbility.antAbility == AntAbility.scissorSlice)
        {
            HudSpawn();
            yield return new WaitForSeconds(1);
            HudDespawn();
            aiAbility.StartCoroutine("StartScissorSliceOnly");
            yield return new WaitForSeconds(1);
        }
        else
        {
            HudSpawn();
            yield return new WaitForSeconds((mySingleton.SpinneretDuration + 1) * (trapDuration/2));
            HudDespawn();
        }
        // On release the collider returns to the EnemyCollider layer, collisions are restored and
        // used abilities are renewed. The ant idles for one second, gets its animation and full
        // steering speed back, and its material is chosen from life again.
        aiCollider.gameObject.layer = LayerMask.NameToLayer("EnemyCollider");
        UnIgnoreCollision();
        if (aiAbility.isOnAbilityOnce) {
            if (aiAbility.antAbility == AntAbility.eatBomb) {
                ActivateRunParticle();
            }
            else if (aiAbility.antAbility == AntAbility.turnInvicible) {
                aiAbility.IsTurnInvicible();
            }
        }
		StopAndChangeBehaviour (BehaviourState.idle);
        aiBehaviour.idleTime = 1;
		ToThreeFalse();
		aiAnimation.StartCoroutine("PlayAnimation");
        isOnTrap = false;
        m_steeringAgent.spinneretController = 1;
        ChangeMaterialToNorm();
    }

    public void HudDespawn()
    {
        // Does nothing when there is no HUD. Otherwise it returns the HUD to the Objects pool if
        // still active, plays the spawn particle and forgets the HUD, so a second call does
        // nothing.
        if (webHUD != null)
        {
            if (webHUD.gameObject.activeSelf) {
                PoolManager.Pools["Objects"].Despawn(webHUD);
            }
            SpawnParticle();
            webHUD = null;
        }
    }

    public void SpawnParticle()
    {
        // Plays the pooled Ant Spawn effect half a unit above the ant, taking the prefab from the
        // Particles pool's prefab table.
        prefab = PoolManager.Pools["Particles"].prefabs["Ant Spawn"];
        if (prefab != null)
        {
            PoolManager.Pools["Particles"].Spawn(prefab, myTransform.position + new Vector3(0,0.5f,0), myTransform.rotation);
        }
    }

    public void HudSpawn()
    {
        // Spawns the countdown pointer off-screen at (-5, -5, -5) and gives it the ant, both
        // cameras, the trap length cast to whole seconds (7.5 becomes 7) and its current parent.
        // Only then does it move the pointer under the UI camera.
        prefab = PoolManager.Pools["Objects"].prefabs["AntPointer"];
        webHUD = PoolManager.Pools["Objects"].Spawn(prefab, new Vector3(-5,-5,-5), prefab.rotation);
        Camera uiCam = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("UI"));
        UI_HudText_Link hudLink = webHUD.GetComponent<UI_HudText_Link>();
        hudLink.GUITrapCountDown(myTransform, Camera.main, uiCam, (int)((mySingleton.SpinneretDuration + 1) * (trapDuration / 2)), webHUD.parent);
        webHUD.parent = uiCam.transform;
    }
	
	public void SetHeroSeenAtDistance (DirectionState seen, int distance) {
		// Recorded only by TestIfInReach: either a straight-line hit, or none and 0 when the two
		// are not aligned.
		heroLastSeen = seen;
        heroDistance = distance;
	}
	
	void SetSpeed (float speed)
	{
	    // The given speed becomes the agent's maximum speed; OnSpawned passes m_speed.
	    m_steeringAgent.m_maxSpeed = speed * 1f;
	}
	
    public void SetMeshRenderer(bool isVisible, bool isAbility = false) {
		// Without Props_Child_Collider nothing changes. The ability flag picks the renderer path
		// used by invisible ants.
		if(pCCollider != null)
		{
            if (isAbility) {
                pCCollider.MeshRenderingAbility(isVisible);
            }
            else {
                pCCollider.MeshRendering(isVisible);
            }
		}
	}
	
    //***  [Activate the inverse of the current direction] ***
    public void SwitchDirection()
    {
        // Used by back-and-forth walks and the Back avoid reactions; none stays none.
        switch (directionState)
		{
			case DirectionState.left:
				directionState = DirectionState.right;
				break;
			case DirectionState.right:
				directionState = DirectionState.left;
				break;
			case DirectionState.up:
				directionState = DirectionState.down;
				break;
			case DirectionState.down:
				directionState = DirectionState.up;
				break;
			default:
				break;
		}
	}
	
    public void RandomDirection()
    {
        // Random.Range with ints excludes 4, so 0 to 3 map to left, right, up and down and the
        // default case is never reached. Rotate turns relative to the current rotation by the
        // listed angle.
        int randomNumber = Random.Range(0, 4);
        switch (randomNumber)
        {
            case 0:
                directionState = DirectionState.left;
                myTransform.Rotate (Vector3.up * 270);
                break;
            case 1:
                directionState = DirectionState.right;
                myTransform.Rotate (Vector3.up * 90);
                break;
            case 2:
                directionState = DirectionState.up;
                myTransform.Rotate (Vector3.up * 0);
                break;
            case 3:
                directionState = DirectionState.down;
                myTransform.Rotate (Vector3.up * 180);
                break;
            default:
                directionState = DirectionState.left;
                myTransform.Rotate (Vector3.up * 90);
                break;
        }
	}
	
	public void OppositeDirection()
	{

        switch (directionState)
        {
			case DirectionState.left:
                directionState = DirectionState.right;
				break;
			case DirectionState.right:
                directionState = DirectionState.left;
				break;
			case DirectionState.up:
                directionState = DirectionState.down;
				break;
			case DirectionState.down:
                directionState = DirectionState.up;
				break;
			default:
                directionState = DirectionState.none;
				break;
		}

	}
	
	public void BlockDirection (DirectionState direction) {
		// Sets the heading and forbids continuing in it on the next walk's first step.
		directionState = direction;
		isDirectionBlock = true;
	}
	
	
    public void SideColliderStateTo(bool isEnabled)
    {
        // TestIfICanSee turns these off whenever it sees the hero, and OnSpawned turns them back
        // on. Either one may be unset.
        if (leftCollider != null)
            leftCollider.enabled = isEnabled;

        if (rightCollider != null)
            rightCollider.enabled = isEnabled;
		
	}
	
	public bool TestIfICanSee (float chaseRangeX, float chaseRangeY,bool isChaser)
	{
        // Both cells are recomputed on each call, overwriting the shared static heroCell.
        myCell = GetCellIndex(myTransform.position);
        heroCell = GetCellIndex(heroAnt.position);
		// An ant with no open neighbour sees nothing. A straight-line sighting disables the side
		// colliders, and when a chaser check starts a chase it shows the alert particle once.
		// Chaser checks also accept the hero one diagonal cell away. That case leaves heroLastSeen
		// as none, which sends LocomotionUpdate to pathfind.
		if (TestIfTheresOpening(myCell)) {
			if (TestIfInReach(myCell, heroCell, chaseRangeX, chaseRangeY)) {
                SideColliderStateTo(false);
                if (behaviourState != BehaviourState.chaser&&isChaser)
				{
                    ActivateAlertParticle();
                }
				return true;
            } else {
                if (isChaser && TestIfInDiagonal (myCell, heroCell)) {
                    SideColliderStateTo(false);
                    return true;
                }
				return false;
			}
		}
		return false;
	}
	
    public bool TestIfInDiagonal(int cell, int target) {
        // Checks the four diagonal neighbours; the hero counts as reachable when either orthogonal
        // cell between the two is open. Example with horCell 10: cell 23 with target 34 is
        // up-right, so cell 24 or cell 33 must be open.
        if (target == cell + horCell + 1) {
            if (TestRight (GetColumn (cell), cell) || TestUp (cell)) {
                return true;
            }
            else {
                return false;
            }
        }
        else if (target == cell + horCell - 1) {
            if (TestLeft (GetColumn (cell), cell) || TestUp (cell)) {
                return true;
            }
            else {
                return false;
            }
        }
        else if (target == cell - horCell + 1) {
            if (TestRight (GetColumn (cell), cell) || TestDown (cell)) {
                return true;
            }
            else {
                return false;
            }
        }
        else if (target == cell - horCell - 1) {
            if (TestLeft (GetColumn (cell), cell) || TestDown (cell)) {
                return true;
            }
            else {
                return false;
            }
        }
		return false;
    }
	
	public bool TestIfInReach(int cell, int target, float chaseRangeX, float chaseRangeY)
	{
		// Only a shared column or row counts. The loop walks one cell at a time toward the target,
		// and each step needs an open next cell. The distance must be strictly below the range, so
		// 3 cells pass a range of 4 and 4 cells do not. On the last step the sighting is refused
		// if the current or previous heading points straight away from the hero.
		int col = GetColumn(cell);
		int row = GetRow(cell);
		int targetCol = GetColumn(target);
		int targetRow = GetRow(target);
		int reachDistance = 0;
		int i = 0;
		if (col == targetCol) {
			// When both are in the same cell the distance is 0, so the loop never runs and false
			// is returned with the old sighting kept.
			if (row <= targetRow) {
				reachDistance = targetRow - row;
				if (reachDistance < chaseRangeY) {
					for (i = 0; i < reachDistance; i++)
					{
						// Example: from row 2 to row 5 the distance is 3. With horCell 10, TestUp
						// is called from cell, cell + 10 and cell + 20, and the hero is recorded
						// as up at 3.
						if (TestUp(cell))
						{
							if (i == reachDistance - 1)
							{
								if (directionState != DirectionState.down &&oldDirection!=DirectionState.down)
								{
                                    SetHeroSeenAtDistance(DirectionState.up,reachDistance);
                                    return true;
								} else {
                                    return false;
                                }
							} else {
								cell += horCell;
							}
						} else {
							return false;
						}
					}
				}
			} else {
				reachDistance = row - targetRow;
				if (reachDistance < chaseRangeY) {
					for (i = 0; i < reachDistance; i++)
					{
						if (TestDown(cell))
						{
							if (i == reachDistance - 1)
							{
								if (directionState != DirectionState.up &&oldDirection!=DirectionState.up)
								{
                                    SetHeroSeenAtDistance(DirectionState.down,reachDistance);
                                    return true;
								} else {
                                    return false;
                                }
							} else {
								cell -= horCell;
							}
						} else {
							return false;
						}
					}
				}
			}
			return false;
		} else if (row==targetRow) {
			if (col <= targetCol) {
				reachDistance = targetCol - col;
				if (reachDistance < chaseRangeX) {
					for (i = 0; i < reachDistance; i++)
					{
						// The column advances together with the cell so that TestRight's edge
						// check stays correct.
						if (TestRight(col, cell))
						{
							if (i == reachDistance - 1)
							{
								if (directionState != DirectionState.left &&oldDirection!=DirectionState.left)
								{
                                    SetHeroSeenAtDistance(DirectionState.right,reachDistance);
                                    return true;
								} else {
                                    return false;
                                }
							} else {
								cell += 1;
								col += 1;
							}
						} else {
							return false;
						}
					}
				}
			} else {
				reachDistance = col - targetCol;
				if (reachDistance < chaseRangeX) {
					for (i = 0; i < reachDistance; i++)
					{
						if (TestLeft(col, cell))
						{
							if (i == reachDistance - 1)
							{
								if (directionState != DirectionState.right &&oldDirection!=DirectionState.right)
								{
                                    SetHeroSeenAtDistance(DirectionState.left,reachDistance);
                                    return true;
								} else {
                                    return false;
                                }
							} else {
								cell -= 1;
								col -= 1;
							}
						} else {
							return false;
						}
					}
				}
			}
			return false;
		}
        else {
            // Not aligned: the sighting is cleared, so heroLastSeen becomes none and heroDistance
            // becomes 0.
            SetHeroSeenAtDistance(DirectionState.none, 0);
            return false;
        }
	}
	
	bool TestIfTheresOpening(int cell)
	{
        int col = GetColumn(cell);
        if (col > 0 && IsOpen(cell - 1)) {
            return true;
        }
        else if (IsOpen(cell + horCell)) {
            return true;
        }
        else if (IsOpen(cell - horCell)) {
            return true;
        }
        else if (col < horCell - 1 && IsOpen (cell + 1)) {
            return true;
        }
        else {
            return false;
        }
	}
	
	bool TestLeft(int col, int cell) {
		// The column bound stops cell - 1 from wrapping to the end of the row below; TestRight
		// does the same at the right edge.
		if (col > 0) {
			return IsOpen(cell - 1);
		} else {
			return false;
		}
	}
	
	bool TestRight(int col, int cell) {
		if (col < horCell - 1) {
			return IsOpen(cell + 1);
		} else {
			return false;
		}
	}
	
	bool TestUp(int cell) {
		return IsOpen(cell + horCell);
	}
	
	bool TestDown(int cell) {
		return IsOpen(cell - horCell);
	}
	
	int TestFromLeft (int col, int cell , bool isBlock){
        // Picks the next cell when heading left and sets directionState to the way taken. Left
        // comes first unless blocked, then down and up in random order, then right. With nothing
        // open the same cell comes back, which ends NextDirection's loop. The block affects only
        // the first choice, so reversing remains a last resort.
        if (IsRandomBoolean())
        {
            if (TestLeft(col, cell) && !isBlock)
            {
                directionState = DirectionState.left;
                return cell - 1;
            }
            else if (TestDown(cell))
            {
                directionState = DirectionState.down;
                return cell - horCell;
            }
            else if (TestUp(cell))
            {
                directionState = DirectionState.up;
                return cell + horCell;
            }
            else if (TestRight(col, cell))
            {
                directionState = DirectionState.right;
                return cell + 1;
            }
            else
            {
                return cell;
            }

        }
        else
        {
            if (TestLeft(col, cell) && !isBlock)
            {
                directionState = DirectionState.left;
                return cell - 1;
            }
            else if (TestUp(cell))
            {
                directionState = DirectionState.up;
                return cell + horCell;
            }
            else if (TestDown(cell))
            {
                directionState = DirectionState.down;
                return cell - horCell;
            }
            else if (TestRight(col, cell))
            {
                directionState = DirectionState.right;
                return cell + 1;
            }
            else
            {
                return cell;
            }

        }
	}
	
	int TestFromRight (int col, int cell , bool isBlock){
        // Same scheme heading right: right unless blocked, then up and down in random order, then
        // left.
        if (IsRandomBoolean())
        {
            if (TestRight(col, cell) && !isBlock)
            {
                directionState = DirectionState.right;
                return cell + 1;
            }
            else if (TestUp(cell))
            {
                directionState = DirectionState.up;
                return cell + horCell;
            }
            else if (TestDown(cell))
            {
                directionState = DirectionState.down;
                return cell - horCell;
            }
            else if (TestLeft(col, cell))
            {
                directionState = DirectionState.left;
                return cell - 1;
            }
            else
            {
                return cell;
            }
        }
        else
        {
            if (TestRight(col, cell) && !isBlock)
            {
                directionState = DirectionState.right;
                return cell + 1;
            }
            else if (TestDown(cell))
            {
                directionState = DirectionState.down;
                return cell - horCell;
            }
            else if (TestUp(cell))
            {
                directionState = DirectionState.up;
                return cell + horCell;
            }
            else if (TestLeft(col, cell))
            {
                directionState = DirectionState.left;
                return cell - 1;
            }
            else
            {
                return cell;
            }
        }
	}
	int TestFromUp (int col, int cell , bool isBlock){
        // Heading up: up unless blocked, then right and left in random order, then down.
        if (IsRandomBoolean())
        {
            if (TestUp(cell) && !isBlock)
            {
                directionState = DirectionState.up;
                return cell + horCell;
            }
            else if (TestRight(col, cell))
            {
                directionState = DirectionState.right;
                return cell + 1;
            }
            else if (TestLeft(col, cell))
            {
                directionState = DirectionState.left;
                return cell - 1;
            }
            else if (TestDown(cell))
            {
                directionState = DirectionState.down;
                return cell - horCell;
            }
            else
            {
                return cell;
            }
        }
        else
        {
            if (TestUp(cell) && !isBlock)
            {
                directionState = DirectionState.up;
                return cell + horCell;
            }
            else if (TestLeft(col, cell))
            {
                directionState = DirectionState.left;
                return cell - 1;
            }
            else if (TestRight(col, cell))
            {
                directionState = DirectionState.right;
                return cell + 1;
            }
            else if (TestDown(cell))
            {
                directionState = DirectionState.down;
                return cell - horCell;
            }
            else
            {
                return cell;
            }
        }
	}
	
	int TestFromDown (int col, int cell , bool isBlock){
         // Heading down: down unless blocked, then left and right in random order, then up.
         if (IsRandomBoolean())
         {
             if (TestDown(cell) && !isBlock)
             {
                 directionState = DirectionState.down;
                 return cell - horCell;
             }
             else if (TestLeft(col, cell))
             {
                 directionState = DirectionState.left;
                 return cell - 1;
             }
             else if (TestRight(col, cell))
             {
                 directionState = DirectionState.right;
                 return cell + 1;
             }
             else if (TestUp(cell))
             {
                 directionState = DirectionState.up;
                 return cell + horCell;
             }
             else
             {
                 return cell;
             }
         }
         else
         {
             if (TestDown(cell) && !isBlock)
             {
                 directionState = DirectionState.down;
                 return cell - horCell;
             }
             else if (TestRight(col, cell))
             {
                 directionState = DirectionState.right;
                 return cell + 1;
             }
             else if (TestLeft(col, cell))
             {
                 directionState = DirectionState.left;
                 return cell - 1;
             }
             else if (TestUp(cell))
             {
                 directionState = DirectionState.up;
                 return cell + horCell;
             }
             else
             {
                 return cell;
             }
         }
    }
	
	public void MoveToPosition (Vector3 position) {
		// A negative y is the no-move marker from MyOwnPath. The completion flag drops only if the
		// agent accepts the request, so after a refusal the next tick tries again.
		if (position.y>=0f && m_navigationAgent.MoveToPosition(position,m_replanInterval*replanController))
		{
			m_bNavRequestCompleted = false;
		}
	}
	public void MoveToPosition2 (Vector3 position) {
		// Skips pathfinding and steers straight to the one point, which suits the straight-line
		// cell that MyOwnPath returns. The no-move marker switches the ant to idle instead.
		if (position.y>=0f) {
				move[0] = position;
				m_bNavRequestCompleted = false;
				m_navigationAgent.MyPathSteering(move);
        } else {
            behaviourState = BehaviourState.idle;
        }
	}
	
    public void MoveAfterNavigationCompleted(UpdateType type)
    {
        // Every mode runs only once the previous request has been marked complete. Wander walks by
        // NextDirection with direct steering, and chase paths to the hero's cell. Crazy paths to a
        // random open cell within three cells, and ghost walks by NextDirection but through the
        // pathfinder.
        if (IsNavigationCompleted())
        {
            switch (type)
            {
                case UpdateType.wanderUpdate:
                    MoveToPosition2(MyOwnPath());
                    break;
                case UpdateType.chaseUpdate:
                    MoveToPosition(GetNearestCell(heroAnt.position));
                    break;
                case UpdateType.crazyUpdate:
                    myCell = GetCellIndex(myTransform.position);
                    // Without any open neighbour, crazy mode issues nothing this tick.
                    if (TestIfTheresOpening(myCell))
                    {
                        MoveToPosition(GetCellPosition(RandomWithInRange(myCell)));
                    }
                    break;
                case UpdateType.ghostUpdate:
                    MoveToPosition(MyOwnPath());
                    break;
                default:
                    break;

            }
        }
    }
	
	public int RandomWithInRange(int cell)
	{
		// Spans are clamped to 3, and Random.Range's int upper bound is exclusive. Example with
		// horCell 10: column 1 gives a left span of 1 and a right span of 3, so columns 0 to 3. It
		// redraws until the cell is open and may return the ant's own cell.
		int myCol = GetColumn(cell);
		int myRow = GetRow(cell);
		int minWalkLeft = TestIfGreaterThan(3,myCol);
		int minWalkDown = TestIfGreaterThan(3,myRow);
		int minWalkRight = TestIfGreaterThan(3,horCell-myCol);
		int minWalkUp = TestIfGreaterThan(3,verCell-myRow);
		int walkInRangeCol = Random.Range (myCol-minWalkLeft, myCol + minWalkRight);
		int walkInRangeRow = Random.Range (myRow-minWalkDown, myRow + minWalkUp);
		int walkInRange = (walkInRangeRow * horCell) + walkInRangeCol;
		while (IsClose(walkInRange)) {
			walkInRangeCol = Random.Range (myCol - minWalkLeft, myCol + minWalkRight);
			walkInRangeRow = Random.Range (myRow - minWalkDown, myRow + minWalkUp);
			walkInRange = (walkInRangeRow * horCell) + walkInRangeCol;
		}
		return walkInRange;
	}
	
	/// <summary>
	/// This clamps a walk distance to limit. A zero span stays 0, so an ant in column or row 0
	/// never draws column or row -1; the span above it is at least 1, so the range is never empty.
	/// </summary>
	public int TestIfGreaterThan (int limit, int testValue) {
		if (testValue>limit) {
			return limit;
		} else if (testValue==0) {
			return 0;
		} else {
			return testValue;
		}
	}

    public void WanderUpdate()
    {
        MoveAfterNavigationCompleted(UpdateType.wanderUpdate);
	}
	
    public void ChaseUpdate()
    {
        MoveAfterNavigationCompleted(UpdateType.chaseUpdate);
	}
	
    public void ActivateRunParticle()
    {
        // The trail attaches to the mesh child at a fixed local offset, with its sub-particles
        // centred on it. ParticleDespawnDelay, ReParentParticle and DeactivateParticle handle it
        // later.
        prefab = null;
        runParticle = null;
        prefab = PoolManager.Pools["Particles"].prefabs["Run Trail"];
        if (prefab != null)
        {
            runParticle = PoolManager.Pools["Particles"].Spawn(prefab, child.position - new Vector3(0,1.5f,0), child.rotation);
            runParticle.parent = child;
            runParticle.localPosition = new Vector3(0,0.5f,-0.2f);
            foreach (Transform childRunParticle in runParticle)
            {
                childRunParticle.localPosition = Vector3.zero;
            }
        }
    }
    
    public void ActivateJetParticle()
    {
        // Same as the run trail but with Bullet Fire, 0.6 above the mesh and left at its spawn
        // offset.
        prefab = null;
        jetParticle = null;
        prefab = PoolManager.Pools["Particles"].prefabs["Bullet Fire"];
        if (prefab != null)
        {
            jetParticle = PoolManager.Pools["Particles"].Spawn(prefab, child.position + new Vector3(0,0.6f,0), child.rotation);
			jetParticle.parent = child;
            foreach (Transform childJetParticle in jetParticle)
            {
                childJetParticle.localPosition = Vector3.zero;
            }
        }
    }
	
	public void ActivateCutParticle()
	{
		prefab = null;
        prefabClone = null;
        prefab = PoolManager.Pools["Particles"].prefabs["Leaf Slash"];
        if (prefab != null)
        {
			// Leaf Slash appears half a unit up and 0.3 units ahead of the ant.
			prefabClone = PoolManager.Pools["Particles"].Spawn(prefab, myTransform.position + new Vector3(0,0.5f,0), myTransform.rotation);
			prefabClone.position += (myTransform.forward*0.3f);
        }
	}
	
	public void ActivatePoofParticle()
	{
        prefab = null;
        prefab = PoolManager.Pools["Particles"].prefabs["Show Hide"];
        if (prefab != null)
        {
            PoolManager.Pools["Particles"].Spawn(prefab, myTransform.position + new Vector3(0,0.5f,0), myTransform.rotation);
        }
	}
	
	public void ActivateEatParticle(Vector3 position) {
		prefab = null;
        // Plays at the given position and adds the eatBomb sound.
        prefab = PoolManager.Pools["Particles"].prefabs["Eat Shit"];
        if (prefab != null)
        {
            PoolManager.Pools["Particles"].Spawn(prefab, position + new Vector3(0,0.5f,0), myTransform.rotation);
        }
		SpawnAudio("activate eatBomb");
	}

    public void ActivateAuraParticle()
    {
        prefab = null;
        prefab = PoolManager.Pools["Particles"].prefabs["Pharaoh Aura"];
        if (prefab != null)
        {
            PoolManager.Pools["Particles"].Spawn(prefab, myTransform.position + new Vector3(0,0.5f,0), myTransform.rotation);
        }
    }

    public void ActivateAlertParticle()
    {
        prefab = null;
        prefab = PoolManager.Pools["Particles"].prefabs["Alert Ant"];
        if (prefab != null)
        {
            PoolManager.Pools["Particles"].Spawn(prefab, myTransform.position + new Vector3(0,1f,0), myTransform.rotation);
        }
    }

    public void ActivateBloodParticle(Vector3 position)
    {
        prefab = null;
        prefabClone = null;
        prefab = PoolManager.Pools["Particles"].prefabs["Blood Spurt"];
        // Lifting the hit point to the spawn height keeps LookAt level, and the extra 180 degrees
        // then points the spurt away from the hit.
        position.y = 0.5f;
        if (prefab != null)
        {
            prefabClone = PoolManager.Pools["Particles"].Spawn(prefab, myTransform.position + new Vector3(0,0.5f,0), Quaternion.identity);
            prefabClone.LookAt(position);
            Vector3 lookAngle = prefabClone.eulerAngles;
            lookAngle.y += 180f;
            prefabClone.eulerAngles = lookAngle;
        }
    }

    public void ActivateStopParticle(Vector3 position)
    {
        prefab = null;
        prefab = PoolManager.Pools["Particles"].prefabs["Stop It"];
        if (prefab != null)
        {
            PoolManager.Pools["Particles"].Spawn(prefab, position + new Vector3(0,0.5f,0), myTransform.rotation);
        }
    }

    public void ActivateBangParticle()
    {
        prefab = null;
        prefab = PoolManager.Pools["Particles"].prefabs["Bullet Bang"];
        if (prefab != null)
            PoolManager.Pools["Particles"].Spawn(prefab, myTransform.position + new Vector3(0,0.6f,0), myTransform.rotation);
    }
    public void ActivateYeyParticle()
    {
        prefab = null;
        prefab = PoolManager.Pools["Particles"].prefabs["Run Yey"];
        if (prefab != null)
        {
            PoolManager.Pools["Particles"].Spawn(prefab, myTransform.position + new Vector3(0,0.5f,0), myTransform.rotation);
        }
    }
	
	public void SpawnAudio(string clipName, float volume = 1, float minDistance = 2)
	{
		// Pitch varies between 0.8 and 1 on each call. SpawnAudio plays at the ant's current
		// position, while SpawnAudioOnMe plays on the ant's own object.
		AudioSource tempSource = SoundManager.PlaySFX(SoundManager.Load(clipName), volume, Random.Range(.8f, 1f), myTransform.position);
		tempSource.minDistance = minDistance;
	}
	public void SpawnAudioOnMe(string clipName, float volume = 1, float minDistance = 2)
	{
		AudioSource tempSource = SoundManager.PlaySFX(this.gameObject,SoundManager.Load(clipName), false,volume, Random.Range(.8f, 1f));
		tempSource.minDistance = minDistance;
	}
	
    public void ActivateBombParticle(int bombCount)
    {
        // The bomb count is capped at 7. Two pooled explosion objects follow the blast effect: the
        // horizontal one gets (bombCount + 1, 1) and the vertical one (1, bombCount + 1), so 3
        // bombs give 4 for each.
        if (bombCount > 7) {
            bombCount = 7;
        }
		SpawnAudio("explosion");

        prefab = null;
        prefabClone = null;
        prefab = PoolManager.Pools["Particles"].prefabs["Bomb Explode"];
        if (prefab != null)
        {
            PoolManager.Pools["Particles"].Spawn(prefab, myTransform.position + new Vector3(0, 0.5f, 0), prefab.rotation);
        }
        prefab = null;
        prefabClone = null;
        prefab = PoolManager.Pools["Objects"].prefabs["Explosion Collada Hor Ant"];
        if (prefab != null)
        {
            prefabClone = PoolManager.Pools["Objects"].Spawn(prefab, myTransform.position, prefab.rotation);
			prefabClone.GetComponent<Item_Explosion_Ant>().SetDistanceAndDuration(bombCount+1,1);
        }
        prefab = null;
        prefabClone = null;
        prefab = PoolManager.Pools["Objects"].prefabs["Explosion Collada Ver Ant"];
        if (prefab != null)
        {
            prefabClone = PoolManager.Pools["Objects"].Spawn(prefab, myTransform.position, prefab.rotation);
			prefabClone.GetComponent<Item_Explosion_Ant>().SetDistanceAndDuration(1,bombCount+1);
        }
    }

    public void ParticleDespawnDelay(Transform particle)
    {
        // Stops looping on the particle and its direct children, so each effect ends after its
        // current cycle instead of being cut off. It does not despawn anything.
        if (particle != null) {
            particle.particleSystem.loop = false;
            foreach (Transform subParticle in particle) {
                subParticle.particleSystem.loop = false;
            }
        }
    }

    public void DeactivateParticle(Transform particle)
    {
        // Only active objects go back to the Particles pool.
        if (particle != null && particle.gameObject.activeSelf)
        {
            PoolManager.Pools["Particles"].Despawn(particle);
        }
	}

    public void CrazyUpdate()
    {
        MoveAfterNavigationCompleted(UpdateType.crazyUpdate);
    }

    public void GhostUpdate()
    {
        MoveAfterNavigationCompleted(UpdateType.ghostUpdate);
    }

    public bool BulletUpdate() {
        // Once the bullet run's request is complete, it shakes by the distance from ant to hero
        // and reports true.
        if (IsNavigationCompleted())
        {
            mySingleton.RunDoShake(Vector3.Distance(myTransform.position, heroAnt.position));
            return true;
        }
        return false;
    }

    /// <summary>
    /// antTypeIndex ranges over 0 to 12 to match the cases of SpawnAntByType, because the int
    /// Random.Range upper bound is exclusive.
    /// </summary>
    public void SummonAnt()
    {
        // Shuffles the four neighbour directions (0 left, 1 up, 2 right, 3 down), then spawns at
        // most one ant in the first open one. The new ant faces away from the summoner with a yaw
        // of 270, 0, 90 or 180, matching DirectionOnLookAt. Nothing spawns while firstSummon is
        // set.
        int antTypeIndex = Random.Range(0,13);
        myCell = GetCellIndex(myTransform.position);
        List<int> directionOrder = new List<int>();
        directionOrder.Add(0);
        directionOrder.Add(1);
        directionOrder.Add(2);
        directionOrder.Add(3);
        int temp = 0;
        int random = 0;
        // Swapping slot i with a random slot from i to 3 gives each order equal odds.
        for (int i = 0; i < 4;i++) {
            temp = directionOrder[i];
            random = Random.Range(i,4);
            directionOrder[i] = directionOrder[random];
            directionOrder[random] = temp;
        }
        bool isFirstSet = false;
        for (int i = 0; i < 4; i++) {
            if (IsOpen(myCell - 1) && directionOrder[i]==0)
            {
				if (!isFirstSet && firstSummon == null)
				{
                	SpawnAntByType(antTypeIndex,new Vector3(0,270,0),GetCellPosition(myCell - 1));
					isFirstSet = true;
				}
            }
            else if (IsOpen(myCell + horCell) && directionOrder[i]==1)
            {
				if (!isFirstSet && firstSummon == null)
				{
                	SpawnAntByType(antTypeIndex,new Vector3(0,0,0),GetCellPosition(myCell + horCell));
					isFirstSet = true;
				}
            }
            else if (IsOpen(myCell + 1) && directionOrder[i]==2)
            {
				if (!isFirstSet && firstSummon == null)
				{
                	SpawnAntByType(antTypeIndex,new Vector3(0,90,0),GetCellPosition(myCell + 1));
					isFirstSet = true;
				}
            }
			else if (IsOpen(myCell - horCell) && directionOrder[i]==3)
			{
				if (!isFirstSet && firstSummon == null)
				{
                	SpawnAntByType(antTypeIndex,new Vector3(0,180,0),GetCellPosition(myCell - horCell));
					isFirstSet = true;
				}
			}
        }
    }

    public void SpawnAntByType(int antTypeIndex,Vector3 angle,Vector3 position)
    {
			// Indexes 0 to 12 each name a pooled prefab; any other value spawns nothing.
			switch (antTypeIndex)
			{
				case 0:
					ObjectSpawner("Props_Army",angle,position);
					break;
				case 1:
					ObjectSpawner("Props_BigHead",angle,position);
					break;
				case 2:
					ObjectSpawner("Props_Black",angle,position);
					break;
				case 3:
					ObjectSpawner("Props_Bullet",angle,position);
					break;
				case 4:
					ObjectSpawner("Props_Crazy",angle,position);
					break;
				case 5:
					ObjectSpawner("Props_Fire",angle,position);
					break;
				case 6:
					ObjectSpawner("Props_Ghost",angle,position);
					break;
				case 7:
					ObjectSpawner("Props_HoneyPot",angle,position);
					break;
				case 8:
					ObjectSpawner("Props_LeafCutter",angle,position);
					break;
				case 9:
					ObjectSpawner("Props_Lemon",angle,position);
					break;
				case 10:
					ObjectSpawner("Props_Odor",angle,position);
					break;
				case 11:
					ObjectSpawner("Props_Pharaoh",angle,position);
					break;
				case 12:
					ObjectSpawner("Props_SlaveMaster",angle,position);
					break;
				default:
					break;
			}
	}
	
	public void ObjectSpawner (string prefabName, Vector3 angle, Vector3 position)  {
		prefab = null;
		prefabClone = null;
		// The pooled object is placed at the cell and turned to the given angles. It is then sent
		// SetAILocomotion with this component, with no error if nothing handles it.
		prefab = PoolManager.Pools["Objects"].prefabs[prefabName];
        if (prefab != null)
        {
            prefabClone = PoolManager.Pools["Objects"].Spawn(prefab, position, prefab.rotation);
            prefabClone.eulerAngles = angle;
            prefabClone.SendMessage("SetAILocomotion", this, SendMessageOptions.DontRequireReceiver);
        }
	}
	
	public void NormalParameters () {
		// Sets all four steering multipliers back to 1; CrazyRunParameters sets them to 4, 2, 0.5
		// and 8.
		m_steeringAgent.runSpeedController = 1f;
		m_steeringAgent.rotationController = 1.0f;
		m_steeringAgent.lookAheadController = 1f;
		m_steeringAgent.accelerationController = 1f;
	}
	
	public void CrazyRunParameters () {
		m_steeringAgent.runSpeedController = 4f;
		m_steeringAgent.rotationController = 2.0f;
		m_steeringAgent.lookAheadController = 0.5f;
		m_steeringAgent.accelerationController = 8f;
	}
	
	public void PrepareAnimation () {
        // Animation calls are skipped while trapped, and only crazy ants add a sound to the
        // prepare step.
        if (!isOnTrap)
        {
            aiAnimation.PrepareAnimation();
            switch (antType)
            {
                case AntType.army:
                    break;
                case AntType.bigHead:
                    break;
                case AntType.black:
                    break;
                case AntType.bullet:
                    break;
                case AntType.crazy:
					SpawnAudioOnMe("before after Crazy");
                    break;
                case AntType.fire:
                    break;
                case AntType.ghost:
                    break;
                case AntType.honeyPot:
                    break;
                case AntType.leafCutter:
                    break;
                case AntType.lemon:
                    break;
                case AntType.odor:
                    break;
                case AntType.pharaoh:
                    break;
                case AntType.slaveMaster:
                    break;
                default:
                    break;

            }
        }
	}
	
    public void AbilityAnimation()
    {
        if (!isOnTrap)
        {
            aiAnimation.AbilityAnimation();
        }
	}
	
    public void CeaseAnimation()
    {
        if (!isOnTrap)
        {
            aiAnimation.CeaseAnimation();
        }
    }
	
	
    public float PrepareLength
    {
        // Reading gives the clip length, but assigning sets the state's playback speed, not its
        // length. AbilityLength and CeaseLength work the same way.
        get { return aiAnimation.prepare.length;}
        set {aiAnimation.prepare.speed = value;}
    }
    public float AbilityLength
    {
        get {return aiAnimation.ability.length;}
        set {aiAnimation.ability.speed = value;}
    }
    public float CeaseLength
    {
        get {return aiAnimation.cease.length;}
        set {aiAnimation.cease.speed = value;}
    }
	
	public void BulletRotateParameters () {
		// Near-zero multipliers rather than 0 hold the ant almost still while LookToTarget turns
		// it.
		m_steeringAgent.bulletSpeedController = 0.001f;
		m_steeringAgent.accelerationController = 0.001f;
	}

	public IEnumerator LookToTarget(float time) {
		SpawnAudio("prepare bullet");
		// The warning gets the reverse of heroLastSeen, so a hero seen to the left gives right.
		// With none, no warning is sent.
		switch (heroLastSeen) {
			case DirectionState.left:
				mySingleton.RunWarning(DirectionState.right);
				break;
			case DirectionState.right:
				mySingleton.RunWarning(DirectionState.left);
				break;
			case DirectionState.up:
				mySingleton.RunWarning(DirectionState.down);
				break;
			case DirectionState.down:
				mySingleton.RunWarning(DirectionState.up);
				break;
			}

        // The ant eases to its cell centre and turns toward the hero's cell for the given seconds,
        // stepping by Time.deltaTime once per fixed update.
        heroPosition = GetNearestCell(heroAnt.position);
        enemyPosition = GetNearestCell(myTransform.position);
        ActivateJetParticle();
        Quaternion lookRotation = Quaternion.LookRotation(heroPosition - enemyPosition);
        while (time >= 0)
        {
            myTransform.position = Vector3.Lerp(myTransform.position, enemyPosition, Time.deltaTime * turnRate);
			myTransform.rotation = Quaternion.Slerp(myTransform.rotation, lookRotation, Time.deltaTime * turnRate);
            time -= Time.deltaTime;
            yield return new WaitForFixedUpdate();
        }
    }

    Vector3[] BulletWayPoint() {
        // Builds the waypoint cell centres toward heroLastSeen. Left and right start with the
        // ant's own cell; up and down start one cell away. Traced with horCell and verCell at 10,
        // column 4 and row 3: left gives columns 4 to 1, right 4 to 8, up rows 4 to 8, down rows 2
        // to 1. With none the path is empty.
        int cell = GetCellIndex(myTransform.position);
        int column = GetColumn(cell);
        int row = GetRow(cell);
        switch (heroLastSeen)
        {
            case DirectionState.left:
                Vector3[] leftCells = new Vector3[column];
                for (int i = 0; i < leftCells.Length; i++)
                {
                    leftCells[i] = GetCellCenter(cell--);
                }
                return leftCells;
            case DirectionState.right:
                Vector3[] rightCells = new Vector3[horCell - column - 1];
                for (int i = 0; i < rightCells.Length; i++)
                {
                    rightCells[i] = GetCellCenter(cell++);
                }
                return rightCells;
            case DirectionState.up:
                Vector3[] upCells = new Vector3[verCell - row - 2];
                for (int i = 0; i < upCells.Length; i++)
                {
                    upCells[i] = GetCellCenter(cell = cell + horCell);
                }
                return upCells;
            case DirectionState.down:
                Vector3[] downCells = new Vector3[row - 1];
                for (int i = 0; i < downCells.Length; i++)
                {
                    downCells[i] = GetCellCenter(cell = cell - horCell);
                }
                return downCells;
            default:
                Vector3[] defaultCells = new Vector3[0];
                return defaultCells;
        }
    }
	
	public void ActivateBulletFire () {
        // Cleared before steering, so BulletUpdate waits until a Stop... call marks the run done.
        m_bNavRequestCompleted = false;
        ActivateBangParticle();
		m_navigationAgent.MyPathSteering(BulletWayPoint());
		SpawnAudio("activate bullet");
	}

	public void BulletFireParameters () {
		// The flight uses 30 times bullet speed and a one-unit slowing distance.
		// BulletNormalParameters restores 1, 1 and 0.001 and lets the jet trail run out.
		m_steeringAgent.bulletSpeedController = 30f;
		m_steeringAgent.accelerationController = 2;
        m_steeringAgent.m_slowingDistance = 1f;
    }
	
	public void BulletNormalParameters () {
		m_steeringAgent.bulletSpeedController = 1.0f;
		m_steeringAgent.accelerationController = 1.0f;
        m_steeringAgent.m_slowingDistance = 0.001f;
        ParticleDespawnDelay(jetParticle);
	}
	
    public void TurnInvicibleParameters()
    {
        SetMeshRenderer(false, true);
    }

    public void TurnVicibleParameters()
    {
        SetMeshRenderer(true, true);
    }

    public void IgnoreCollision() {
        // Acts only when both objects are active and both enabled checks pass. The hero's collider
        // is looked up by the child name HeroCollider each time.
        if (heroAnt.gameObject.activeSelf && this.gameObject.activeSelf && aiCollider.enabled && heroAnt.Find("HeroCollider").collider.enabled) {
            Physics.IgnoreCollision(aiCollider.collider, heroAnt.Find("HeroCollider").collider);
        }
    }

    public void UnIgnoreCollision() {
		if (heroAnt.gameObject.activeSelf && this.gameObject.activeSelf && aiCollider.enabled && heroAnt.Find("HeroCollider").collider.enabled) {
            Physics.IgnoreCollision(aiCollider.collider, heroAnt.Find("HeroCollider").collider, false);
        }
    }

    public void OnOdor() {
        aiAnimation.animationWalk = "walk3";
    }

    public void OffOdor() {
        aiAnimation.animationWalk = "walk1";
    }

    public void DecreaseMovement() {
        // Halves speed and switches to the walk2 clip. IncreaseMovement restores 1 and walk1, and
        // it runs on every spawn.
        m_steeringAgent.splatSpeedController = 0.5f;
        aiAnimation.animationWalk = "walk2";
    }

    public void IncreaseMovement() {
        m_steeringAgent.splatSpeedController = 1f;
        aiAnimation.animationWalk = "walk1";
    }

    public void DisableMovement() {
        // 0.001 rather than 0 nearly stops the ant; EnableMovement restores 1.
        m_steeringAgent.locomotionController = 0.001f;
    }

    public void EnableMovement() {
        m_steeringAgent.locomotionController = 1f;
    }

    Vector3 MyOwnPath() {
        // With no open neighbour, the pending request is cancelled and a point at y -10 is
        // returned, which both MoveToPosition methods treat as no move.
        myCell = GetCellIndex(myTransform.position);
        if (TestIfTheresOpening(myCell))
        {
            return GetCellCenter(NextDirection(myCell,isBackAndFort));
        }
        m_navigationAgent.CancelActiveRequest();
        return new Vector3(0f, -10f, 0f);
    }
	
	
	//*** [four edition of the same function, linear so it going back and forth]
	int NextDirection(int cell, bool isBackFort){
		// Starting previousCell one off from cell makes the loop condition true on entry. After that,
		// the loop ends when a Test call returns the same cell, meaning no open neighbour was
		// found.
		int previousCell = cell + 1;
		// Walks from cell along directionState for up to maxCell steps and returns the last cell
		// before the heading would change. A dead end returns the start cell. Example with maxCell
		// 10 heading right: four open cells, then a wall with up open. The fifth step turns up, so
		// cell goes back to start + 4, cellCost becomes 4 and the heading stays right.
		int count = 0;
		cellCost = maxCell;
		DirectionState previousDirection = directionState;
        // Saved before any reversal, so TestIfInReach can still refuse sightings behind the old
        // heading.
        oldDirection = directionState;
        if (isTurn)
        {
            ToOppositeDirectionBlock();
        }
        if (isBackAndFort)
        {
            SwitchDirection();
        }
        while (cell != previousCell && count < maxCell)
        {
            int column = GetColumn(cell);
            previousCell = cell;
            switch (directionState)
            {
                case DirectionState.left:
                    cell = TestFromLeft(column, cell, isDirectionBlock);
                    break;
                case DirectionState.right:
                    cell = TestFromRight(column, cell, isDirectionBlock);
                    break;
                case DirectionState.up:
                    cell = TestFromUp(column, cell, isDirectionBlock);
                    break;
                case DirectionState.down:
                    cell = TestFromDown(column, cell, isDirectionBlock);
                    break;
                // A heading of none moves nowhere, so the loop ends and the start cell is
                // returned; the next call then starts heading left.
                default:
                    directionState = DirectionState.left;
                    break;
            }
            // The first step decides the reference heading and drops the block. In turn mode it
            // instead reverses and blocks again, so the second step also prefers a perpendicular
            // direction. Assigning isBackFort changes only the local copy; the field isBackAndFort
            // is left as it is.
            if (count == 0)
            {
                previousDirection = directionState;
                if (!isTurn)
                {
                    isDirectionBlock = false;
                }
                else
                {
                    if (maxCell > 1)
                    {
                        ToOppositeDirectionBlock();
                    }
                }
                isBackFort = false;
                count++;
                continue;
            }
            else
            {
                // In normal mode the walk stops at the first change of heading and undoes that
                // step. In turn mode the step after the turn becomes the new reference and turn
                // mode ends, so later steps follow it straight.
                if (!isTurn)
                {
                    if (previousDirection != directionState)
                    {
                        directionState = previousDirection;
                        cell = previousCell;
                        cellCost = count;
                        break;
                    }
                }
                else
                {
                    previousDirection = directionState;
                    cellCost = count;
                    ToFalse();
                }
            }
            count++;
        }
        // Turn and block end with each walk, but back-and-forth mode stays on.
        ToFalse();
        return cell;
	}
	
	public void StopAndOppositeDirection () {
        // Reverses, clears all turn modes and ends the request as failed.
        OppositeDirection();
        ToThreeFalse();
        StopNavigationAsFailed();
	}
	
    public void StopNavigationAsSuccessed()
    {
        // On success the request is cancelled first and then reported; on failure it is reported
        // first and then cancelled. Both end with the completion flag true, which allows the next
        // move.
        m_navigationAgent.CancelActiveRequest();
        OnNavigationRequestSucceeded();
	}
	
    public void StopNavigationAsFailed()
    {
        OnNavigationRequestFailed();
        m_navigationAgent.CancelActiveRequest();
	}
	
    public void StopAndChangeBehaviour(BehaviourState state)
    {
        behaviourState = state;
        StopNavigationAsSuccessed();
    }
	
	void OnNavigationRequestSucceeded() {
        TellBehaviour();
        m_bNavRequestCompleted = true;
	}
	
	void OnNavigationRequestFailed() {
        // Non-persistent ants let AI_Behaviour pick a new behaviour before the result is reported.
        if (!isPersistent)
        {
            aiBehaviour.ChangeBehaviour();
        }
		TellBehaviour();
		m_bNavRequestCompleted = true; 
	}
	
	public void TellBehaviour() {
		// Passes cellCost from the last NextDirection walk.
		if (aiBehaviour != null) {
			aiBehaviour.NavigationCompleted(cellCost);
		}
	}
	
    public void LoseLife(Vector3 position)
    {
        // Hits during the immune window are ignored. Each hit costs one life; a trapped ant is
        // also freed and loses a second one, so 3 lives become 1. An ant that was not trapped
        // idles for one second. The material then follows the new life, and any trap HUD is
        // removed.
        if (!isTakingDamage)
        {
            ActivateBloodParticle(position);
			SpawnAudio("blood_splat", 1, 1);

            isTakingDamage = true;
            life--;
            if (isOnTrap)
            {
                FastRemoveTrap();
                life--;
            } else {
                aiBehaviour.idleTime = 1;
                StopAndChangeBehaviour(BehaviourState.idle);
            }
            if (child != null)
            {
                ChangeMaterialToNorm();
                HudDespawn();
            }
            // At 0 or below the ant dies. Otherwise it becomes immune for immuneDuration seconds,
            // and aiAbility.IsTurnInvicible is called.
            if (life <= 0)
            {
                DestroyObject();
            }
            else
            {
                StartCoroutine("Invulnerable", immuneDuration);
                aiAbility.IsTurnInvicible();
            }
        }
    }

    public IEnumerator Invulnerable(float duration)
    {
        yield return new WaitForSeconds(duration);
        isTakingDamage = false;
    }
	
	public void DestroyObject()
    {
        // Runs only once per life, because isDestroyed stays set until ResetParameters.
        if (!isDestroyed)
        {
            ParticleDespawnDelay(runParticle);
            ReParentParticle(runParticle);
            runParticle = null;
            isDestroyed = true;
            aiCollider.collider.enabled = false;
            // Stops the coroutines of the behaviour, the ability and this component, including
            // LocomotionUpdate and any trap, before the death coroutine starts, so it is not
            // stopped with them. The mesh is then made visible again so invisible ants are seen
            // dying.
            aiBehaviour.StopAllCoroutines();
            aiAbility.StopAllCoroutines();
            StopAllCoroutines();
            StopAndChangeBehaviour(BehaviourState.idle);
            if(aiAbility.antAbility == AntAbility.turnInvicible){
                SetMeshRenderer(true, true);
            }
            else{
                SetMeshRenderer(true, false);
            }
            StartCoroutine("DieDissolving");
        }
    }
	
    IEnumerator DieDissolving()
    {
        // The trails move under the ParticlesPool object before the ant is despawned.
        ReParentParticle(jetParticle);
        ReParentParticle(runParticle);
        mySingleton.RunTimeKill(myTransform);
        // The summoner's slot is freed so that SummonAnt can fill it again.
        if (parentSummon != null) {
            if (parentSummon.firstSummon == this) {
                parentSummon.firstSummon = null;
            }
            else if (parentSummon.secondSummon == this) {
                parentSummon.secondSummon = null;
            }
        }
        if (aiAnimation != null)
        {
            aiAnimation.StopAllCoroutines();
			aiAnimation.StopAnimation();
            aiAnimation.DeathAnimation();
			yield return new WaitForSeconds(2.5f);
            if (aiUponDeath != null) {
                aiUponDeath.SpawnSoul(myTransform.position);
                yield return new WaitForSeconds(0.3f);
                aiUponDeath.SplashSpawning(myTransform.position);
                yield return new WaitForSeconds(0.2f);
            }
        }
        if (aiUponDeath != null && m_pathGrid != null)
        {
            Vector3 tempPosition = m_pathGrid.GetNearestCellCenter(myTransform.position);
            // A used splatSpawn ability has its splat removed before the size-3 death splat and
            // the item drops are placed on the ant's cell.
            if (aiAbility.isOnAbilityOnce)
            {
                if (aiAbility.antAbility == AntAbility.splatSpawn)
                {
                    aiUponDeath.DespawnSplat();
                }
            }
            aiUponDeath.SplatSpawning(tempPosition,3);
            aiUponDeath.ItemSpawning(tempPosition);
        }
        // The enemy count goes down and the death is reported with the child mesh, which needs an
        // AI_Child_Mesh component. The ant then returns to the Ants pool if it is still active.
        mySingleton.EnemyCount --;
        mySingleton.RunAntDied(GetComponent<AI_Child_Mesh>().ChildMeshObject());
        DeactivateParticle(jetParticle);
        DeactivateParticle(runParticle);
        jetParticle = null;
        runParticle = null;
        if (this.gameObject.activeSelf) {
            PoolManager.Pools["Ants"].Despawn(myTransform);
        }
    }

    public void ExplodeParticle() {
        // Only eatBomb ants explode, with a size taken from the number of bombs they ate.
        if (aiAbility.antAbility == AntAbility.eatBomb) {
            ActivateBombParticle(aiAbility.bombsEaten);
        }
    }

    public void ReParentParticle(Transform particle) {
        if (particle != null) {
            // Moves the particle under the root's ParticlesPool child so it outlives the ant. If
            // that child is missing, Find returns null and the particle ends up at the scene root.
            particle.parent = myTransform.root.Find("ParticlesPool");
        }
    }
	
    //*** [Mesh Coloring, based on ant life and type]

    void ChangeToHittedMat() {
        // A missing hit material falls back to the dying one and then to the normal one; a missing
        // normal material leaves the current one in place.
        if (myHittedMat != null)
        {
            child.renderer.sharedMaterial = myHittedMat;
        }
        else
        {
            ChangeToDyingMat();
        }
    }

    void ChangeToNormalMat() {
        if (myNormalMat != null)
        {
            child.renderer.sharedMaterial = myNormalMat;
        }
    }

    void ChangeToDyingMat() {
        if (myDyingMat != null)
        {
            child.renderer.sharedMaterial = myDyingMat;
        }
        else
        {
            ChangeToNormalMat();
        }
    }

    void ChangeMaterialToNorm()
    {
        // Small ants always show normal. Medium ants show hit at 2 lives and dying at 1 or 0;
        // large ants show normal at 3, hit at 2 and dying at 1 or 0, and any other life gets
        // normal. Every other lifeType shows normal until life reaches 0.
        switch (lifeType)
        {
            case LifeType.small:
                ChangeToNormalMat();
                break;
            case LifeType.medium:
                switch (life)
                {
                    case 2:
                        ChangeToHittedMat();
                        break;
                    case 1:
                        ChangeToDyingMat();
                        break;
                    case 0:
                        ChangeToDyingMat();
                        break;
                    default:
                        ChangeToNormalMat();
                        break;
                }
                break;
            case LifeType.large:
                switch (life)
                {
                    case 3:
                        ChangeToNormalMat();
                        break;
                    case 2:
                        ChangeToHittedMat();
                        break;
                    case 1:
                        ChangeToDyingMat();
                        break;
                    case 0:
                        ChangeToDyingMat();
                        break;
                    default:
                        ChangeToNormalMat();
                        break;
                }
                break;
            default:
                switch (life)
                {
                    case 0:
                        ChangeToDyingMat();
                        break;
                    default:
                        ChangeToNormalMat();
                        break;
                }
                break;

        }
    }

    void OnDespawned()
    {
        // Undoes the subscriptions made in OnSpawned and clears the particle, HUD and summon
        // links, so a pooled ant carries nothing into its next spawn.
        MySingleton.OnPlantBomb -= new MySingleton.PlantBomb(OnPlantBomb);
        MySingleton.OnPlantTrap -= new MySingleton.PlantTrap(OnPlantTrap);
        MySingleton.OnPlantSpin -= new MySingleton.PlantSpin(OnPlantSpin);
        MySingleton.OnLevelStart -= new MySingleton.LevelStart(OnLevelStart);
        if (myTransform == null)
        {
            myTransform = this.transform;
        }
        ReParentParticle(jetParticle);
        ReParentParticle(runParticle);
        runParticle = null;
        jetParticle = null;
        webHUD = null;
        firstSummon = null;
        secondSummon = null;
        parentSummon = null;
        // This also stops a trap in progress, which is why the collider layer is reset to
        // EnemyCollider here.
        StopAllCoroutines();
        aiCollider.gameObject.layer = LayerMask.NameToLayer("EnemyCollider");
        myTransform.position += new Vector3(0,0.5f,0);
        
    }

}
