using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the game scene in code (in Unity it is a scene asset): the camera rig, the UI camera with
/// the HUD, the virtual controls and the results panel, the floor with its path grid and borders,
/// the mesh bakers and the Holder_Instantiator, whose start-up loads the saved progress and spawns
/// the level. Every object is built under an inactive root and the roots are activated at the end,
/// so each Awake sees its inspector fields filled.
/// </summary>
public static class Scene_Game
{
	static readonly string[] BakerKinds = { "AntArmy", "AntBigHead", "AntBlack", "AntBullet", "AntCrazy",
		"AntFire", "AntGhost", "AntHoneyPot", "AntLeafCutter", "AntLemon", "AntOdor", "AntPharaoh",
		"AntSlaveMaster", "BlocksHard", "BlocksSoftAlpha", "BlocksSoftAlphaJpeg", "BlocksSoftJpeg" };

	// Longer than the widest board's side (25 cells).
	const float WallLength = 32f;

	public static void Load()
	{
		// The pools first: the scene's objects spawn from them as soon as they start.
		Scene_Prefabs.Build();

		List<GameObject> roots = new List<GameObject>();
		BuildCameraRig(roots);
		UIFillProgressBar odorBar = BuildUI(roots);
		BuildFloor(roots);
		MeshBaker_Bake_Procedure meshBaker = BuildMeshBaker(roots);

		GameObject holder = Root(roots, "Holder_Instantiator");
		Holder_Instantiator instantiator = holder.AddComponent<Holder_Instantiator>();
		instantiator.meshBakerProcedure = meshBaker;
		instantiator.uiFPBar = odorBar;

		foreach (GameObject root in roots) {
			root.SetActive(true);
		}
	}

	#region Helpers
	static GameObject Root(List<GameObject> roots, string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		roots.Add(go);
		return go;
	}

	/// <summary>
	/// A child on its parent's layer, placed and turned relative to its parent (the almanac's too).
	/// </summary>
	internal static GameObject Child(GameObject parent, string name, float x = 0f, float y = 0f)
	{
		GameObject go = new GameObject(name);
		go.layer = parent.layer;
		go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, 0f);
		go.transform.localRotation = Quaternion.identity;
		return go;
	}

	internal static UILabel Label(GameObject parent, string name, string text, float x = 0f, float y = 0f)
	{
		UILabel label = Child(parent, name, x, y).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// A HUD counter: a label that UI_Label_Update keeps on one game counter.
	/// </summary>
	static void Counter(GameObject parent, string name, UIType uiType, string text, float x, float y)
	{
		Label(parent, name, text, x, y).gameObject.AddComponent<UI_Label_Update>().uiType = uiType;
	}
	#endregion

	#region Cameras
	/// <summary>
	/// The rig looks down on the board; Camera_Control moves and shakes the rig (the camera's
	/// parent) to follow the hero, and copies its field of view to the particle camera.
	/// </summary>
	static void BuildCameraRig(List<GameObject> roots)
	{
		GameObject rig = Root(roots, "Camera Rig");
		rig.transform.position = new Vector3(5.5f, 9f, -2f);
		rig.transform.rotation = Quaternion.Euler(60f, 0f, 0f);

		GameObject cameraGO = Child(rig, "Main Camera");
		cameraGO.tag = "MainCamera";
		Camera camera = cameraGO.AddComponent<Camera>();
		Camera_Control control = cameraGO.AddComponent<Camera_Control>();
		control.cameraParent = rig.transform;
		control.mainCamera = camera;
		control.particleCamera = Child(cameraGO, "Particle Camera").AddComponent<Camera>();
	}
	#endregion

	#region UI
	/// <summary>
	/// NGUI's layout: UI Root, its camera on layer "UI" (the HUD pointers are parented under it), a
	/// HUD panel and the results panel. The root stands far off the board, so the knob's collider
	/// never meets the world's. Gives back the hero's odor bar.
	/// </summary>
	static UIFillProgressBar BuildUI(List<GameObject> roots)
	{
		GameObject uiRoot = Root(roots, "UI Root");
		uiRoot.layer = LayerMask.NameToLayer("UI");
		uiRoot.transform.position = new Vector3(0f, 1000f, 0f);
		GameObject uiCameraGO = Child(uiRoot, "UI Camera");
		uiCameraGO.AddComponent<Camera>();

		GameObject hud = Child(uiCameraGO, "Panel HUD");
		Counter(hud, "Ants Label", UIType.antCount, "0 / 0", -300f, 200f);
		Counter(hud, "Sweets Label", UIType.sweetCount, "0", -100f, 200f);
		Counter(hud, "Time Label", UIType.timeDuration, "0", 100f, 200f);
		Counter(hud, "Score Label", UIType.totalScore, "0", 300f, 200f);

		// The hero's odor bar: Player_Control anchors it over the hero and finds its count label
		// through UI_Label_Finder.
		GameObject odor = Child(hud, "Odor Bar");
		UIFillProgressBar odorBar = odor.AddComponent<UIFillProgressBar>();
		odor.AddComponent<UI_Label_Finder>().uiLabel = Label(odor, "Odor Label", "");

		// The joystick "AnalogControl" and the three weapon buttons, each with the bar and count
		// of that weapon still to plant.
		GameObject joystick = Child(hud, "AnalogControl", -300f, -200f);
		VCAnalogJoystickBase analog = joystick.AddComponent<VCAnalogJoystickBase>();
		analog.movingPart = Child(joystick, "Knob");
		BoxCollider knob = analog.movingPart.AddComponent<BoxCollider>();
		knob.isTrigger = true;
		knob.enabled = false;
		Weapon(hud, "FlyHead", WeaponType.flyHead, 100f);
		Weapon(hud, "BugLeg", WeaponType.bugLeg, 200f);
		Weapon(hud, "Spinneret", WeaponType.spinneret, 300f);

		// The text effects; UI_Label_Finder shows the high-score one through their parent.
		GameObject effects = Child(hud, "Panel TxtFx");
		EffectManager ready = Child(effects, "Ready TxtFx").AddComponent<EffectManager>();
		EffectManager go = Child(effects, "Go TxtFx").AddComponent<EffectManager>();
		EffectManager highScore = Child(effects, "HighScore TxtFx").AddComponent<EffectManager>();
		EffectManager saved = Child(effects, "Saved TxtFx").AddComponent<EffectManager>();
		highScore.gameObject.SetActive(false);
		saved.gameObject.SetActive(false);
		// Every awake UI_Label_Finder plays Ready and Go; the odor bar's is awake from the start.
		UI_Label_Finder hudFinder = odor.GetComponent<UI_Label_Finder>();
		hudFinder.readyTxtFx = ready;
		hudFinder.goTxtFx = go;

		BuildResults(uiCameraGO, ready, go, highScore, saved);
		return odorBar;
	}

	static void Weapon(GameObject hud, string name, WeaponType weaponType, float x)
	{
		GameObject button = Child(hud, name, x, -200f);
		button.AddComponent<VCButtonBase>();
		GameObject bar = Child(button, name + " Bar");
		UI_EB_Progress_Fill fill = bar.AddComponent<UI_EB_Progress_Fill>();
		bar.AddComponent<UIFillProgressBar>();
		fill.uiLabel = Label(bar, name + " Count", "0");
		fill.weaponType = weaponType;
	}

	/// <summary>
	/// The results panel UI_Label_Finder tallies at the end of a level; hidden until then.
	/// </summary>
	static void BuildResults(GameObject parent, EffectManager ready, EffectManager go, EffectManager highScore, EffectManager saved)
	{
		GameObject panel = Child(parent, "Panel Results");
		UI_Label_Finder finder = panel.AddComponent<UI_Label_Finder>();
		finder.readyTxtFx = ready;
		finder.goTxtFx = go;
		finder.highScoreTxtFx = highScore;
		finder.savedTxtFx = saved;
		finder.uiLabel = Label(panel, "Saved Label", "Saved");

		finder.uiFPBarSweets = Child(panel, "Sweets Bar").AddComponent<UIFillProgressBar>();
		finder.uiFPBarTimer = Child(panel, "Time Bar").AddComponent<UIFillProgressBar>();
		finder.uiFPBarLScore = Child(panel, "Score Bar").AddComponent<UIFillProgressBar>();
		finder.uiRPBarSStar = Child(panel, "Sweets Stars").AddComponent<UIRepeatProgressBar>();
		finder.uiRPBarTStar = Child(panel, "Time Stars").AddComponent<UIRepeatProgressBar>();
		finder.uiRPBarLSStar = Child(panel, "Score Stars").AddComponent<UIRepeatProgressBar>();

		finder.uiLabelSDiv = Label(panel, "Sweets Count", "0 / 0");
		finder.uiLabelTDiv = Label(panel, "Time Count", "0 / 0");
		finder.uiLabelLDiv = Label(panel, "Score Count", "0 / 0");
		finder.uiLabelNrmSScore = Label(panel, "Sweets Points", "0 P");
		finder.uiLabelNrmTScore = Label(panel, "Time Points", "0 P");
		finder.uiLabelNrmLScore = Label(panel, "Score Points", "0 P");
		finder.uiLabelAddSScore = Label(panel, "Sweets Bonus", "0 P");
		finder.uiLabelAddTScore = Label(panel, "Time Bonus", "0 P");
		finder.uiLabelAddLScore = Label(panel, "Score Bonus", "0 P");
		finder.uiLabelNScore = Label(panel, "New Score", "0 P");
		finder.uiLabelOScore = Label(panel, "Old Score", "0 P");
		finder.uiLabelDScore = Label(panel, "Gained Score", "0 P");
		finder.uiLabelCrtLvl = Label(panel, "Level Label", "");

		finder.pointsBarrier = Child(panel, "Points Barrier");
		finder.btnFacebook = Child(panel, "Btn Facebook");
		finder.btnTweeter = Child(panel, "Btn Twitter");
		panel.SetActive(false);
	}
	#endregion

	#region Floor
	/// <summary>
	/// The path grid at the world origin (cell size 1, so the board spans [0, cols] x [0, rows]) with
	/// the planner and Holder_Grid; under it the floor Floor_Update fits to the grid, the four
	/// borders it shuffles round the board, and the dust it keeps over the floor.
	/// </summary>
	static void BuildFloor(List<GameObject> roots)
	{
		GameObject grid = Root(roots, "Grid");
		// No board (0 by 0 cells of size 1) until the level sizes it, so the floor is fitted (and a
		// border hidden) once.
		PathGridComponent pathGrid = grid.AddComponent<PathGridComponent>();
		grid.AddComponent<PathManagerComponent>();
		grid.AddComponent<Holder_Grid>().pathGridComponent = pathGrid;

		GameObject floor = Child(grid, "Floor");
		Floor_Update floorUpdate = floor.AddComponent<Floor_Update>();
		floorUpdate.myTransform = floor.transform;
		floorUpdate.myParticles = Child(grid, "Floor Dust").transform;
		floorUpdate.myParticles.gameObject.AddComponent<ParticleSystem>();
		Border(grid, "BorderLeft", 0);
		Border(grid, "BorderUp", 1);
		Border(grid, "BorderRight", 2);
		Border(grid, "BorderDown", 3);
	}

	/// <summary>
	/// A border, which Floor_Update finds by name: one blank prop whose renderer it hides on the
	/// border of the last slot, and its wall. The ring of border hard blocks has its colliders turned
	/// off at spawn, so the walls keep the hero on the board. Floor_Update stands a border on a board corner turned (270, yaw, 0);
	/// the wall's own turn (90, 0, 0) undoes the 270, so it runs from the corner along the border's
	/// x over the ring's cells, one cell deep, long enough for the widest board.
	/// </summary>
	static void Border(GameObject grid, string name, int borderNum)
	{
		GameObject border = Child(grid, name);
		GameObject props = Child(border, name + " Props");
		Props_Child_Collider_All all = props.AddComponent<Props_Child_Collider_All>();
		all.borderNum = borderNum;
		all.obsRenderer = new Renderer[] { props.AddComponent<MeshRenderer>() };
		GameObject wall = Child(props, name + " Wall");
		wall.tag = "hardBlock";
		wall.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
		BoxCollider box = wall.AddComponent<BoxCollider>();
		box.size = new Vector3(WallLength, 1f, 1f);
		box.center = new Vector3(WallLength / 2f, 0.5f, 0.5f);
	}
	#endregion

	#region Mesh bakers
	/// <summary>
	/// One MB2_MeshBaker per ant kind and block kind, on children named after the kind.
	/// </summary>
	static MeshBaker_Bake_Procedure BuildMeshBaker(List<GameObject> roots)
	{
		GameObject go = Root(roots, "MeshBaker");
		MeshBaker_Bake_Procedure procedure = go.AddComponent<MeshBaker_Bake_Procedure>();
		MB2_MeshBaker[] bakers = new MB2_MeshBaker[BakerKinds.Length];
		for (int i = 0; i < BakerKinds.Length; i++) {
			bakers[i] = Child(go, "Baker " + BakerKinds[i]).AddComponent<MB2_MeshBaker>();
		}
		procedure.bakerAntArmy = bakers[0];
		procedure.bakerAntBigHead = bakers[1];
		procedure.bakerAntBlack = bakers[2];
		procedure.bakerAntBullet = bakers[3];
		procedure.bakerAntCrazy = bakers[4];
		procedure.bakerAntFire = bakers[5];
		procedure.bakerAntGhost = bakers[6];
		procedure.bakerAntHoneyPot = bakers[7];
		procedure.bakerAntLeafCutter = bakers[8];
		procedure.bakerAntLemon = bakers[9];
		procedure.bakerAntOdor = bakers[10];
		procedure.bakerAntPharaoh = bakers[11];
		procedure.bakerAntSlaveMaster = bakers[12];
		procedure.bakerBlocksHard = bakers[13];
		procedure.bakerBlocksSoftAlpha = bakers[14];
		procedure.bakerBlocksSoftAlphaJpeg = bakers[15];
		procedure.bakerBlocksSoftJpeg = bakers[16];
		return procedure;
	}
	#endregion
}
