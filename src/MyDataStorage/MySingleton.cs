/*
 * Holds the game's shared state. Every field and event is static, so each `new MySingleton()` is
 * only a handle onto the same data. It has three parts. Static events are raised through Run*
 * methods that invoke only when a listener is attached. Counters and lists are exposed as plain
 * properties. Grid helpers turn world positions into cell indices through Holder_Grid and track
 * taken cells in occupants. The hero, grid and path references must be supplied once through the
 * three-argument constructor before the grid and path helpers can work.
 */
using UnityEngine;
using System.Collections.Generic;

namespace MyDataStorage{
public class MySingleton
{
	#region THE EVENTS
	public delegate void FloorUpdate();

	public delegate void DataUpdate();

	public delegate void AntsUpdate (string word);

	public delegate void SweetsUpdate (int count);

	public delegate void SweetsPick (Transform sweet, int points);

	public delegate void TScoreUpdate (int count);

	public delegate void LScoreUpdate (int count);

	public delegate void TimeUpdate (int maxTime, int duration);

	public delegate void TimeStop ();

	public delegate void TimeKill (Transform ant);

	public delegate void BlockDestroyed (GameObject block);

	public delegate void AntDied (GameObject ant);

	public delegate void PlantBomb ();

	public delegate void ExplodeBomb ();

	public delegate void PlantTrap ();

	public delegate void ExplodeTrap ();

	public delegate void PlantSpin ();

	public delegate void ExplodeSpin ();

	public delegate void Warning (DirectionState dState);

	public delegate void HeroDied ();

	public delegate void LevelStart ();

	public delegate void LevelFinish ();

	public delegate void LevelReset (int deathNum);

	public delegate void ReadyTxtFx ();

	public delegate void GoTxtFx ();

	public delegate void ScoreSystem ();
	
	public delegate void DoShake (float distance);

	public delegate void DoZoom (bool zoomOut);

	public static event FloorUpdate OnFloorUpdate;

	public static event DataUpdate OnDataUpdate;

	public static event AntsUpdate OnAntsUpdate;

	public static event SweetsUpdate OnSweetsUpdate;

	public static event SweetsPick OnSweetsPick;

	public static event TScoreUpdate OnTScoreUpdate;

	public static event LScoreUpdate OnLScoreUpdate;

	public static event TimeUpdate OnTimeUpdate;

	public static event TimeStop OnTimeStop;

	public static event TimeKill OnTimeKill;

	public static event BlockDestroyed OnBlockDestroyed;

	public static event AntDied OnAntDied;

	public static event PlantBomb OnPlantBomb;

	public static event ExplodeBomb OnExplodeBomb;

	public static event PlantTrap OnPlantTrap;

	public static event ExplodeTrap OnExplodeTrap;

	public static event PlantSpin OnPlantSpin;

	public static event ExplodeSpin OnExplodeSpin;

	public static event Warning OnWarning;

	public static event HeroDied OnHeroDied;
	
	public static event LevelStart OnLevelStart;

	public static event LevelFinish OnLevelFinished;

	public static event LevelReset OnLevelReset;

	public static event ReadyTxtFx OnReadyTxtFx;

	public static event GoTxtFx OnGoTxtFx;

	public static event ScoreSystem OnScoreSystem;

	public static event DoShake OnDoShake;

	public static event DoZoom OnDoZoom;

	/// <summary>
	/// Each reference is stored only while its static field is still null, so the first non-null
	/// value passed in stays until something assigns HeroAnt or a field directly.
	/// </summary>
	public MySingleton (GameObject hero, Holder_Grid holder, PathManagerComponent path)
	{	if (holderGrid == null) {
			holderGrid = holder;
		}

		if (heroAnt == null) {
			heroAnt = hero;
		}

		if (pathManagerComponent == null) {
			pathManagerComponent = path;
		}
	}

	/// <summary>
	/// This passes the current static values back to the other constructor, so it changes nothing;
	/// it only makes a handle onto the shared state.
	/// </summary>
	public MySingleton () : this (heroAnt, holderGrid, pathManagerComponent)
	{
	}

	/// <summary>
	/// Every Run* method follows this pattern: a null event means no subscribers, and then the call
	/// does nothing.
	/// </summary>
	public void RunLevelStart ()
	{	if (OnLevelStart != null) {
			OnLevelStart ();
		}
	}

	public void RunLevelReset (int deathNum = 0)
	{	if (OnLevelReset != null) {
			OnLevelReset (deathNum);
		}
	}

	public void RunReadyTxtFx ()
	{	if (OnReadyTxtFx != null) {
			OnReadyTxtFx ();
		}
	}

	public void RunGoTxtFx ()
	{	if (OnGoTxtFx != null) {
			OnGoTxtFx ();
		}
	}

	public void RunDoShake (float distance)
	{	if (OnDoShake != null) {
			OnDoShake (distance);
		}
	}

	public void RunDoZoom (bool zoomOut)
	{	if (OnDoZoom != null) {
			OnDoZoom (zoomOut);
		}
	}

	public void RunScoreSystem ()
	{	if (OnScoreSystem != null) {
			OnScoreSystem ();
		}
	}

	public void RunPlantBomb ()
	{	if (OnPlantBomb != null) {
			OnPlantBomb ();
		}
	}

	public void RunExplodeBomb ()
	{	if (OnExplodeBomb != null) {
			OnExplodeBomb ();
		}
	}

	public void RunPlantTrap ()
	{	if (OnPlantTrap != null) {
			OnPlantTrap ();
		}
	}

	public void RunExplodeTrap ()
	{	if (OnExplodeTrap != null) {
			OnExplodeTrap ();
		}
	}

	public void RunPlantSpin ()
	{	if (OnPlantSpin != null) {
			OnPlantSpin ();
		}
	}

	public void RunExplodeSpin ()
	{	if (OnExplodeSpin != null) {
			OnExplodeSpin ();
		}
	}

	public void RunWarning (DirectionState dirState)
	{	if (OnWarning != null) {
			OnWarning (dirState);
		}
	}

	public void RunHeroDied ()
	{	if (OnHeroDied != null) {
			OnHeroDied ();
		}
	}

	public void RunFloorUpdate ()
	{	if (OnFloorUpdate != null) {
			OnFloorUpdate ();
		}
	}

	public void RunDataUpdate ()
	{	if (OnDataUpdate != null) {
			OnDataUpdate ();
		}
	}

	public void RunSweetsPick (Transform sweet, int points)
	{	if (OnSweetsPick != null) {
			OnSweetsPick (sweet, points);
		}
	}

	public void RunSweetsUpdate ()
	{	if (OnSweetsUpdate != null) {
			OnSweetsUpdate (TotalSweets);
		}
	}

	/// <summary>
	/// The listener receives a text made from two counters; for example, EnemyDied 3 and
	/// EnemyNumRef 10 give "3 / 10".
	/// </summary>
	public void RunAntsUpdate ()
	{	if (OnAntsUpdate != null) {
			OnAntsUpdate (EnemyDied + " / " + EnemyNumRef);
		}
	}

	public void RunTScoreUpdate ()
	{	if (OnTScoreUpdate != null) {
			OnTScoreUpdate (TotalScore);
		}
	}

	public void RunLScoreUpdate ()
	{	if (OnLScoreUpdate != null) {
			OnLScoreUpdate (LocalScore);
		}
	}

	public void RunTimeUpdate (int maxTime)
	{	if (OnTimeUpdate != null) {
			// maxTime comes from the caller, while the duration comes from the stored
			// timeDuration.
			OnTimeUpdate (maxTime, timeDuration);
		}
	}

	public void RunTimeStop ()
	{	if (OnTimeStop != null) {
			OnTimeStop ();
		}
	}

	/// <summary>
	/// Data listeners run before sweets listeners, and the sweets listeners receive TotalSweets.
	/// </summary>
	public void SweetsAndDataUpdate ()
	{	RunDataUpdate ();
		RunSweetsUpdate ();
	}

	public void RunTimeKill (Transform ant)
	{	if (OnTimeKill != null) {
			OnTimeKill (ant);
		}
	}

	public void RunBlockDestroyed (GameObject block)
	{	if (OnBlockDestroyed != null) {
			OnBlockDestroyed (block);
		}
	}

	/// <summary>
	/// The increment sits inside the subscriber check, so with no listener EnemyDied stays
	/// unchanged. Through the EnemyDied setter, the increment also raises OnAntsUpdate before
	/// OnAntDied.
	/// </summary>
	public void RunAntDied (GameObject ant)
	{	if (OnAntDied != null) {
			EnemyDied++;
			OnAntDied (ant);
		}
	}

	public void SetLevelFinish ()
	{	if (OnLevelFinished != null) {
			OnLevelFinished ();
		}
	}
	#endregion

	#region THE VARIABLES
	//	INITIAL //////////////////////////////
	private static GameObject heroAnt;

	private static Holder_Grid holderGrid;

	private static PathManagerComponent pathManagerComponent;

	private static PathGridComponent pathGridComponent;

	private static int totalSweets = 0;

	private static int totalScore = 0;

	private static int localScore = 0;

	private static int levelCurrent = 1;

	private static int levelAchieved = 1;

	/// <summary>
	/// The list setters replace the shared list for every handle, and the getters return the live
	/// list, so a caller who edits it changes shared state.
	/// </summary>
	private static List<int> scoreData = new List<int> ();

	private static List<int> starData = new List<int> ();

	private static string currentAccount = string.Empty;

	//	STATS ////////////////////////////////
	private static int bootsSpeed;

	private static int flyBombMax;

	private static int flyBombRange;

	private static int trapBugLegMax;

	private static int spinneretMax;

	private static int spinneretDuration;

	//	POWERUPS /////////////////////////////
	private static int timeDuration = 0;

	private static int sugarPickCount = 0;

	private static int sugarPickMax = 0;

	private static int flyHeadPlanted = 0;

	private static int bugLegPlanted = 0;

	private static int spinneretPlanted = 0;

	//	GRID /////////////////////////////////
	private static List<int> occupants = new List<int> ();

	/// <summary>
	/// Only the property below reads or writes this list.
	/// </summary>
	private static List<int> blockSpaces = new List<int> ();

	/// <summary>
	/// Item_Attainable_Collider reads this flag to decide whether to play its spawn sound.
	/// </summary>
	private static bool isPoofAllowed = false;

	private static int countRow = 0;

	private static int countCol = 0;

	//	ENEMIES //////////////////////////////
	private static int enemyCount = 0;

	private static int enemyNumRef = 0;

	private static int enemyDied = 0;

	private static int enemyCap = 0;

	private static float cellSize = 0f;

	//	HEROgame object //////////////////////
	private static bool isHeroDead = false;
	#endregion

	#region GETTERS AND SETTERS

	public int TotalSweets {
		get {
			return totalSweets;
		}
		set {
			totalSweets = value;
		}
	}

	public int TotalScore {
		get {
			return totalScore;
		}
		set {
			totalScore = value;
		}
	}

	public int LocalScore {
		get {
			return localScore;
		}
		set {
			localScore = value;
		}
	}

	public int LevelCurrent {
		get {
			return levelCurrent;
		}
		set {
			levelCurrent = value;
		}
	}

	public int LevelAchieved {
		get {
			return levelAchieved;
		}
		set {
			levelAchieved = value;
		}
	}

	public List<int> ScoreData {
		get {
			return scoreData;
		}
		set {
			scoreData = value;
		}
	}

	public List<int> StarData {
		get {
			return starData;
		}
		set {
			starData = value;
		}
	}

	public string CurrentAccount {
		get {
			return currentAccount;
		}
		set {
			currentAccount = value;
		}
	}

	public int BootsSpeed {
		get {
			return bootsSpeed;
		}
		set {
			bootsSpeed = value;
		}
	}

	public int FlyBombMax {
		get {
			return flyBombMax;
		}
		set {
			flyBombMax = value;
		}
	}

	public int FlyBombRange {
		get {
			return flyBombRange;
		}
		set {
			flyBombRange = value;
		}
	}

	public int TrapBugLegMax {
		get {
			return trapBugLegMax;
		}
		set {
			trapBugLegMax = value;
		}
	}

	public int SpinneretMax {
		get {
			return spinneretMax;
		}
		set {
			spinneretMax = value;
		}
	}

	public int SpinneretDuration {
		get {
			return spinneretDuration;
		}
		set {
			spinneretDuration = value;
		}
	}

	public int TimeDuration {
		get {
			return timeDuration;
		}
		set {
			timeDuration = value;
		}
	}

	public int SweetsPickCount {
		get {
			return sugarPickCount;
		}
		set {
			sugarPickCount = value;
		}
	}

	public int SweetsPickMax {
		get {
			return sugarPickMax;
		}
		set {
			sugarPickMax = value;
		}
	}

	public int FlyHeadPlanted {
		get {
			return flyHeadPlanted;
		}
		set {
			flyHeadPlanted = value;
		}
	}

	public int BugLegPlanted {
		get {
			return bugLegPlanted;
		}
		set {
			bugLegPlanted = value;
		}
	}

	public int SpinneretPlanted {
		get {
			return spinneretPlanted;
		}
		set {
			spinneretPlanted = value;
		}
	}

	public List<int> Occupants {
		get {
			return occupants;
		}
		set {
			occupants = value;
		}
	}

	public List<int> BlockSpaces {
		get {
			return blockSpaces;
		}
		set {
			blockSpaces = value;
		}
	}

	public bool IsPoofAllowed {
		get {
			return isPoofAllowed;
		}
		set {
			isPoofAllowed = value;
		}
	}
	#endregion

	/// <summary>
	/// This collects cell indices through AddToList for PrintMyList to dump; nothing else here
	/// reads it.
	/// </summary>
	private static List<int> myList = new List<int> ();

	/// <summary>
	/// The cell index is recorded, and the position snapped to that cell's position is returned.
	/// holderGrid must be set, because the call goes straight to it.
	/// </summary>
	public Vector3 AddToList (Vector3 position)
	{	myList.Add (GetCellIndex (position));
		return GetCellPosition (position);
	}

	/// <summary>
	/// This sorts the recorded cells and turns them into one flag per cell, starting at the lowest
	/// recorded cell. It logs them as text shaped like a C# list initialiser.
	/// </summary>
	public void PrintMyList ()
	{	myList.Sort ();

		List<int> slices = new List<int> ();
		int length = 0;
		for (int i = 0; i < myList.Count; i++) {
			length = 1;
			// For each recorded cell, this writes a 1 followed by one 0 for each unrecorded cell
			// before the next recorded one. A duplicate adds nothing, so [2, 4, 5] gives [1, 0, 1,
			// 1] and [3, 3, 4] gives [1, 1].
			if (i < myList.Count - 1) {
				if (myList [i] < myList [i + 1]) {
					for (int j = myList[i]; j < myList[i+1]; j++) {
						slices.Add (length);
						length = 0;
					}
				}
			} else {
				// The last recorded cell always adds a closing 1.
				slices.Add (length);
			}
		}
		
		string content = string.Empty; 
		string final = string.Empty;  
		// Walking backwards and prepending builds each row in order, but rows are appended from
		// the last row to the first. With countCol 2 and countRow 2, [1, 0, 1, 1] becomes "1, 1,
		// 1, 0".
		for (int i = slices.Count - 1; i >= 0; i--)
		{	content = slices [i] + content;
			
			// The cell at index countCol * (countRow - 1) starts the last row, which is emitted
			// first, so no separator is put before it.
			if (i != countCol * (countRow - 1))
			{	content = ", " + content;
			}

			// i % countCol throws DivideByZeroException when countCol is 0 and there is at least
			// one flag.
			if (i % countCol == 0)
			{	final += content;
				content = string.Empty;
			}
		}

		final = "return\tnew List<int>()\t\t\t\t\t\t\t\t" + 
			"\t\t\t\t\t\t\t" + 
			"{" + final + "\t};";

		Debug.Log (final);
	}

	#region HERO
	public bool IsHeroDead {
		get {
			return isHeroDead;
		}
		set {
			isHeroDead = value;
		}
	}
	#endregion

	#region PATHFINDERS
	public void SetPathGridComponent (PathGridComponent pathGrid)
	{	pathGridComponent = pathGrid;
	}

	public PathGridComponent GetPathGridComponent ()
	{	return pathGridComponent;
	}

	/// <summary>
	/// This is true only when the hero, grid and path manager references are all set; &amp;&amp;
	/// stops at the first missing one.
	/// </summary>
	public bool IsThreeThere ()
	{	if (IsHeroThere () && IsGridThere () && IsPathThere ()) {
			return true;
		} else {
			return false;
		}
	}
	#region PATH HERO
	public bool IsHeroThere()
	{	if (heroAnt == null) {
			return false;
		} else {
			return true;
		}
	}

	public bool IsGridThere ()
	{	if (holderGrid == null) {
			return false;
		} else {
			return true;
		}
	}

	public bool IsHeroNotThere ()
	{	return !IsHeroThere ();
	}

	public bool IsGridNotThere ()
	{	return !IsGridThere ();
	}
	#endregion


	#region PATH MANAGER
	public bool IsPathThere ()
	{	if (pathManagerComponent == null) {
			return false;
		} else {
			return true;
		}
	}

	public bool IsPathNotThere ()
	{	return !IsPathThere ();
	}

	public PathManagerComponent GetPathManagerComponent ()
	{	return pathManagerComponent;
	}

	public bool IsRandomBoolean ()
	{	return (Random.value > 0.5f);
	}
	#endregion
	#endregion

	#region GETTERS AND SETTERS
	public GameObject HeroAnt {
		get {
			return heroAnt;
		}
		set {
			heroAnt = value;
		}
	}

	public int EnemyCount {
		get {
			return enemyCount;
		}
		set {
			enemyCount = value;
		}
	}

	/// <summary>
	/// Both enemy setters raise OnAntsUpdate, so assigning either one refreshes the "died / total"
	/// text.
	/// </summary>
	public int EnemyNumRef {
		get {
			return enemyNumRef;
		}
		set {
			enemyNumRef = value;
			RunAntsUpdate ();
		}
	}

	public int EnemyDied {
		get {
			return enemyDied;
		}
		set {
			enemyDied = value;
			RunAntsUpdate ();
		}
	}

	public int EnemyCap {
		get {
			return enemyCap;
		}
		set {
			enemyCap = value;
		}
	}

	public float CellSize {
		get {
			return cellSize;
		}
		set {
			cellSize = value;
		}
	}

	public int CountRow {
		get {
			return countRow;
		}
		set {
			countRow = value;
		}
	}

	public int CountCol {
		get {
			return countCol;
		}
		set {
			countCol = value;
		}
	}
	#endregion

	#region GRID HOLDER
	/// <summary>
	/// The cell is claimed only when the grid exists and the cell is not already in occupants.
	/// Otherwise the caller gets (0, -10, 0) and nothing is recorded.
	/// </summary>
	public Vector3 GetPositionAndAddToGridList (Vector3 position, bool isBlock)
	{	if (holderGrid != null) {
			int cell = GetCellIndex (position);
			if (IsNotInOccupantsList (cell)) {
				AddOccupants (cell);

				if (isBlock) {
					// A block both occupies the cell and asks the grid to block it; other
					// occupants get only the cell centre.
					return holderGrid.GetCellAndBlockIt (cell);
				} else {
					return holderGrid.GetCellCenter (cell);
				}
			} else {
				return new Vector3 (0f, -10f, 0f);
			}
		} else {
			return new Vector3 (0f, -10f, 0f);
		}
	}

	public int GetCellIndex (Vector3 position)
	{	return holderGrid.GetCellIndex (position);
	}

	/// <summary>
	/// Occupancy is removed only if it was recorded, but a block reopens the grid cell in either
	/// case.
	/// </summary>
	public void RemoveToGridList (Vector3 position, bool isBlock)
	{	if (holderGrid != null) {
			int cell = GetCellIndex (position);
			
			if (IsInOccupantsList (cell)) {
				RemoveOccupants (cell);
			}

			if (isBlock) {
				holderGrid.SetCellOpen (cell);
			}
		}
	}

	/// <summary>
	/// Both overloads act only for blocks and discard the vector returned by GetCellAndBlockIt;
	/// neither one touches occupants.
	/// </summary>
	public void AddToGridList (int cell, bool isBlock)
	{	if (holderGrid != null) {
			if (isBlock) {
				holderGrid.GetCellAndBlockIt (cell);
			}
		}
	}

	public void AddToGridList (Vector3 position, bool isBlock)
	{	if (holderGrid != null) {
			int cell = GetCellIndex (position);

			if (isBlock) {
				holderGrid.GetCellAndBlockIt (cell);
			}
		}
	}

	/// <summary>
	/// This needs holderGrid set, as do GetCellIndex and the open, close, row and column helpers
	/// below, because they call it without a check.
	/// </summary>
	public Vector3 GetCellPosition (Vector3 position)
	{	return holderGrid.GetCellPosition (position);
	}

	public bool IsInOccupantsList (int cell)
	{	return !IsNotInOccupantsList (cell);
	}


	/// <summary>
	/// IndexOf is a linear search over the shared list.
	/// </summary>
	public bool IsNotInOccupantsList (int cell)
	{	return occupants.IndexOf (cell) == -1;
	}

	/// <summary>
	/// No duplicate check happens here; GetPositionAndAddToGridList checks before it calls.
	/// </summary>
	public void AddOccupants (int cell)
	{	occupants.Add (cell);
	}

	/// <summary>
	/// List.Remove takes out only the first match and does nothing if the cell is absent.
	/// </summary>
	public void RemoveOccupants (int cell)
	{	occupants.Remove (cell);
	}

	/// <summary>
	/// The cell is closed on the grid and its index is returned so the caller can reopen it later.
	/// </summary>
	public int GetCellIndexAndCloseIt (Vector3 position)
	{	int cell = GetCellIndex (position);
		holderGrid.SetCellClose (cell);
		return cell;
	}

	public void GetCellIndexAndOpenIt (Vector3 position)
	{	holderGrid.SetCellOpen (GetCellIndex (position));
	}

	/// <summary>
	/// A cell counts as open exactly when the grid does not report it closed.
	/// </summary>
	public bool IfCellOpen (int cell)
	{	return !IfCellClose (cell);
	}

	public bool IfCellClose (int cell)
	{	return holderGrid.IfCellClose (cell);
	}

	public int GetCol (int cell)
	{	return holderGrid.GetCol (cell);
	}

	public int GetRow (int cell)
	{	return holderGrid.GetRow (cell);
	}
	#endregion
}
}
