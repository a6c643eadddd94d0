using UnityEngine;

/// <summary>
/// The blocks, items, objects and particles of Scene_Prefabs.
/// </summary>
public static partial class Scene_Prefabs
{
	#region Blocks
	// The block materials in Holder_Instantiator's map codes, with each one's break sound and the
	// tag of its mesh, which sorts it into one of the three soft-block bakers.
	static readonly string[] BlockKinds = { "Grass", "Branch", "Plant", "Trash", "Rock", "Pyramid" };
	static readonly SoftType[] BlockSounds = { SoftType.grass, SoftType.log, SoftType.flower, SoftType.vase, SoftType.shroom, SoftType.cactus };
	static readonly string[] BlockMeshes = { "meshAlpha", "meshAlpha", "meshAlphaJpeg", "meshAlphaJpeg", "meshJpeg", "meshJpeg" };

	// The splat blocks and what they leave when broken; resin burns on the first hit instead.
	static readonly string[] SplatKinds = { "Honey", "Lemon", "Odor", "Resin" };
	static readonly BlockType[] SplatBlocks = { BlockType.honey, BlockType.lemon, BlockType.poop, BlockType.resin };

	static void BuildBlocks(SpawnPool pool)
	{
		for (int i = 0; i < BlockKinds.Length; i++) {
			// Hard blocks make no sound (none) and are baked as one mesh.
			Block(pool, "Hard Block " + BlockKinds[i] + " 1", "hardBlock", BlockType.none, SoftType.none, "meshJpeg", false);
			for (int n = 1; n <= 3; n++) {
				Block(pool, "Soft Block " + BlockKinds[i] + " " + n, "softBlock", BlockType.soft, BlockSounds[i], BlockMeshes[i], true);
			}
		}
		for (int i = 0; i < SplatKinds.Length; i++) {
			Block(pool, "Splat " + SplatKinds[i] + " Block", "softBlock", SplatBlocks[i], SoftType.splat, "meshAlphaJpeg", true);
		}
	}

	/// <summary>
	/// A block fills its cell: root (tagged as the blasts and sensors test) with Obstacle_Box (which
	/// finds its children by tag) and Props_Child_Collider, its "childProps" child (turned at random if
	/// isRotate) and the mesh, tagged for the baker, that breaks with a MeshExploder. Its pivot is the
	/// cell centre at half height.
	/// </summary>
	static void Block(SpawnPool pool, string name, string tag, BlockType blockType, SoftType softType, string meshTag, bool isRotate)
	{
		GameObject root = Root(pool, name, tag);
		BoxCollider box = root.AddComponent<BoxCollider>();
		box.size = new Vector3(Cell, Cell, Cell);
		Renderer mesh = Mesh(Child(root, "childProps", "childProps"), meshTag, false, true);
		mesh.transform.localPosition = new Vector3(0f, -0.5f * Cell, 0f);

		root.AddComponent<Props_Child_Collider>().myMesh = mesh;
		Obstacle_Box obstacle = root.AddComponent<Obstacle_Box>();
		obstacle.blockType = blockType;
		obstacle.softType = softType;
		obstacle.isRotate = isRotate;
	}
	#endregion

	#region Items
	// The sweets, named as Holder_Instantiator's Choose*Type name them.
	static readonly string[] SweetNames = { "Candy 1", "Cookie 1", "Choco 1", "Cake 1" };
	static readonly ItemType[] SweetTypes = { ItemType.candy, ItemType.cookie, ItemType.choco, ItemType.cake };

	static void BuildItems(SpawnPool pool)
	{
		for (int i = 0; i < SweetNames.Length; i++) {
			Sweet(pool, SweetNames[i], SweetTypes[i]);
		}

		// The exit: Floor_Exit turns its trigger on once every enemy is dead. It is not tagged
		// "attainableItem", so the sweet eaters leave it alone.
		GameObject exit = Root(pool, "ExitHole");
		Box(exit, 0.6f * Cell, 0.6f * Cell, true, false);
		Mesh(exit, "mesh");
		exit.AddComponent<Floor_Exit>();

		// The arrow over the open exit; Floor_Exit plays "flew up" on its "FBX_Pointer 1" child,
		// whose Props_Anim_Control adds the loop and despawn events.
		GameObject pointer = Root(pool, "Pointer");
		GameObject arrow = Child(pointer, "FBX_Pointer 1");
		Clips(arrow, 1f, false, "spawn");
		Clips(arrow, 1.5f, false, "flew up");
		Clips(arrow, 2f, true, "idle");
		// "spawn" plays by itself when the pointer is spawned; its end starts the loop.
		Animation animation = arrow.GetComponent<Animation>();
		animation.clip = animation["spawn"].clip;
		Mesh(arrow, "mesh");
		arrow.AddComponent<Props_Anim_Control>();
	}

	/// <summary>
	/// A sweet: root tagged "attainableItem" with its trigger (off until Item_Attainable_Collider's
	/// spawn delay), and a "childProps" child whose clips Item_Attainable_Rotation spins and which
	/// despawns the root from its despawn clip. itemName is the prefab name, so a sweet an ant ate can
	/// be dropped again by name.
	/// </summary>
	static void Sweet(SpawnPool pool, string name, ItemType itemType)
	{
		GameObject root = Root(pool, name, "attainableItem");
		Box(root, 0.6f * Cell, 0.6f * Cell, true, false);
		GameObject props = Child(root, "childProps", "childProps");
		Clips(props, 1f, false, "spawn", "-spawn", "despawn", "-despawn");
		Clips(props, 2f, true, "idle");
		Renderer mesh = Mesh(props, "mesh", false, true);

		root.AddComponent<Props_Child_Collider>().myMesh = mesh;
		Item_Attainable_Collider item = root.AddComponent<Item_Attainable_Collider>();
		item.itemType = itemType;
		item.itemName = name;
		item.iaRotation = props.AddComponent<Item_Attainable_Rotation>();
	}
	#endregion

	#region Objects
	static void BuildObjects(SpawnPool pool)
	{
		// The HUD label that follows a spawn point, a trapped ant or the hero (UI_HudText_Link).
		GameObject hud = Root(pool, "AntPointer");
		hud.layer = LayerMask.NameToLayer("UI");
		UI_HudText_Link link = hud.AddComponent<UI_HudText_Link>();
		link.uiLabel = hud.AddComponent<UILabel>();
		link.uiFT = hud.AddComponent<UIFollowTarget>();
		link.hudTxt = hud.AddComponent<HUDText>();

		Root(pool, "Bomb Timer");

		// The fly-head bomb: solid (ants bump into it), with an inner trigger tagged "itemCollider"
		// that lets whoever stands on it walk off and relays blasts and acid.
		GameObject bomb = Root(pool, "ProtoType Fly", "bomb");
		Box(bomb, 0.8f * Cell, 0.8f * Cell, false);
		bomb.AddComponent<MeshRenderer>();
		Clips(bomb, 1f, true, "idle");
		GameObject bombTrigger = Child(bomb, "ItemCollider", "itemCollider");
		Box(bombTrigger, 0.4f * Cell, 0.4f * Cell, true);
		Item_Bomb_FlyHead flyHead = bomb.AddComponent<Item_Bomb_FlyHead>();
		flyHead.myNormalMat = new Material("ProtoType Fly");
		flyHead.myStopMat = new Material("ProtoType Fly Stop");
		bombTrigger.AddComponent<Item_Collider_Child>().itemBombFlyHead = flyHead;

		// The bug-leg mine and the web: triggers with a "childProps" child holding their "mesh", which
		// they show again on each spawn.
		GameObject bug = Trap(pool, "ProtoType Bug");
		bug.AddComponent<Item_Trap_BugLeg>().childGameObject = bug.transform.Find("childProps").Find("mesh").gameObject;
		GameObject web = Trap(pool, "ProtoType Spinneret");
		web.AddComponent<Item_Trap_Spinneret>().childGameObject = web.transform.Find("childProps").Find("mesh").gameObject;

		// The blasts, tagged "explosion": one cell wide, stretched along their axis on spawn. The
		// mine's blast keeps the script's default reach, one cell each way along its (horizontal)
		// axis, so it breaks the blocks beside it.
		Blast<Item_Explosion_FlyHead>(pool, "Explosion Collada Hor Hero", "explosion").axis = Axis.horizontal;
		Blast<Item_Explosion_FlyHead>(pool, "Explosion Collada Ver Hero", "explosion").axis = Axis.vertical;
		Blast<Item_Explosion_Ant>(pool, "Explosion Collada Hor Ant", "explosion").axis = Axis.horizontal;
		Blast<Item_Explosion_Ant>(pool, "Explosion Collada Ver Ant", "explosion").axis = Axis.vertical;
		Blast<Item_Explosion_Ant>(pool, "Explosion Collada BugLeg", "explosion");
		// The splats, tagged "splat", laid the same way; their type comes with each spawn.
		Blast<Item_Explosion_Splat>(pool, "Splat Box Hor", "splat").axis = Axis.horizontal;
		Blast<Item_Explosion_Splat>(pool, "Splat Box Ver", "splat").axis = Axis.vertical;

		// The summoners the Pharaoh raises: each rises from the ground for its kind's time, then
		// spawns that ant; a blast sends it back down.
		foreach (Enemy enemy in Enemies) {
			GameObject summoner = Root(pool, "Props_" + enemy.name);
			Box(summoner, 0.8f * Cell, 0.8f * Cell, true);
			Mesh(summoner, "mesh");
			Props_Summoner props = summoner.AddComponent<Props_Summoner>();
			props.antType = enemy.type;
			props.freezeDuration = enemy.freeze;
		}
	}

	static GameObject Trap(SpawnPool pool, string name)
	{
		GameObject root = Root(pool, name);
		Box(root, 0.6f * Cell, 0.6f * Cell, true);
		Mesh(Child(root, "childProps", "childProps"), "mesh");
		return root;
	}

	/// <summary>
	/// A blast or splat box: a trigger a little under one cell across, so it reaches the cells it
	/// covers and not the lanes beside them. Its pivot is raised half a cell when it is laid.
	/// </summary>
	static T Blast<T>(SpawnPool pool, string name, string tag) where T : Component
	{
		GameObject root = Root(pool, name, tag);
		Box(root, 0.9f * Cell, 0.9f * Cell, true).center = Vector3.zero;
		Body(root);
		return root.AddComponent<T>();
	}
	#endregion

	#region Particles
	// Effects that play once and return to the pool when done, with their durations.
	static readonly string[] Bursts = { "Player Spawn", "Ant Spawn", "Item Spawn", "Item Destroyed", "Pick Up Item", "Fireworks 1", "Fireworks 2", "Fireworks 3", "Leaf Slash", "Show Hide", "Eat Shit", "Pharaoh Aura", "Alert Ant", "Blood Spurt", "Stop It", "Bullet Bang", "Bullet Hit", "Run Yey", "Bomb Explode", "Burnt Ground", "Spinneret Burst", "Splash Acid", "Splash Fart", "Splash Honey", "Soul Black", "Soul Green", "Soul Orange", "Soul Red", "Soul White", "Soul Yellow" };
	// Effects that loop until the scripts stop them or despawn them.
	static readonly string[] Loops = { "Run Trail", "Bullet Fire", "Burning", "Hole Aura" };
	// The widest blast: an eat-bomb ant's range 8 each way plus its own cell.
	const int BlastCells = 17;
	// The widest splat: range 3 each way plus its own cell.
	const int SplatCells = 7;

	static void BuildParticles(SpawnPool pool)
	{
		foreach (string name in Bursts) {
			Effect(pool, name, 1f, false);
		}
		foreach (string name in Loops) {
			Effect(pool, name, 1f, true);
		}
		// Sized by the cells a blast or splat covers ("Explosion Particle 3"); the splats loop until
		// their last seconds.
		for (int n = 1; n <= BlastCells; n++) {
			Effect(pool, "Explosion Particle " + n, 1f, false);
		}
		for (int n = 1; n <= SplatCells; n++) {
			Effect(pool, "Acid Particle " + n, 1f, true);
			Effect(pool, "Fart Particle " + n, 1f, true);
			Effect(pool, "Honey Particle " + n, 1f, true);
		}
		// The summoning circles loop through the countdown. Their "CFXM3 Stars" child is the second
		// system the summoners unloop, and the "AntPointer" child is what the countdown label follows.
		foreach (Enemy enemy in Enemies) {
			CFX_AutoDestructShuriken summon = Effect(pool, "Summon " + enemy.summon, 2f, true);
			GameObject stars = Child(summon.gameObject, "CFXM3 Stars");
			summon.childParticle = Particles(stars, 2f, true);
			Child(summon.gameObject, "AntPointer", null, Cell);
		}
	}

	/// <summary>
	/// A blank effect: a ParticleSystem of the given duration that returns itself to the pool once
	/// it has finished (CFX_AutoDestructShuriken).
	/// </summary>
	static CFX_AutoDestructShuriken Effect(SpawnPool pool, string name, float duration, bool isLoop)
	{
		GameObject root = Root(pool, name);
		ParticleSystem system = Particles(root, duration, isLoop);
		CFX_AutoDestructShuriken autoDestruct = root.AddComponent<CFX_AutoDestructShuriken>();
		autoDestruct.parentParticle = system;
		return autoDestruct;
	}

	static ParticleSystem Particles(GameObject go, float duration, bool isLoop)
	{
		ParticleSystem system = go.AddComponent<ParticleSystem>();
		system.duration = duration;
		system.startLifetime = 0.5f;
		system.loop = isLoop;
		return system;
	}
	#endregion
}
