/// <summary>
/// The game's enums that more than one script shares. Values are spelled as the scripts name them.
/// </summary>
public enum AntType {
	none,
	hero,
	army,
	bigHead,
	black,
	bullet,
	crazy,
	fire,
	ghost,
	honeyPot,
	leafCutter,
	lemon,
	odor,
	pharaoh,
	slaveMaster
}

/// <summary>
/// An enemy's special move, run by AI_Ability.
/// </summary>
public enum AntAbility {
	none,
	bulletFire,
	crazyRun,
	turnInvicible,
	summonAnt,
	splatSpawn,
	eatBomb,
	disableItem,
	scissorSlice
}

/// <summary>
/// An enemy's current mode; none means it has not started yet.
/// </summary>
public enum BehaviourState {
	none,
	idle,
	wander,
	chaser,
	ability
}

/// <summary>
/// An enemy's temper; only an aggresive one chases the hero.
/// </summary>
public enum BehaviourChar {
	none,
	aggresive
}

/// <summary>
/// Heading on the grid: up is +z (one row up), right is +x (one column right).
/// </summary>
public enum DirectionState {
	none,
	left,
	right,
	up,
	down
}

/// <summary>
/// How many hits an enemy takes, from 1 (small) to 6 (biggest).
/// </summary>
public enum LifeType {
	small,
	medium,
	large,
	big,
	bigger,
	biggest
}

/// <summary>
/// How an enemy reacts to a planted bomb, trap or web.
/// </summary>
public enum AvoidType {
	none,
	goBack,
	goTurn,
	goStopBack,
	goStopTurn
}

/// <summary>
/// The kind of move an enemy makes once its last navigation request is done.
/// </summary>
public enum UpdateType {
	wanderUpdate,
	chaseUpdate,
	crazyUpdate,
	ghostUpdate
}

/// <summary>
/// Tick rate class of an enemy's behaviour checks.
/// </summary>
public enum TickSpeed {
	normal,
	fast
}

/// <summary>
/// Kind of sweet an item is, and the placement codes for sweets hidden in blocks, carried by ants,
/// or the exit hidden in a block.
/// </summary>
public enum ItemType {
	none,
	candy,
	cake,
	choco,
	cookie,
	candyBlock,
	cakeBlock,
	chocoBlock,
	cookieBlock,
	candyAnt,
	cakeAnt,
	chocoAnt,
	cookieAnt,
	exitHole
}

/// <summary>
/// Ground splat: acid (lemon), deadly (odor) or slow (honey).
/// </summary>
public enum SplatType {
	none,
	acid,
	deadly,
	slow
}

/// <summary>
/// Colour of the soul an enemy releases when it dies; none releases nothing.
/// </summary>
public enum SoulType {
	none,
	white,
	black,
	green,
	orange,
	red,
	yellow
}

/// <summary>
/// Kind of block. A none block breaks silently; lemon, poop and honey leave a splat; resin takes
/// two hits. soft is the plain soft block, which is not named in the scripts but is the only way
/// its SoftType break sound is heard (Obstacle_Box plays it only when blockType is not none).
/// </summary>
public enum BlockType {
	none,
	lemon,
	poop,
	honey,
	resin,
	soft
}

/// <summary>
/// Picks the break sound of a soft block; none picks one at random.
/// </summary>
public enum SoftType {
	none,
	grass,
	brush,
	flower,
	shroom,
	cactus,
	vase,
	log,
	splat
}

/// <summary>
/// What Holder_Instantiator is placing: an ant, a block, or (none) an item. Ant and block meshes
/// are collected for baking.
/// </summary>
public enum ObjectType {
	none,
	antType,
	blockType
}

/// <summary>
/// The weapon whose plant and explode events drive a UI_EB_Progress_Fill bar.
/// </summary>
public enum WeaponType {
	none,
	flyHead,
	bugLeg,
	spinneret
}

/// <summary>
/// The direction a blast or splat box stretches: horizontal along x, vertical along z.
/// </summary>
public enum Axis {
	horizontal,
	vertical
}
