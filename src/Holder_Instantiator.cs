/*
 * Sets up and runs a level in a Unity scene: Start loads the current account's saved progress into
 * a MySingleton, zeroes the per-level counters, subscribes to its static level, timer, ant-death
 * and block-destruction events, waits one frame for the path grid, then starts the SpawnLevel
 * coroutine by name. Objects come from the pools: the instantiate methods place blocks, ants and
 * items, mark ant cells solid on the path grid, and the tracking one sorts each new ant's or soft
 * block's child mesh into a per-kind list. The death and destruction handlers take a mesh out of
 * its list and re-bake that kind. Levels 13 and 26 read per-wave ant and litter counts, summon the
 * hero, then summon ants and sweets at random open cells wave by wave before placing the exit.
 * Once the level start is raised, a coroutine clock counts TimeDuration down once per second.
 */
using UnityEngine; 							// Facilitates Unity editing
using System.Collections;
using System.Collections.Generic; 	// Facilitates Lists and Dictionary editing

using SimpleAI;
using SimpleAI.Navigation;

using MyDataStorage;

public partial class Holder_Instantiator : MonoBehaviour {
	
	//---------------------FIELDS------------------------
	
	// Set by the scene: the baker of the combined meshes and the hero's odor bar
	public MeshBaker_Bake_Procedure meshBakerProcedure;
	public UIFillProgressBar uiFPBar;
	
	/// <summary>
	/// A fresh MySingleton is made in Start; the events it raises are static, so handlers
	/// registered here fire whichever instance raises them.
	/// </summary>
	private MySingleton mySingleton;
	private MyLevelData myLevelData;
	private Camera gameCamera, uiCamera;
	
	/// <summary>
	/// Both grid references are filled only after Start's one-frame wait, so every utility that
	/// reads m_pathGrid needs Start to have got past its yield.
	/// </summary>
	private PathGridComponent pathGrid;
	private PathGrid m_pathGrid;
	
	/// <summary>
	/// Shared scratch references: both instantiate methods write them, and ExitInstantiation and
	/// SweetsInstantiation also write poolPrefab, so their values only hold until the next spawn.
	/// </summary>
	private Transform poolPrefab, prefabClone;
	private GameObject meshToBakeGO;
	private Props_Child_Collider pCCollider;
	
	/// <summary>
	/// Cells marked solid for ants, in marking order; the same cell can appear more than once if it
	/// is marked twice.
	/// </summary>
	private List<int> refList = new List<int>();
	/// <summary>
	/// countThings rises by one for each pooled block and each ant cell marked solid.
	/// </summary>
	private int countThings, maxThings;
	/// <summary>
	/// timerMax is the clock's starting value, read by LevelClock; maxLevelPerStage is set to 13 in
	/// Start.
	/// </summary>
	private int timerMax, maxLevelPerStage;
	
	// Child meshes of the spawned ants and blocks, by kind, for the mesh bakers
	private List<GameObject> freshAntArmy = new List<GameObject>();
	private List<GameObject> freshAntBigHead = new List<GameObject>();
	private List<GameObject> freshAntBlack = new List<GameObject>();
	private List<GameObject> freshAntBullet = new List<GameObject>();
	private List<GameObject> freshAntCrazy = new List<GameObject>();
	private List<GameObject> freshAntFire = new List<GameObject>();
	private List<GameObject> freshAntGhost = new List<GameObject>();
	private List<GameObject> freshAntHoneyPot = new List<GameObject>();
	private List<GameObject> freshAntLeafCutter = new List<GameObject>();
	private List<GameObject> freshAntLemon = new List<GameObject>();
	private List<GameObject> freshAntOdor = new List<GameObject>();
	private List<GameObject> freshAntPharaoh = new List<GameObject>();
	private List<GameObject> freshAntSlaveMaster = new List<GameObject>();
	private List<GameObject> freshHardBlock = new List<GameObject>();
	private List<GameObject> freshSoftBlockAlpha = new List<GameObject>();
	private List<GameObject> freshSoftBlockAlphaJpeg = new List<GameObject>();
	private List<GameObject> freshSoftBlockJpeg = new List<GameObject>();
	
	// Spawned ants and blocks that can hide a sweet or the exit
	private List<Transform> antList = new List<Transform>();
	private List<Transform> blockList = new List<Transform>();
	
	/// <summary>
	/// Pool item names that blocks and ants hand out when InstantiatePrefab is given the matching
	/// ItemType, e.g. ItemType.cakeBlock gives the block cakeBlock.
	/// </summary>
	public string candyBlock, cakeBlock, chocoBlock, cookieBlock;
	public string candyAnt, cakeAnt, chocoAnt, cookieAnt;
	
	/// <summary>
	/// Set to true just before SpawnLevel is started.
	/// </summary>
	public bool isSpawning;
	public bool isSofBlockAlphaToReBake, isSoftBlockAlphaJpegToReBake, isSofBlockJpegToReBake;
	
	//---------------------START UP------------------------
	
	IEnumerator Start()
	{
		mySingleton = new MySingleton();
		myLevelData = new MyLevelData();
		
		// The current account's progress and its six ability levels
		MyLoadSaveDelete myLoadSaveDelete = new MyLoadSaveDelete();
		string account = myLoadSaveDelete.LoadCurrentAccount();
		mySingleton.CurrentAccount = account;
		mySingleton.LevelCurrent = myLoadSaveDelete.LoadLevelCurrent(account);
		mySingleton.LevelAchieved = myLoadSaveDelete.LoadLevelAchieved(account);
		mySingleton.TotalSweets = myLoadSaveDelete.LoadTotalSweets(account);
		mySingleton.TotalScore = myLoadSaveDelete.LoadTotalScore(account);
		mySingleton.ScoreData = myLoadSaveDelete.LoadScoreData(account);
		mySingleton.StarData = myLoadSaveDelete.LoadStarData(account);
		// The list must hold at least six entries, read by position in the order below.
		List<int> abilityData = myLoadSaveDelete.LoadAbilityData(account);
		mySingleton.BootsSpeed = abilityData[0];
		mySingleton.FlyBombMax = abilityData[1];
		mySingleton.FlyBombRange = abilityData[2];
		mySingleton.TrapBugLegMax = abilityData[3];
		mySingleton.SpinneretMax = abilityData[4];
		mySingleton.SpinneretDuration = abilityData[5];
		// The HUD shows the saved totals from the start
		mySingleton.SweetsAndDataUpdate();
		mySingleton.RunTScoreUpdate();
		
		// The level code only adds to these, so each level starts them from nothing
		mySingleton.EnemyCount = 0;
		mySingleton.EnemyCap = 0;
		mySingleton.EnemyDied = 0;
		mySingleton.EnemyNumRef = 0;
		mySingleton.SweetsPickMax = 0;
		mySingleton.SweetsPickCount = 0;
		mySingleton.BlockSpaces.Clear();
		mySingleton.Occupants.Clear();
		mySingleton.FlyHeadPlanted = 0;
		mySingleton.BugLegPlanted = 0;
		mySingleton.SpinneretPlanted = 0;
		mySingleton.IsHeroDead = false;
		
		gameCamera = Camera.main;
		// The UI camera is found through NGUI by the "UI" layer; summon pointers are later
		// parented under it.
		uiCamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("UI"));
		maxLevelPerStage = 13;
		
		// Subscribing before the yield means a level start or death raised during the first frame
		// already reaches this holder.
		MySingleton.OnLevelStart += new MySingleton.LevelStart(StartLevelClock);
		MySingleton.OnTimeStop += new MySingleton.TimeStop(OnTimeStop);
		MySingleton.OnAntDied += new MySingleton.AntDied(OnAntDied);
		MySingleton.OnBlockDestroyed += new MySingleton.BlockDestroyed(OnBlockDestroyed);
		
		// The grid registered itself in its Awake; one frame's wait lets the other Starts run first.
		yield return null;
		
		// The grid must be set before SpawnLevel runs, because ChooseRandomDestination and the
		// solidity utilities read m_pathGrid.
		pathGrid = mySingleton.GetPathGridComponent();
		m_pathGrid = pathGrid.PathGrid;
		
		isSpawning = true;
		StartCoroutine("SpawnLevel");
	}
	
	// The events are static, so a destroyed holder must leave them
	void OnDestroy()
	{
		// Delegates compare by target and method, so a new delegate built from the same method
		// removes the one added in Start.
		MySingleton.OnLevelStart -= new MySingleton.LevelStart(StartLevelClock);
		MySingleton.OnTimeStop -= new MySingleton.TimeStop(OnTimeStop);
		MySingleton.OnAntDied -= new MySingleton.AntDied(OnAntDied);
		MySingleton.OnBlockDestroyed -= new MySingleton.BlockDestroyed(OnBlockDestroyed);
	}
	
	// The wave levels summon the hero, whose spawn skips the level start there, so it is raised here.
	void OnLevelStart()
	{
		mySingleton.RunLevelStart();
	}
	
	//---------------------LEVEL CLOCK------------------------
	
	void StartLevelClock()
	{
		// Stopping first keeps a single clock running; a second level start restarts the count
		// from timerMax rather than running two clocks.
		StopCoroutine("LevelClock");
		StartCoroutine("LevelClock");
	}
	
	void OnTimeStop()
	{
		// Stopping the clock leaves TimeDuration at whatever value it had reached.
		StopCoroutine("LevelClock");
	}
	
	// Counts the level's time down from timerMax to 0, one second at a time.
	IEnumerator LevelClock()
	{
		// Example: timerMax 120 gives 120 one-second ticks, each followed by an update, until
		// TimeDuration reaches 0; with timerMax 0 only this first update is sent.
		mySingleton.TimeDuration = timerMax;
		mySingleton.RunTimeUpdate(timerMax);
		
		while(mySingleton.TimeDuration > 0)
		{
			yield return new WaitForSeconds(1);
			
			mySingleton.TimeDuration--;
			mySingleton.RunTimeUpdate(timerMax);
		}
	}
	
	//---------------------RE-BAKE------------------------
	
	// The dead ant's mesh leaves its kind's list, and that kind is baked again.
	void OnAntDied(GameObject ant)
	{
		// List.Remove returns true only when the mesh was in that list, so at most one kind is
		// re-baked; a mesh in no list triggers no bake.
		if(freshAntArmy.Remove(ant)) meshBakerProcedure.BakeAntArmy(freshAntArmy);
		else if(freshAntBigHead.Remove(ant)) meshBakerProcedure.BakeAntBigHead(freshAntBigHead);
		else if(freshAntBlack.Remove(ant)) meshBakerProcedure.BakeAntBlack(freshAntBlack);
		else if(freshAntBullet.Remove(ant)) meshBakerProcedure.BakeAntBullet(freshAntBullet);
		else if(freshAntCrazy.Remove(ant)) meshBakerProcedure.BakeAntCrazy(freshAntCrazy);
		else if(freshAntFire.Remove(ant)) meshBakerProcedure.BakeAntFire(freshAntFire);
		else if(freshAntGhost.Remove(ant)) meshBakerProcedure.BakeAntGhost(freshAntGhost);
		else if(freshAntHoneyPot.Remove(ant)) meshBakerProcedure.BakeAntHoneyPot(freshAntHoneyPot);
		else if(freshAntLeafCutter.Remove(ant)) meshBakerProcedure.BakeAntLeafCutter(freshAntLeafCutter);
		else if(freshAntLemon.Remove(ant)) meshBakerProcedure.BakeAntLemon(freshAntLemon);
		else if(freshAntOdor.Remove(ant)) meshBakerProcedure.BakeAntOdor(freshAntOdor);
		else if(freshAntPharaoh.Remove(ant)) meshBakerProcedure.BakeAntPharaoh(freshAntPharaoh);
		else if(freshAntSlaveMaster.Remove(ant)) meshBakerProcedure.BakeAntSlaveMaster(freshAntSlaveMaster);
	}
	
	// The same for a destroyed soft block's mesh.
	void OnBlockDestroyed(GameObject block)
	{
		// Hard blocks are never put in these lists, so destroying one re-bakes nothing.
		if(freshSoftBlockAlpha.Remove(block)) meshBakerProcedure.BakeBlockSoftAlpha(freshSoftBlockAlpha);
		else if(freshSoftBlockAlphaJpeg.Remove(block)) meshBakerProcedure.BakeBlockSoftAlphaJpeg(freshSoftBlockAlphaJpeg);
		else if(freshSoftBlockJpeg.Remove(block)) meshBakerProcedure.BakeBlockSoftJpeg(freshSoftBlockJpeg);
	}
	
	//---------------------COROUTINES!------------------------
	
	
	//CO-ROUTINE: ANT SUMMON SEQUENCE
	IEnumerator PoofInstantiation(AntType antType)
	{
		Vector3 position;
		
		// A random unblocked cell centre; the summon effect, pointer and ant all appear here.
		position = ChooseRandomDestination();
		
		// The integer form of Random.Range excludes its maximum, so delay is 7 to 14 seconds; the
		// pointer counts down the same number.
		int delay = Random.Range(7, 15);
		
		Transform prefab;
		Transform clone;
		
		if(antType == AntType.hero){
			
			// The hero is spawned at once with no summon effect, given the odor bar, and the level
			// start is raised 3 seconds later.
			prefab = PoolManager.Pools["Ants"].prefabs["Hero"];
			
			clone = PoolManager.Pools["Ants"].Spawn(prefab, position, prefab.rotation);

			clone.SendMessage("UIFRBarFinder", uiFPBar, SendMessageOptions.DontRequireReceiver);

			yield return new WaitForSeconds(3);
			
			OnLevelStart();
			
		}
		
		else {
		
			// Each kind has its own summon effect; any other AntType falls back to the Black one.
			switch(antType){
				case AntType.army:
					prefab = PoolManager.Pools["Particles"].prefabs["Summon Army"];
					break;
				case AntType.bigHead:
					prefab = PoolManager.Pools["Particles"].prefabs["Summon BigHead"];
					break;
				case AntType.black:
					prefab = PoolManager.Pools["Particles"].prefabs["Summon Black"];
					break;
				case AntType.bullet:
					prefab = PoolManager.Pools["Particles"].prefabs["Summon Bullet"];
					break;
				case AntType.crazy:
					prefab = PoolManager.Pools["Particles"].prefabs["Summon Crazy"];
					break;
				case AntType.fire:
					prefab = PoolManager.Pools["Particles"].prefabs["Summon Fire"];
					break;
				case AntType.ghost:
					prefab = PoolManager.Pools["Particles"].prefabs["Summon Ghost"];
					break;
				case AntType.honeyPot:
					prefab = PoolManager.Pools["Particles"].prefabs["Summon Honey"];
					break;
				case AntType.leafCutter:
					prefab = PoolManager.Pools["Particles"].prefabs["Summon Leaf"];
					break;
				case AntType.lemon:
					prefab = PoolManager.Pools["Particles"].prefabs["Summon Lemon"];
					break;
				case AntType.odor:
					prefab = PoolManager.Pools["Particles"].prefabs["Summon Odor"];
					break;
				case AntType.pharaoh:
					prefab = PoolManager.Pools["Particles"].prefabs["Summon Pharaoh"];
					break;
				case AntType.slaveMaster:
					prefab = PoolManager.Pools["Particles"].prefabs["Summon Slave"];
					break;
				default:
					prefab = PoolManager.Pools["Particles"].prefabs["Summon Black"];
					break;
			}	
			
			
			// The effect is lifted 0.1 above the cell centre.
			clone = PoolManager.Pools["Particles"].Spawn(prefab, position + new Vector3(0,0.1f,0), prefab.rotation);
			
			
			//HUD POINTER FOR SPAWN LOCATION
			
			prefab = PoolManager.Pools["Objects"].prefabs["AntPointer"];
			// The pointer is spawned off at (-5,-5,-5); GUICountDown is given the summon effect's
			// "AntPointer" child to follow.
			Transform pointer = PoolManager.Pools["Objects"].Spawn(prefab, new Vector3(-5,-5,-5), prefab.rotation);
			
			
			UI_HudText_Link uihtl = pointer.GetComponent<UI_HudText_Link>();
			
			// pointer.parent is read here, before the next line moves the pointer under the UI
			// camera, so GUICountDown receives the pointer's earlier parent.
			uihtl.GUICountDown(clone.Find("AntPointer"), gameCamera, uiCamera, delay, pointer.parent);
			
			pointer.parent = uiCamera.transform;

			
			// Fetched now and used after the wait, to end the summon effect.
			CFX_AutoDestructShuriken autoDestruct = clone.GetComponent<CFX_AutoDestructShuriken>();
			
			
			yield return new WaitForSeconds(delay);
			
			// Turning looping off lets both particle systems finish their current cycle instead of
			// repeating; the ant then appears one second later.
			autoDestruct.parentParticle.loop = false;
			autoDestruct.childParticle.loop = false;
			
			yield return new WaitForSeconds(1);
			
			prefab = PoolManager.Pools["Particles"].prefabs["Ant Spawn"];
			
			// The spawn effect sits 0.5 above the cell centre while the ant itself is placed at
			// the centre.
			clone = PoolManager.Pools["Particles"].Spawn(prefab, position + new Vector3(0,0.5f,0), prefab.rotation);
			
			// Same kinds as the effect switch, with any other AntType again falling back to Black.
			switch(antType){
				case AntType.army:
					prefab = PoolManager.Pools["Ants"].prefabs["Army"];
					break;
				case AntType.bigHead:
					prefab = PoolManager.Pools["Ants"].prefabs["BigHead"];
					break;
				case AntType.black:
					prefab = PoolManager.Pools["Ants"].prefabs["Black"];
					break;
				case AntType.bullet:
					prefab = PoolManager.Pools["Ants"].prefabs["Bullet"];
					break;
				case AntType.crazy:
					prefab = PoolManager.Pools["Ants"].prefabs["Crazy"];
					break;
				case AntType.fire:
					prefab = PoolManager.Pools["Ants"].prefabs["Fire"];
					break;
				case AntType.ghost:
					prefab = PoolManager.Pools["Ants"].prefabs["Ghost"];
					break;
				case AntType.honeyPot:
					prefab = PoolManager.Pools["Ants"].prefabs["HoneyPot"];
					break;
				case AntType.leafCutter:
					prefab = PoolManager.Pools["Ants"].prefabs["LeafCutter"];
					break;
				case AntType.lemon:
					prefab = PoolManager.Pools["Ants"].prefabs["Lemon"];
					break;
				case AntType.odor:
					prefab = PoolManager.Pools["Ants"].prefabs["Odor"];
					break;
				case AntType.pharaoh:
					prefab = PoolManager.Pools["Ants"].prefabs["Pharaoh"];
					break;
				case AntType.slaveMaster:
					prefab = PoolManager.Pools["Ants"].prefabs["SlaveMaster"];
					break;
				default:
					prefab = PoolManager.Pools["Ants"].prefabs["Black"];
					break;
			}	
			
			
			clone = PoolManager.Pools["Ants"].Spawn(prefab, position, prefab.rotation);
			
			clone.SendMessage("OnRageSummon", SendMessageOptions.DontRequireReceiver);
			
			// The enemy count rises only now, delay plus one second after the summon began, so
			// wave checks made meanwhile do not yet see this ant.
			mySingleton.EnemyCount++;
		}

	}
	
	//CO-ROUTINE: EXIT SUMMON SEQUENCE
	IEnumerator ExitInstantiation()
	{
		// The exit appears 3 seconds after the call, 0.5 above a random open cell centre.
		yield return new WaitForSeconds(3);
		
		poolPrefab = PoolManager.Pools["Items"].prefabs["ExitHole"];

		PoolManager.Pools["Items"].Spawn(poolPrefab, ChooseRandomDestination() + new Vector3(0,0.5f,0), poolPrefab.rotation);
	}
	
	//CO-ROUTINE: SWEET SUMMON SEQUENCE
	IEnumerator SweetsInstantiation(string sweets)
	{
		// The float form of Random.Range includes both ends, so the wait is 1.0 to 3.0 seconds;
		// each spawned sweet raises the pickable total by one.
		yield return new WaitForSeconds(Random.Range(1.0f, 3.0f));
		
		poolPrefab = PoolManager.Pools["Items"].prefabs[sweets];
		PoolManager.Pools["Items"].Spawn(poolPrefab, ChooseRandomDestination(), poolPrefab.rotation);

		mySingleton.SweetsPickMax++;
	}
	//------------------------#################-----------------------------
	
	IEnumerator PlaceLayoutInfo() 
	{
		// Only levels 13 and 26 have a branch; for any other level the coroutine ends without
		// spawning.
		if(mySingleton.LevelCurrent == 13)
		{
			// "RoadRage0" plus 13 gives "RoadRage013". The cast succeeds only when the loaded
			// object is the same anonymous type, same property names, types and order, in the same
			// assembly.
			var fileCurrent = Cast(myLevelData.LoadLevelInfo("RoadRage0" + mySingleton.LevelCurrent), new { BlackAntList = new List<int>(), FireAntList = new List<int>(), CrazyAntList = new List<int>(), LitterList = new List<int>() });
			
			// Example: BlackAntList {2,3}, FireAntList {1,0}, CrazyAntList {0,2} give size 8,
			// added to both the reference count and the cap.
			int size = LoopCounter(fileCurrent.BlackAntList);
			size += LoopCounter(fileCurrent.FireAntList);
			size += LoopCounter(fileCurrent.CrazyAntList);
			
			mySingleton.EnemyNumRef += size;
			mySingleton.EnemyCap += size;

			StartCoroutine("PoofInstantiation", AntType.hero);
			yield return new WaitForSeconds(1);
			
			// BlackAntList's length sets the number of waves, so FireAntList and CrazyAntList need
			// at least as many entries.
			for(int i = 0; i < fileCurrent.BlackAntList.Count; i++)
			{
				for(int j = 0; j < fileCurrent.LitterList.Count; j++)
				{
					// Each litter kind with a count left may give one sweet per pass, and its
					// count drops by one whether or not a sweet appeared.
					if(fileCurrent.LitterList[j] > 0){
						
						switch(j)
						{
							case 0:
								// Random.Range(0, 2) gives 0 or 1 and is redrawn at each test of
								// the condition, so the loop starts at most one sweet: once k is 1
								// the test cannot pass.
								for(int k = 0; k < Random.Range(0, 2); k++)
								{
									StartCoroutine("SweetsInstantiation", ChooseCandyType());
								}
								break;
							case 1:
								for(int k = 0; k < Random.Range(0, 2); k++)
								{
									StartCoroutine("SweetsInstantiation", ChooseCookieType());
								}
								break;
							case 2:
								for(int k = 0; k < Random.Range(0, 2); k++)
								{
									StartCoroutine("SweetsInstantiation", ChooseChocoType());
								}
								break;
							case 3:
								for(int k = 0; k < Random.Range(0, 2); k++)
								{
									StartCoroutine("SweetsInstantiation", ChooseCakeType());
								}
								break;
							default:
								for(int k = 0; k < Random.Range(0, 2); k++)
								{
									StartCoroutine("SweetsInstantiation", ChooseCandyType());
								}
								break;
						}
						
						// Example: LitterList {2,0,1,0} becomes {1,0,0,0} after the first pass, so
						// candy and choco may drop now and candy once more on the next pass.
						fileCurrent.LitterList[j]--;
					}
				}
				
				// This check comes after the litter step, so a pass that waits and retries the
				// wave still uses up litter counts.
				if(mySingleton.EnemyCount <= 15)
				{
					for(int j = 0; j < fileCurrent.BlackAntList[i]; j++)
					{
						StartCoroutine("PoofInstantiation", AntType.black);
					}
					
					for(int k = 0; k < fileCurrent.FireAntList[i]; k++)
					{
						StartCoroutine("PoofInstantiation", AntType.fire);
					}
					
					for(int k = 0; k < fileCurrent.CrazyAntList[i]; k++)
					{
						StartCoroutine("PoofInstantiation", AntType.crazy);
					}
					
					// No waiting after the last wave; otherwise the next wave follows after 10 to
					// 30 seconds, ending early at the first 10-second mark where 2 or fewer
					// enemies remain.
					if(i != fileCurrent.BlackAntList.Count-1)
					{
						for(int l = 0; l < 3; l++)
						{
							yield return new WaitForSeconds(10);
							
							if(mySingleton.EnemyCount <= 2)
							{
								break;
							}
						}
					}
				}
				
				else 
				{
					// With more than 15 enemies the wave is held back 15 seconds and the same
					// index is tried again.
					yield return new WaitForSeconds(15);
					i--; //if catching up it resets this "i" so it can try again.
				}
			}
			
			// The exit appears 15 seconds after the last wave is started, plus ExitInstantiation's
			// own 3-second wait.
			yield return new WaitForSeconds(15) ;
			
			StartCoroutine("ExitInstantiation");
		}
		
		else if(mySingleton.LevelCurrent == 26)
		{
			// This is the same flow as level 13, with HoneyPotAntList setting the number of waves.
			var fileCurrent = Cast(myLevelData.LoadLevelInfo("RoadRage0" + mySingleton.LevelCurrent), new { HoneyPotAntList = new List<int>(), BigHeadAntList = new List<int>(), LeafCutterAntList = new List<int>(), LitterList = new List<int>() });
			
			// Example: HoneyPot {1,2}, BigHead {0,1}, LeafCutter {2,0} give size 6; BigHeadAntList
			// and LeafCutterAntList must be at least as long as HoneyPotAntList.
			int size = LoopCounter(fileCurrent.HoneyPotAntList);
			size += LoopCounter(fileCurrent.BigHeadAntList);
			size += LoopCounter(fileCurrent.LeafCutterAntList);
			
			mySingleton.EnemyNumRef += size;
			mySingleton.EnemyCap += size;
			
			StartCoroutine("PoofInstantiation", AntType.hero);
			yield return new WaitForSeconds(1);
			
			for(int i = 0; i < fileCurrent.HoneyPotAntList.Count; i++)
			{
				for(int j = 0; j < fileCurrent.LitterList.Count; j++)
				{
					if(fileCurrent.LitterList[j] > 0){
						
						switch(j)
						{
							case 0:
								for(int k = 0; k < Random.Range(0, 2); k++)
								{
									StartCoroutine("SweetsInstantiation", ChooseCandyType());
								}
								break;
							case 1:
								for(int k = 0; k < Random.Range(0, 2); k++)
								{
									StartCoroutine("SweetsInstantiation", ChooseCookieType());
								}
								break;
							case 2:
								for(int k = 0; k < Random.Range(0, 2); k++)
								{
									StartCoroutine("SweetsInstantiation", ChooseChocoType());
								}
								break;
							case 3:
								for(int k = 0; k < Random.Range(0, 2); k++)
								{
									StartCoroutine("SweetsInstantiation", ChooseCakeType());
								}
								break;
							default:
								for(int k = 0; k < Random.Range(0, 2); k++)
								{
									StartCoroutine("SweetsInstantiation", ChooseCandyType());
								}
								break;
						}
						
						fileCurrent.LitterList[j]--;
					}
				}
				
				// The threshold, the retry rule and the between-wave timing are the same as in
				// level 13.
				if(mySingleton.EnemyCount <= 15)
				{
					for(int j = 0; j < fileCurrent.HoneyPotAntList[i]; j++)
					{
						StartCoroutine("PoofInstantiation", AntType.honeyPot);
					}
					
					for(int k = 0; k < fileCurrent.BigHeadAntList[i]; k++)
					{
						StartCoroutine("PoofInstantiation", AntType.bigHead);
					}
					
					for(int k = 0; k < fileCurrent.LeafCutterAntList[i]; k++)
					{
						StartCoroutine("PoofInstantiation", AntType.leafCutter);
					}
					
					if(i != fileCurrent.HoneyPotAntList.Count-1)
					{
						for(int l = 0; l < 3; l++)
						{
							yield return new WaitForSeconds(10);
							
							if(mySingleton.EnemyCount <= 2)
							{
								break;
							}
						}
					}
				}
				
				else 
				{
					yield return new WaitForSeconds(15);
					i--; //if catching up it resets this "i" so it can try again.
				}
			}
			
			yield return new WaitForSeconds(15) ;
			
			StartCoroutine("ExitInstantiation");
		}
	}
	
	/// <summary>
	/// The second argument only lets the compiler infer T, here an anonymous type that cannot be
	/// named; its value is never read.
	/// </summary>
	static T Cast<T>(object obj, T type)
	{
		return (T)obj;
	}
	
	//CO-ROUTINES: THE WAVE LEVELS, STARTED BY NAME AT THE END OF SpawnLevel
	IEnumerator RoadRage013() { return PlaceLayoutInfo(); }
	IEnumerator RoadRage026() { return PlaceLayoutInfo(); }
	IEnumerator RoadRage039() { return BigHeadLevelIt(); }
	IEnumerator RoadRage052() { return OdorArmyLevelIt(); }
	IEnumerator RoadRage065() { return BulletTrainLevelIt(); }
	IEnumerator RoadRage078() { return LordInstafireLevelIt(); }
	
	//--------------------------------------UTILITIES-------
	
	//MY UTILITIES-----------------
	public void AddToRefAndCountAndSetSolidity(int cell){
		
		// Marks the cell's centre solid on the path grid, then records the cell and counts it.
		m_pathGrid.SetSolidity(GetCellCenter(cell), true);
		
		AddToRefAntCount(cell);
	}

	//MY UTILITIES-----------------
	public void AddToRefAndCountAndSetSolidity(Vector3 position){
		
		// The position is marked solid directly, and its cell index is looked up for the record.
		m_pathGrid.SetSolidity(position, true);

		AddToRefAntCount(m_pathGrid.GetCellIndex(position));
	}

	//MY UTILITIES-----------------
	public void AddToRefAntCount(int cell)
	{
		refList.Add(cell); 			//Records the occupied cell in the reference list
		countThings++; 			//A count of generated things
	}

	//MY UTILITIES-----------------			
	private void InstantiateAndTrackPrefab(string pool, string prefab, Vector3 position, ObjectType type)
	{
		// Clearing both first means a missing prefab leaves prefabClone null rather than holding
		// the previous spawn.
		poolPrefab = null;
		prefabClone = null;
		
		poolPrefab = PoolManager.Pools[pool].prefabs[prefab];
		
		if(poolPrefab != null)
		{
			prefabClone = PoolManager.Pools[pool].Spawn(poolPrefab, position, poolPrefab.rotation);
		}

		if(pool == "Blocks"){
			// The clone keeps x and z and is raised to half the prefab's height on y; e.g. a
			// prefab scale y of 2 gives y = 1.
			prefabClone.position = new Vector3(position.x, poolPrefab.localScale.y / 2, position.z);
			
			countThings++;
		}
			
		else if(pool == "Ants"){
			
			if(prefab != "Hero"){
			// The integer form excludes 360, giving 0 to 359; values from 316 to 359 fall in no
			// branch, and the clone keeps the prefab's rotation.
			int randAntRot = UnityEngine.Random.Range(0, 360); 
			
			if (randAntRot > -45 && randAntRot <= 45) {
				 // Changes origin to face East
				prefabClone.eulerAngles = new Vector3(0, 0, 0);
			} else if (randAntRot > 45 && randAntRot <= 135) {
				prefabClone.eulerAngles = new Vector3(0, 90, 0);	
			 		 // Changes origin to face South
			} else if (randAntRot > 135 && randAntRot <= 225) {
				prefabClone.eulerAngles = new Vector3(0, 180, 0);
			}	 // Changes origin to face West
			else if (randAntRot > 225 && randAntRot <= 315) { 
		    	prefabClone.eulerAngles = new Vector3(0, 270, 0);
		    } 	// Changes origin to face North
			}
				
			// Every spawn from the "Ants" pool, the hero included, marks its position solid and is
			// counted.
			AddToRefAndCountAndSetSolidity(position);
		}
		
		meshToBakeGO = null; 
		
		//TRACKS ANT OBJECTS---------------
		if(type == ObjectType.antType){
			
			if(prefab != "Hero"){//if prefab is hero this should not trigger, avoid the hero null ref
				// The child mesh is filed by prefab name; a name with no case is tracked only in
				// antList, and a null mesh is skipped.
				meshToBakeGO = prefabClone.GetComponent<AI_Child_Mesh>().ChildMeshObject();	//Pass ref to script AI_Child_Mesh. Then calls for public function within which passes back to the ref var: meshToBakeGO the child mesh from target object.
				
				if(meshToBakeGO != null){
					switch(prefab)
					{
						case "Army":
							freshAntArmy.Add(meshToBakeGO);
							break;
						case "BigHead":
							freshAntBigHead.Add(meshToBakeGO);
							break;
						case "Black":
							freshAntBlack.Add(meshToBakeGO);
							break;
						case "Bullet":
							freshAntBullet.Add(meshToBakeGO);
							break;
						case "Crazy":
							freshAntCrazy.Add(meshToBakeGO);
							break;
						case "Fire":
							freshAntFire.Add(meshToBakeGO);
							break;
						case "Ghost":
							freshAntGhost.Add(meshToBakeGO);
							break;
						case "HoneyPot":
							freshAntHoneyPot.Add(meshToBakeGO);
							break;
						case "LeafCutter":
							freshAntLeafCutter.Add(meshToBakeGO);
							break;
						case "Lemon":
							freshAntLemon.Add(meshToBakeGO);
							break;
						case "Odor":
							freshAntOdor.Add(meshToBakeGO);
							break;
						case "Pharaoh":
							freshAntPharaoh.Add(meshToBakeGO);
							break;
						case "SlaveMaster":
							freshAntSlaveMaster.Add(meshToBakeGO);
							break;
						default:
							break;
					}
				}
				
				antList.Add(prefabClone);
			}else{
				
				// The hero goes into no list and gets the odor bar instead.
				prefabClone.SendMessage("UIFRBarFinder", uiFPBar, SendMessageOptions.DontRequireReceiver);
			}

		}
		else if(type == ObjectType.blockType){
			// The mesh is read before the tag test, but only non-hardBlock clones are filed: soft
			// meshes by their mesh tag, and any other tag only in blockList.
			meshToBakeGO = prefabClone.GetComponent<Obstacle_Box>().ChildMeshObject();//For obstacles to read shader and check if can be bombed or not. AKA is soft or hard block.

			if(prefabClone.tag != "hardBlock")
			{
				if(meshToBakeGO != null){
					switch(meshToBakeGO.tag)
					{
						case "meshAlpha":
							freshSoftBlockAlpha.Add(meshToBakeGO);
							break;
						case "meshAlphaJpeg":
							freshSoftBlockAlphaJpeg.Add(meshToBakeGO);
							break;
						case "meshJpeg":
							freshSoftBlockJpeg.Add(meshToBakeGO);
							break;
						default:
							break;
					}
				}
				
				blockList.Add(prefabClone);
			}
		}
		
		// An "Items" spawn with no object type, other than the exit, counts as one more pickable
		// sweet.
		if(prefab != "ExitHole" && type == ObjectType.none && pool == "Items")
		{
			mySingleton.SweetsPickMax++;
		}
		
		// poolPrefab is cleared, but prefabClone still refers to this clone until the next spawn.
		poolPrefab = null;
	}
	
	private void InstantiatePrefab(string pool, string prefab, Vector3 position, ItemType item) {
		
		// Unlike InstantiateAndTrackPrefab, there is no null check on the prefab, and no mesh or
		// list tracking.
		poolPrefab = PoolManager.Pools[pool].prefabs[prefab];
		prefabClone = PoolManager.Pools[pool].Spawn(poolPrefab, position, poolPrefab.rotation);
		
		if(pool == "Blocks"){
			prefabClone.position = new Vector3(position.x, poolPrefab.localScale.y / 2, position.z);
			
			// The block is told which item it releases: a sweet name from the public fields,
			// "ExitHole" for the exit, or an empty string.
			switch(item)
			{
				case ItemType.candyBlock:
					prefabClone.GetComponent<Obstacle_Box>().SetItemOutput(candyBlock);
					break;
				case ItemType.cakeBlock:
					prefabClone.GetComponent<Obstacle_Box>().SetItemOutput(cakeBlock);
					break;
				case ItemType.chocoBlock:
					prefabClone.GetComponent<Obstacle_Box>().SetItemOutput(chocoBlock);
					break;
				case ItemType.cookieBlock:
					prefabClone.GetComponent<Obstacle_Box>().SetItemOutput(cookieBlock);
					break;
				case ItemType.exitHole:
					prefabClone.GetComponent<Obstacle_Box>().SetItemOutput("ExitHole");
					break;
				default:
					prefabClone.GetComponent<Obstacle_Box>().SetItemOutput(string.Empty);
					break;
			}
			
			countThings++;
		}
			
		else if(pool == "Ants"){
			
			// Here the hero is neither given an item nor marked solid; every other ant gets its
			// drop and marks its cell.
			if(prefab != "Hero"){
			
			switch(item)
			{
				case ItemType.candyAnt:
					prefabClone.GetComponent<AI_UponDeath>().SetItemOutput(candyAnt);
					break;
				case ItemType.cakeAnt:
					prefabClone.GetComponent<AI_UponDeath>().SetItemOutput(cakeAnt);
					break;
				case ItemType.chocoAnt:
					prefabClone.GetComponent<AI_UponDeath>().SetItemOutput(chocoAnt);
					break;
				case ItemType.cookieAnt:
					prefabClone.GetComponent<AI_UponDeath>().SetItemOutput(cookieAnt);
					break;
				default:
					prefabClone.GetComponent<AI_UponDeath>().SetItemOutput(string.Empty);
					break;
			}
			
			AddToRefAndCountAndSetSolidity(position);

			}
		}
		
		// Example: a candyBlock or cookieAnt item adds one sweet to the pickable total; an "Items"
		// spawn with ItemType.none adds one; exitHole never does.
		if(item != ItemType.none && item != ItemType.exitHole){
			mySingleton.SweetsPickMax += 1;
		}
		else if(pool == "Items" && item != ItemType.exitHole){
			mySingleton.SweetsPickMax += 1;
		}
	}
	
	//MY UTILITIES-----------------
	// The total of a wave list's counts
	private int LoopCounter(List<int> list) {
		int sum = 0;
		foreach (int count in list) {
			sum += count;
		}
		return sum;
	}
	
	//MY UTILITIES-----------------
	// The names of the sweets in the "Items" pool
	private string ChooseCandyType() {
		return "Candy 1";
	}
	
	private string ChooseCookieType() {
		return "Cookie 1";
	}
	
	private string ChooseChocoType() {
		return "Choco 1";
	}
	
	private string ChooseCakeType() {
		return "Cake 1";
	}
	
	//MY UTILITIES-----------------
	private Vector3 ChooseRandomDestination() {
		// Draws until it finds an unblocked cell, so at least one drawable cell must be open or
		// the loop does not end.
		int cell = GetRandomCell();
		while (IsClose(cell)) {
			cell = GetRandomCell();
		}
		return GetCellCenter(cell);
	}
	
	//MY UTILITIES-----------------
	private int GetRandomCell() {
		// The integer form excludes its maximum, so the index runs from 0 to NumberOfCells - 2.
		return UnityEngine.Random.Range(0, m_pathGrid.NumberOfCells - 1);
	}
	
	//MY UTILITIES-----------------
	private Vector3 GetCellCenter(int cell) {
		return m_pathGrid.GetCellCenter(cell);
	}
	
	//MY UTILITIES-----------------
	private bool IsCorneredCell(int cell) {
		// A blocked cell counts as cornered; an open one is cornered unless IsUncorneredCell finds
		// open sides on both axes.
		if (IsOpen(cell)) {
			return !IsUncorneredCell(cell);
		}
		return true;
	}
	
	//MY UTILITIES-----------------
	private bool IsUncorneredCell(int cell) {
		// CountCol is used as the row width, so neighbours are found by index arithmetic: one step
		// left or right, one row up or down.
		int col = m_pathGrid.GetColumn(cell);
		int horCell = mySingleton.CountCol;

		// Needs an open left or right neighbour and an open up or down neighbour; e.g. open left
		// and right with both up and down blocked gives false.
		if (IsLeftOpen(col, cell) || IsRightOpen(col, cell, horCell)) {
			if (IsUpOpen(cell, horCell) || IsDownOpen(cell, horCell)) {
				return true;
			}
		}
		return false;
	}
	
	//MY UTILITIES-----------------
	private bool IsLeftOpen(int col, int cell) {
		// The column guard stops a left-edge cell from reading the last cell of the row below;
		// e.g. with 10 columns, cell 20 is in column 0, and 19 is not its neighbour.
		return col > 0 && IsOpen(cell - 1);
	}
	
	//MY UTILITIES-----------------
	private bool IsRightOpen(int col, int cell, int horCell) {
		// Likewise a cell in the last column, col equal to CountCol - 1, has no right neighbour.
		return col < horCell - 1 && IsOpen(cell + 1);
	}
	
	//MY UTILITIES-----------------
	private bool IsUpOpen(int cell, int horCell) {
		// With 10 columns, cell 23's up neighbour is 33 and its down neighbour is 13.
		return IsOpen(cell + horCell);
	}
	
	//MY UTILITIES-----------------
	private bool IsDownOpen(int cell, int horCell) {
		return IsOpen(cell - horCell);
	}
	
	//MY UTILITIES-----------------
	private bool IsOpen(int cell) {
		return !m_pathGrid.IsBlocked(cell);
	}
	
	//MY UTILITIES-----------------
	private bool IsClose(int cell) {
		// True for a blocked cell, so ChooseRandomDestination redraws.
		return m_pathGrid.IsBlocked(cell); 
	}

	//DEATH DO US PART
	public void OnApplicationQuit(){
	// On quit, ES2 stores false under the key "isMenuBoolean".
	ES2.Save(false, "isMenuBoolean");
	}

}
