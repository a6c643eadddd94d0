/*
 * Plays the level-1 scene through the Play host and checks how bombs, mines, webs, splat blocks,
 * sweets, the exit and blast range behave. Each test starts a fresh world, moves the clock forward
 * in simulated seconds, and places pooled prefabs or blasts on grid cells. Cells are addressed by
 * (row, col): At turns them into world positions, and Active and Closed turn them into cell
 * indices.
 */
using System.Linq;
using MyDataStorage;
using UnityEngine;
using Xunit;

// Bombs, blasts, blocks, traps, splats, sweets and the exit, played on level 1 (11 x 11; the hero
// starts at row 9, col 1; hard blocks on even rows and cols; row 7 is an open lane).
public class ItemTests
{
	/// <summary>
	/// Each access builds a new MySingleton. Game state is read through it, the same way
	/// Play.Started hands one back.
	/// </summary>
	static MySingleton S { get { return new MySingleton(); } }

	/// <summary>
	/// Gives the centre of a cell: col goes on x and row goes on z, so At(7, 2) is (2.5, 0, 7.5).
	/// Play.Blast casts these back to (row 7, col 2).
	/// </summary>
	static Vector3 At(int row, int col)
	{
		return new Vector3(col + 0.5f, 0f, row + 0.5f);
	}

	static T Active<T>(int row, int col) where T : Component
	{
		// Returns the first active component whose cell index is row * 11 + col, using level 1's
		// 11 columns. For example, (9, 7) gives 106. Returns null when none is found.
		return Object.FindObjectsOfType<T>().FirstOrDefault(c => c.gameObject.activeInHierarchy && S.GetCellIndex(c.transform.position) == row * 11 + col);
	}

	static bool Closed(int row, int col)
	{
		// Uses the same row * 11 + col index as Active, so it only matches level 1's board.
		return S.IfCellClose(row * 11 + col);
	}

	[Fact]
	public void FlyHeadBombCountsDownBreaksTheBlockBesideItAndRefills()
	{
		Play.Start();
		Play.Run(3.5f);
		Play.Stick(1, 0);
		// Stands against the block, so the bomb's blast reaches col 7.
		Play.Run(3.5f); // against the soft block at col 7
		Play.Press("FlyHead");
		Assert.Equal("0", Play.Label("FlyHead Count"));
		// Steps left and then down, out of the bomb's row before it goes off.
		Play.Stick(-1, 0);
		Play.Run(0.6f);
		Play.Stick(0, -1);
		Play.Run(0.6f);
		Play.Stick(0, 0);
		Assert.Single(Play.Spawned("ProtoType Fly"));
		// The planted count falls back to 0 once the bomb has gone off.
		Assert.True(Play.RunUntil(() => S.FlyHeadPlanted == 0, 2.5f));
		Play.Run(0.6f);
		Assert.Null(Active<Obstacle_Box>(9, 7));
		Assert.False(Closed(9, 7));
		Assert.Equal("1", Play.Label("FlyHead Count"));
		Assert.False(S.IsHeroDead);
	}

	[Fact]
	public void SoftBlocksBreakIntoTheirItemAndSplatAndResinNeedsTwoBlasts()
	{
		Play.Start();
		Play.Run(1f);
		// The honey block at (7, 3) is set to drop a candy. The resin block goes two rows below
		// it.
		Play.Put("Blocks", "Splat Honey Block", 7, 3).GetComponent<Obstacle_Box>().SetItemOutput("Candy 1");
		Play.Put("Blocks", "Splat Resin Block", 5, 3);
		// A blast centred at col 2 reaches col 3 with its horizontal arm.
		Play.Blast(At(7, 2));
		Play.Blast(At(5, 2));
		Play.Run(0.6f);
		Assert.Null(Active<Obstacle_Box>(7, 3));
		Assert.NotNull(Active<Item_Attainable_Collider>(7, 3));
		Item_Explosion_Splat[] splats = Object.FindObjectsOfType<Item_Explosion_Splat>().Where(x => x.gameObject.activeInHierarchy).ToArray();
		Assert.Equal(2, splats.Length);
		Assert.All(splats, x => Assert.Equal(SplatType.slow, x.splatType));
		Transform row = splats.Single(x => x.axis == Axis.horizontal).transform;
		// The horizontal splat spans cols 2 to 4, so its centre is at x = 3.5 and its width is 3.
		Assert.Equal(3.5f, row.position.x, 3);
		Assert.Equal(3f, row.localScale.x);
		Assert.Equal(3f, splats.Single(x => x.axis == Axis.vertical).transform.localScale.z);
		// The resin block only burns at the first blast.
		Assert.True(Active<Obstacle_Box>(5, 3).isHit);
		Assert.Single(Play.Spawned("Burning"));
		Play.Run(0.6f);
		Play.Blast(At(5, 2));
		Play.Run(0.6f);
		Assert.Null(Active<Obstacle_Box>(5, 3));
		Assert.Empty(Play.Spawned("Burning"));
		// Reused, the broken block shows again; burning, then broken at once (a charging ant), its fire goes.
		Obstacle_Box resin = Play.Put("Blocks", "Splat Resin Block", 7, 3).GetComponent<Obstacle_Box>();
		// The pooled block was despawned broken, and spawning it again shows its mesh.
		Assert.True(resin.ChildMeshObject().renderer.enabled);
		Play.Blast(At(7, 2));
		Play.Run(0.6f);
		resin.InstantDestroyObject();
		Assert.Empty(Play.Spawned("Burning"));
	}

	[Fact]
	public void AcidSplatSetsOffBombAndMineArmsWebAndSplatsVanish()
	{
		Play.Start();
		Play.Run(1f);
		// The lemon block's acid splat covers the bomb at (7, 4), the mine at (8, 3) and the web
		// at (6, 3).
		Play.Put("Blocks", "Splat Lemon Block", 7, 3);
		Play.Put("Objects", "ProtoType Fly", 7, 4);
		Play.Put("Objects", "ProtoType Bug", 8, 3);
		Item_Trap_Spinneret web = Play.Put("Objects", "ProtoType Spinneret", 6, 3).GetComponent<Item_Trap_Spinneret>();
		Play.Blast(At(7, 2));
		Play.Run(0.7f);
		Assert.Empty(Play.Spawned("ProtoType Fly"));
		Assert.Empty(Play.Spawned("ProtoType Bug"));
		Assert.True(web.trapSetted && web.playerTrigger);
		Assert.Equal(2, Play.Spawned("Splat Box Hor").Count + Play.Spawned("Splat Box Ver").Count);
		// After 11 more seconds, both splat boxes have gone.
		Play.Run(11f);
		Assert.Empty(Play.Spawned("Splat Box Hor"));
		Assert.Empty(Play.Spawned("Splat Box Ver"));
	}

	[Fact]
	public void BugLegMineGoesOffUnderAnAntAndBreaksTheBlockBeside()
	{
		// Ability levels of 2 for mines and spinnerets, in the order given in Play.Start.
		Play.Start(1, new[] { 1, 1, 1, 2, 2, 1 });
		Play.Run(4.6f);
		Play.Press("BugLeg");
		Assert.Equal(1, S.BugLegPlanted);
		Play.Stick(1, 0);
		Play.Run(1.5f);
		Play.Stick(0, 0);
		// The new block sits beside the mine, which lies at the hero's start cell (9, 1).
		Play.Put("Blocks", "Soft Block Grass 1", 9, 2);
		AI_Locomotion ant = Object.FindObjectsOfType<AI_Locomotion>().First(a => a.gameObject.activeInHierarchy);
		// The ant is moved straight onto the mine's cell.
		ant.transform.position = At(9, 1);
		Play.Run(1f);
		Assert.Equal(0, S.BugLegPlanted);
		Assert.Null(Active<Obstacle_Box>(9, 2));
		Assert.True(ant.life <= 0);
	}

	[Fact]
	public void SpinneretWebTrapsTheFirstAntAndTwoBlastHitsBreakAWeb()
	{
		Play.Start(1, new[] { 1, 1, 1, 2, 2, 1 });
		Play.Run(4.6f);
		Play.Press("Spinneret");
		Assert.Equal(1, S.SpinneretPlanted);
		Play.Stick(1, 0);
		Play.Run(1.5f);
		Play.Stick(0, 0);
		AI_Locomotion ant = Object.FindObjectsOfType<AI_Locomotion>().First(a => a.gameObject.activeInHierarchy);
		// The ant is moved onto the web's cell, where the hero planted it at the start.
		ant.transform.position = At(9, 1);
		Play.Run(1.5f);
		Assert.True(ant.isOnTrap);
		Assert.Equal(0, S.SpinneretPlanted);

		// A web takes two blast hits: the second once the first one's half-second grace is over.
		Play.Put("Objects", "ProtoType Spinneret", 7, 3);
		Play.Blast(At(7, 2));
		// At 0.4 s the web is still there. By 0.7 s it is gone.
		Play.Run(0.4f);
		Assert.Single(Play.Spawned("ProtoType Spinneret"));
		Play.Run(0.3f);
		Assert.Empty(Play.Spawned("ProtoType Spinneret"));
	}

	[Fact]
	public void SweetsAreTakenAfterAQuarterSecondAndBlastedOnlyAfterOneSecond()
	{
		Play.Start();
		Play.Run(4.6f);
		// The candy goes at the hero's start cell, so pickup depends only on time.
		Transform candy = Play.Put("Items", "Candy 1", 9, 1); // under the hero
		Play.Run(0.2f);
		Assert.Equal(0, S.SweetsPickCount);
		Play.Run(0.3f);
		Assert.Equal(1, S.SweetsPickCount);
		Assert.NotEqual("0", Play.Label("Sweets Label"));
		Play.Run(1.5f);
		Assert.False(candy.gameObject.activeSelf);
		Assert.Same(candy, Play.Put("Items", "Candy 1", 7, 3)); // back in the pool, spawned again
		Play.Run(0.5f);
		// The candy has been out for 0.5 s, so this blast leaves it.
		Play.Blast(At(7, 2));
		Play.Run(1.2f);
		Assert.True(candy.gameObject.activeSelf);
		// The candy is now past one second old, so this blast takes it.
		Play.Blast(At(7, 4));
		Play.Run(0.1f);
		Assert.False(candy.gameObject.activeSelf);
	}

	[Fact]
	public void ExitAppearsFromItsBlockAndOpensWhenNoEnemyIsLeft()
	{
		Play.Start();
		Play.Run(5f);
		Obstacle_Box block = Object.FindObjectsOfType<Obstacle_Box>().Single(b => b.itemOutput == "ExitHole");
		Vector3 cell = block.transform.position;
		// A horizontal blast on the exit block's own cell breaks it open.
		Play.Put("Objects", "Explosion Collada Hor Hero", S.GetRow(S.GetCellIndex(cell)), S.GetCol(S.GetCellIndex(cell)));
		Play.Run(0.6f);
		Floor_Exit exit = Object.FindObjectsOfType<Floor_Exit>().Single(e => e.gameObject.activeInHierarchy);
		Assert.Equal(S.GetCellIndex(cell), S.GetCellIndex(exit.transform.position));
		// A blast goes on each live ant's cell so that the enemy count can reach 0.
		foreach (AI_Locomotion ant in Object.FindObjectsOfType<AI_Locomotion>().Where(a => a.gameObject.activeInHierarchy)) {
			Play.Put("Objects", "Explosion Collada Hor Hero", S.GetRow(S.GetCellIndex(ant.transform.position)), S.GetCol(S.GetCellIndex(ant.transform.position)));
		}
		Play.Run(1f);
		Assert.Empty(Play.Spawned("Pointer"));
		Assert.True(Play.RunUntil(() => S.EnemyCount <= 0, 5f));
		Play.Run(0.6f);
		Assert.Single(Play.Spawned("Pointer"));
		Assert.Single(Play.Spawned("Hole Aura"));
		// The pointer plays its spawn clip by itself, then loops idle on the Particles layer.
		Transform arrow = Play.Spawned("Pointer")[0].transform.Find("FBX_Pointer 1");
		Assert.True(Play.RunUntil(() => arrow.animation.IsPlaying("idle"), 1f));
		Assert.Equal(LayerMask.NameToLayer("Particles"), arrow.gameObject.layer);
	}

	[Fact]
	public void BlastRangeStopsBeforeHardBlocksTakesTheFirstClosedCellAndEndsAtTheBoardEdge()
	{
		// Bomb range 3, in the third ability slot.
		Play.Start(1, new[] { 1, 1, 3, 1, 1, 1 });
		Play.Run(1f);
		Play.Put("Blocks", "Soft Block Grass 1", 7, 4);
		Play.Put("Blocks", "Soft Block Grass 1", 7, 5);
		Play.Blast(At(7, 2));
		Play.Blast(At(10, 3));
		Play.Run(0.1f);
		// Ordering by z puts the row-7 blast first and the row-10 blast second.
		Transform[] hor = Play.Spawned("Explosion Collada Hor Hero").Select(g => g.transform).OrderBy(t => t.position.z).ToArray();
		Transform[] ver = Play.Spawned("Explosion Collada Ver Hero").Select(g => g.transform).OrderBy(t => t.position.z).ToArray();
		// Row 7: the border stops it on the left, the first soft block is the last cell on the right.
		Assert.Equal(4f, hor[0].localScale.x);
		// Cols 1 to 4 are covered: col 0 stops it, and the soft block at col 4 is the last cell.
		// Width 4 has its centre at x = 3.
		Assert.Equal(3f, hor[0].position.x, 3);
		// Column 2 has hard blocks above and below.
		Assert.Equal(1f, ver[0].localScale.z);
		// From the top row only downwards.
		Assert.Equal(4f, ver[1].localScale.z);
		// Rows 7 to 10 are covered, so the centre is at z = 9.
		Assert.Equal(9f, ver[1].position.z, 3);
		Play.Run(0.6f);
		Assert.Null(Active<Obstacle_Box>(7, 4));
		// The blast ended at col 4, so the block at col 5 is untouched.
		Assert.NotNull(Active<Obstacle_Box>(7, 5));

		// Column 9 passes cells 53 and 86, where two ants started, once they have walked off.
		Assert.True(Play.RunUntil(() => Active<AI_Locomotion>(4, 9) == null && Active<AI_Locomotion>(7, 9) == null, 10f));
		Play.Blast(At(6, 9));
		Play.Run(0.1f);
		// Col 9 is odd, so it has no hard blocks. Range 3 from row 6 covers rows 3 to 9, which is
		// 7 cells.
		Assert.Equal(7f, Play.Spawned("Explosion Collada Ver Hero").Single(g => g.transform.position.x == 9.5f).transform.localScale.z);
	}

	[Fact]
	public void BombBlastHurtsAntsAndSetsOffAnotherBomb()
	{
		Play.Start(1, new[] { 1, 2, 1, 1, 1, 1 });
		Play.Run(4.6f);
		Play.Press("FlyHead");
		Play.Stick(1, 0);
		Play.Run(0.5f);
		Play.Stick(0, 0);
		// The second bomb lies within range of the first, so the first blast sets it off.
		Play.Press("FlyHead"); // one cell on, inside the first bomb's blast
		Assert.Equal(2, S.FlyHeadPlanted);
		AI_Locomotion ant = Object.FindObjectsOfType<AI_Locomotion>().First(a => a.gameObject.activeInHierarchy);
		// Waits for the first bomb to go.
		Assert.True(Play.RunUntil(() => S.FlyHeadPlanted < 2, 3f));
		ant.transform.position = At(9, 3);
		Play.Run(0.1f);
		// Both bombs are gone within 0.1 s, which shows the chain.
		Assert.Equal(0, S.FlyHeadPlanted);
		Play.Run(0.5f);
		Assert.True(ant.life <= 0);
	}

	[Fact]
	public void AReusedAntBlastStillBreaksBlocks()
	{
		Play.Start();
		Play.Run(1f);
		Play.Put("Blocks", "Soft Block Grass 1", 7, 3);
		// The mine's blast at col 2 reaches the soft block at col 3.
		Transform blast = Play.Put("Objects", "Explosion Collada BugLeg", 7, 2);
		Play.Run(1.2f);
		Assert.Null(Active<Obstacle_Box>(7, 3));
		Play.Put("Blocks", "Soft Block Grass 1", 7, 5);
		// The pool hands back the same blast transform for its second use.
		Assert.Same(blast, Play.Put("Objects", "Explosion Collada BugLeg", 7, 4));
		Play.Run(0.6f);
		Assert.Null(Active<Obstacle_Box>(7, 5));
	}
}
