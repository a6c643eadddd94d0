using System.Collections.Generic;
using UnityEngine;
using SimpleAI.Navigation;

/// <summary>
/// Builds the prefabs of every pool the scripts spawn from ("Ants", "Blocks", "Items", "Objects",
/// "Particles"), by the names the scripts use. In Unity these are assets; here each is a GameObject
/// made in code under its pool, kept inactive (the pool spawns copies), with the components, tags,
/// child names and clip names the scripts look up. Art, sound and particles are blank placeholders of
/// the right type. This part holds the shared helpers, the hero and the thirteen enemy kinds;
/// Scene_Prefabs_Items.cs holds the blocks, items, objects and particles.
/// </summary>
public static partial class Scene_Prefabs
{
	// One grid cell, as MySingleton.CellSize (the path grid's m_cellSize). Solid boxes stay under a
	// cell so that neighbours in a lane do not touch; blocks fill their cell.
	const float Cell = 1f;

	public static void Build()
	{
		BuildAnts(PoolManager.Pools.Create("Ants"));
		BuildBlocks(PoolManager.Pools.Create("Blocks"));
		BuildItems(PoolManager.Pools.Create("Items"));
		BuildObjects(PoolManager.Pools.Create("Objects"));
		BuildParticles(PoolManager.Pools.Create("Particles"));
	}

	#region Helpers
	/// <summary>
	/// A prefab root under its pool's group: made inactive before anything is added to it (Awake
	/// must wait for the copies) and registered under its name.
	/// </summary>
	static GameObject Root(SpawnPool pool, string name, string tag = null)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		go.transform.parent = pool.transform;
		if (tag != null) {
			go.tag = tag;
		}
		pool.AddPrefab(go.transform);
		return go;
	}

	/// <summary>
	/// A child, parented at once so that its components wait with the inactive root.
	/// </summary>
	static GameObject Child(GameObject parent, string name, string tag = null, float y = 0f, float z = 0f)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(0f, y, z);
		if (tag != null) {
			go.tag = tag;
		}
		return go;
	}

	/// <summary>
	/// A box standing on the object's pivot (which sits on the floor), size x by 1 by z.
	/// </summary>
	static BoxCollider Box(GameObject go, float x, float z, bool isTrigger, bool isEnabled = true)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(x, 1f, z);
		box.center = new Vector3(0f, 0.5f, 0f);
		box.isTrigger = isTrigger;
		box.enabled = isEnabled;
		return box;
	}

	/// <summary>
	/// A Rigidbody: the physics sends trigger and collision messages only to pairs where one side
	/// has one, so whatever moves or is laid over others (hero, ants, blasts, splats) has one.
	/// </summary>
	static void Body(GameObject go)
	{
		go.AddComponent<Rigidbody>();
	}

	/// <summary>
	/// A blank mesh: a "mesh" child, tagged as its finders look for it, with a renderer and a
	/// material of its own (skinned for the animated bodies).
	/// </summary>
	static Renderer Mesh(GameObject parent, string tag, bool isSkinned = false, bool isExploding = false)
	{
		GameObject go = Child(parent, "mesh", tag);
		Renderer renderer = isSkinned ? (Renderer)go.AddComponent<SkinnedMeshRenderer>() : go.AddComponent<MeshRenderer>();
		renderer.sharedMaterial = new Material(parent.name);
		if (isExploding) {
			go.AddComponent<MeshExploder>();
		}
		return renderer;
	}

	/// <summary>
	/// Adds clips of one length, named as the scripts play them; looping ones repeat.
	/// </summary>
	static void Clips(GameObject go, float length, bool isLoop, params string[] names)
	{
		Animation animation = go.GetComponent<Animation>();
		if (animation == null) {
			animation = go.AddComponent<Animation>();
		}
		foreach (string clipName in names) {
			AnimationClip clip = new AnimationClip(clipName, length);
			clip.wrapMode = isLoop ? WrapMode.Loop : WrapMode.Once;
			animation.AddClip(clip, clipName);
		}
	}

	/// <summary>
	/// Named silent clips from the sound device, for the inspector lists of the hero.
	/// </summary>
	static List<AudioClip> Sounds(params string[] names)
	{
		List<AudioClip> clips = new List<AudioClip>();
		foreach (string clipName in names) {
			clips.Add(SoundManager.Load(clipName));
		}
		return clips;
	}
	#endregion

	#region Hero
	/// <summary>
	/// The hierarchy Player_Control walks: root tagged "player" with the CharacterController, a
	/// "childProps" child that turns to face, its "animation" child with the clips and
	/// Player_Animation, and the "HeroCollider" trigger tagged "heroCollider" that AI_Locomotion finds
	/// by name. The trigger reaches past the controller so that touching an ant's hit box kills.
	/// </summary>
	static void BuildHero(SpawnPool pool)
	{
		GameObject root = Root(pool, "Hero", "player");
		CharacterController controller = root.AddComponent<CharacterController>();
		controller.radius = 0.25f * Cell;
		controller.height = 1f;
		controller.center = new Vector3(0f, 0.5f, 0f);
		Body(root);

		GameObject props = Child(root, "childProps", "childProps");
		GameObject animationGO = Child(props, "animation", "animation");
		// The first clip is the one that plays on its own. Control starts when drillOut ends; the dive
		// drifts for three jumpJump lengths.
		Clips(animationGO, 2f, true, "idle1", "idle2", "idle3");
		Clips(animationGO, 2f, false, "drillOut");
		Clips(animationGO, 1f, true, "walk1", "walk2", "walk3");
		Clips(animationGO, 0.5f, false, "plant1", "plant2", "plant3");
		Clips(animationGO, 1.5f, false, "death1", "death2", "death3", "diveDown");
		Clips(animationGO, 0.8f, false, "jumpJump");
		Renderer heroMesh = Mesh(animationGO, "mesh", true);
		GameObject shadow = Child(root, "BlobShadow", null, 0.01f);

		GameObject hitBox = Child(root, "HeroCollider", "heroCollider");
		Box(hitBox, 0.6f * Cell, 0.6f * Cell, true);
		hitBox.AddComponent<Player_Collider_Child>();

		Player_Control control = root.AddComponent<Player_Control>();
		control.blobShadow = shadow.transform;
		control.heroMesh = heroMesh;
		control.mySharedMat = heroMesh.sharedMaterial;
		control.myCocoonMat = new Material("Hero Cocoon");
		control.audioFootSteps = Sounds("footStep norm", "footStep slow", "footStep acid");
		control.audioEatSweets = Sounds("bite 000", "bite 001", "bite 002", "bite 003");
		control.audioEtceteras = Sounds("fireworks burst", "drill out", "ready go", "hero death", "level clear");
		control.audioItemTypes = Sounds("plant flyHead", "plant bugLeg", "plant spinneret");
		// Set here: its own fallback looks on childProps, not on the hero root.
		animationGO.AddComponent<Player_Animation>().playerControl = control;
	}
	#endregion

	#region Enemies
	/// <summary>
	/// One enemy kind: its almanac page in UI_Almanac_Data (life, speed, temper, ability, spelled as
	/// there) and what the scripts key on (kind, death splat, soul, summon effect and time).
	/// </summary>
	class Enemy
	{
		public string name, life, speed, temper, summon;
		public AntType type;
		public AntAbility ability;
		public SplatType splat;
		public SoulType soul;
		public float freeze;

		public Enemy(string name, AntType type, string life, string speed, string temper, AntAbility ability, SplatType splat, SoulType soul, string summon, float freeze)
		{
			this.name = name;
			this.type = type;
			this.life = life;
			this.speed = speed;
			this.temper = temper;
			this.ability = ability;
			this.splat = splat;
			this.soul = soul;
			this.summon = summon;
			this.freeze = freeze;
		}
	}

	// Summon times from Props_Summoner's table; the splat ants (Slow Splat, Splat Acid, Posionous
	// Gas) leave their splat as an ability and at death.
	static readonly Enemy[] Enemies = {
		new Enemy("Army", AntType.army, "Large", "Normal", "Aggressive", AntAbility.disableItem, SplatType.none, SoulType.red, "Army", 12.5f),
		new Enemy("BigHead", AntType.bigHead, "Extra Large", "Normal", "Aggressive", AntAbility.none, SplatType.none, SoulType.orange, "BigHead", 10f),
		new Enemy("Black", AntType.black, "Small", "Normal", "UnAggressive", AntAbility.none, SplatType.none, SoulType.black, "Black", 5f),
		new Enemy("Bullet", AntType.bullet, "Medium", "Slow", "Aggressive", AntAbility.bulletFire, SplatType.none, SoulType.black, "Bullet", 12.5f),
		new Enemy("Crazy", AntType.crazy, "Small", "Normal", "UnAggressive", AntAbility.crazyRun, SplatType.none, SoulType.green, "Crazy", 5f),
		new Enemy("Fire", AntType.fire, "Small", "Normal", "Aggressive", AntAbility.none, SplatType.none, SoulType.red, "Fire", 5f),
		new Enemy("Ghost", AntType.ghost, "Medium", "Fast", "UnAggressive", AntAbility.turnInvicible, SplatType.none, SoulType.white, "Ghost", 10f),
		new Enemy("HoneyPot", AntType.honeyPot, "Small", "Slow", "UnAggressive", AntAbility.splatSpawn, SplatType.slow, SoulType.orange, "Honey", 7.5f),
		new Enemy("LeafCutter", AntType.leafCutter, "Medium", "Normal", "Aggressive", AntAbility.scissorSlice, SplatType.none, SoulType.green, "Leaf", 10f),
		new Enemy("Lemon", AntType.lemon, "Small", "Slow", "Aggressive", AntAbility.splatSpawn, SplatType.acid, SoulType.yellow, "Lemon", 7.5f),
		new Enemy("Odor", AntType.odor, "Small", "Fast", "UnAggressive", AntAbility.splatSpawn, SplatType.deadly, SoulType.green, "Odor", 7.5f),
		new Enemy("Pharaoh", AntType.pharaoh, "Large", "Fast", "UnAggressive", AntAbility.summonAnt, SplatType.none, SoulType.yellow, "Pharaoh", 20f),
		new Enemy("SlaveMaster", AntType.slaveMaster, "Extra Large", "Fast", "Aggressive", AntAbility.eatBomb, SplatType.none, SoulType.red, "Slave", 12.5f),
	};

	static void BuildAnts(SpawnPool pool)
	{
		BuildHero(pool);
		foreach (Enemy enemy in Enemies) {
			BuildEnemy(pool, enemy);
		}
	}

	static LifeType LifeOf(string life)
	{
		switch (life) {
		case "Medium":
			return LifeType.medium;
		case "Large":
			return LifeType.large;
		case "Extra Large":
			return LifeType.big;
		default:
			return LifeType.small;
		}
	}

	/// <summary>
	/// Cells per second. Each band falls in one of AI_Animation's clip-speed bands (up to 1, above
	/// 1, above 1.5).
	/// </summary>
	static float SpeedOf(string speed)
	{
		switch (speed) {
		case "Slow":
			return 0.8f;
		case "Fast":
			return 1.8f;
		default:
			return 1.2f;
		}
	}

	/// <summary>
	/// The common enemy body: root tagged "enemyAnt" with a small solid box (bombs and webs meet it),
	/// the "animation" child with the clips AI_Animation plays and its "mesh", the hit box tagged
	/// "enemyCollider" (AI_Collider_Child) and the front sensor (AI_Collider_Side). Only references
	/// the scripts take from the inspector (hit box, mesh, transform) are set here; the scripts find
	/// their sibling components themselves.
	/// </summary>
	static void BuildEnemy(SpawnPool pool, Enemy enemy)
	{
		GameObject root = Root(pool, enemy.name, "enemyAnt");
		Box(root, 0.5f * Cell, 0.5f * Cell, false);
		Body(root);

		GameObject animationGO = Child(root, "animation", "animation");
		Clips(animationGO, 2f, true, "idle1", "idle2", "idle3");
		Clips(animationGO, 1f, true, "walk1", "walk2", "walk3", "chase");
		Clips(animationGO, 1f, false, "prepare", "ability", "cease", "startle");
		// A bullet charges once "prepare" ends, and aims for AI_Ability.abilityYield (2 s) first.
		if (enemy.ability == AntAbility.bulletFire) {
			animationGO.GetComponent<Animation>()["prepare"].clip.length = 2f;
		}
		// Under 2.9 s, so the death blast and the dropped sweets come before the despawn.
		Clips(animationGO, 1.5f, false, "death1", "death2", "death3");
		Renderer mesh = Mesh(animationGO, "mesh", true);

		GameObject hitBox = Child(root, "EnemyCollider", "enemyCollider");
		hitBox.layer = LayerMask.NameToLayer("EnemyCollider");
		Box(hitBox, 0.8f * Cell, 0.8f * Cell, true);
		AI_Collider_Child colliderChild = hitBox.AddComponent<AI_Collider_Child>();
		// The sensor reaches into the next cell ahead, clear of the ant's own hit box. It is not a
		// side collider (left/rightCollider, off after a sighting): a bullet's charge needs it.
		GameObject sensor = Child(root, "SideCollider", null, 0f, 0.65f * Cell);
		Box(sensor, 0.4f * Cell, 0.4f * Cell, true);
		sensor.AddComponent<AI_Collider_Side>();

		root.AddComponent<NavigationAgentComponent>();
		root.AddComponent<SteeringAgentComponent>();
		AI_UponDeath uponDeath = root.AddComponent<AI_UponDeath>();
		uponDeath.splatType = enemy.splat;
		uponDeath.soulColor = enemy.soul;
		root.AddComponent<Props_Child_Collider>().myMesh = mesh;
		root.AddComponent<AI_Child_Mesh>().childGameObject = mesh.gameObject;
		root.AddComponent<AI_Ability>().antAbility = enemy.ability;
		AI_Behaviour behaviour = root.AddComponent<AI_Behaviour>();
		bool isAggressive = enemy.temper == "Aggressive";
		behaviour.behaviourChar = isAggressive ? BehaviourChar.aggresive : BehaviourChar.none;
		// The wander pattern: cells to walk, then a pause, with a reverse or a turn now and then.
		behaviour.stepCountSequence = new int[] { 6, 3, 8, 4, 10, 5 };
		behaviour.idleCountSequence = new float[] { 1f, 0.5f, 2f, 1.5f };
		behaviour.alternateCountSequence = new bool[] { false, true, false };
		behaviour.turnCountSequence = new bool[] { true, false, false, true, false };
		root.AddComponent<AI_Animation>();

		AI_Locomotion locomotion = root.AddComponent<AI_Locomotion>();
		locomotion.antType = enemy.type;
		locomotion.lifeType = LifeOf(enemy.life);
		locomotion.m_speed = SpeedOf(enemy.speed);
		locomotion.myTransform = root.transform;
		locomotion.child = mesh.transform;
		locomotion.aiCollider = colliderChild;
		locomotion.myNormalMat = mesh.sharedMaterial;
		locomotion.myHittedMat = new Material(enemy.name + " Hitted");
		locomotion.myDyingMat = new Material(enemy.name + " Dying");
		locomotion.myCocoonMat = new Material(enemy.name + " Cocoon");
		// The calm kinds step aside from whatever the hero plants; the aggressive ones only turn
		// from a bomb, ending their chase.
		locomotion.bombAvoid = isAggressive ? AvoidType.goStopTurn : AvoidType.goTurn;
		locomotion.trapAvoid = isAggressive ? AvoidType.none : AvoidType.goBack;
		locomotion.spinAvoid = isAggressive ? AvoidType.none : AvoidType.goBack;
	}
	#endregion
}
