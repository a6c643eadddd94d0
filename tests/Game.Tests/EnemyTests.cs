using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MyDataStorage;
using UnityEngine;
using Xunit;

// The enemy ants through the scene: activation, wander, chase, avoid, damage and death, splats, web.
public class EnemyTests
{
	[Fact]
	public void MapAntsStartAtTheLevelStartAndWaveAntsAfterTheirSummon()
	{
		// Level 1 holds three map ants that stay idle (BehaviourState.none) at 3 s, are all active
		// by 8 s, and at least one has moved.
		Play.Start(1);
		Play.Run(3f);
		List<AI_Locomotion> ants = Enemy.Ants();
		Assert.Equal(3, ants.Count);
		Assert.All(ants, a => Assert.Equal(BehaviourState.none, a.behaviourState));
		Vector3[] start = ants.Select(a => a.transform.position).ToArray();
		Play.Run(5f);
		Assert.All(ants, a => Assert.NotEqual(BehaviourState.none, a.behaviourState));
		Assert.Contains(ants, a => !start.Contains(a.transform.position));

		// Level 13 has no map ants; its ants arrive only from a wave within 20 s.
		Play.Start(13);
		Play.Run(8f);
		Assert.Empty(Enemy.Ants());
		Assert.True(Play.RunUntil(() => Enemy.Ants().Any(a => a.behaviourState != BehaviourState.none), 20f));

		// An ant turned a little short of a full turn starts heading up.
		Play.Start(1);
		Play.Run(1f);
		AI_Locomotion ant = Enemy.Place("Black", 5, 7, 330);
		Assert.True(Play.RunUntil(() => ant.behaviourState != BehaviourState.none, 5f));
		Assert.Equal(DirectionState.up, ant.directionState);
	}

	[Fact]
	public void WanderingAntsKeepToOpenCellsAndTurnFromABomb()
	{
		Play.Start(1);
		Play.Run(1f);
		AI_Locomotion black = Enemy.Place("Black", 5, 7, 90);
		Play.Run(3.5f);
		// Only the boxes still active count as blocked cells.
		HashSet<int> blocks = new HashSet<int>(UnityEngine.Object.FindObjectsOfType<Obstacle_Box>()
			.Where(b => b.gameObject.activeInHierarchy).Select(b => Enemy.Grid().GetCellIndex(b.transform.position)));
		// Put gets the row before the column (see Splat); the bomb sits in the cell centred at
		// (7.5, 0, 7.5).
		Play.Put("Objects", "ProtoType Fly", 7, 7);
		int bombCell = Enemy.Grid().GetCellIndex(new Vector3(7.5f, 0f, 7.5f));
		HashSet<int> visited = new HashSet<int>();
		for (float t = 0; t < 20f; t += Simulation.FixedStep) {
			Simulation.Step();
			foreach (AI_Locomotion ant in Enemy.Ants().Where(a => a.behaviourState != BehaviourState.none)) {
				int cell = Enemy.Grid().GetCellIndex(ant.transform.position);
				Assert.DoesNotContain(cell, blocks);
				Assert.NotEqual(DirectionState.none, ant.directionState);
				visited.Add(cell);
			}
			// For its first 2.5 s the black ant heading right must turn away before entering the
			// bomb cell.
			if (t < 2.5f) {
				Assert.NotEqual(bombCell, Enemy.Grid().GetCellIndex(black.transform.position));
			}
		}
		// More than 20 distinct cells shows the ants actually roam rather than hover.
		Assert.True(visited.Count > 20);
	}

	[Fact]
	public void AnAggressiveAntChasesTheHeroItSeesThenIdles()
	{
		Play.Start(1);
		Play.Run(1f);
		AI_Locomotion fire = Enemy.Place("Fire", 6, 9, 270);
		Play.Run(4.5f);
		// Half a second of stick to the right brings the hero into the ant's sight before it
		// stops.
		Play.Stick(1, 0);
		Play.Run(0.5f);
		Play.Stick(0, 0);
		Assert.True(Play.RunUntil(() => fire.behaviourState == BehaviourState.chaser, 2f));
		Assert.True(Play.RunUntil(() => !Play.Hero().transform.Find("HeroCollider").collider.enabled, 3f));
		Assert.True(Play.RunUntil(() => fire.behaviourState == BehaviourState.idle, 6f));
	}

	[Fact]
	public void AnAntTurnsBackFromABombPlantedInItsSight()
	{
		Play.Start(1);
		Play.Run(1f);
		AI_Locomotion black = Enemy.Place("Black", 6, 9, 270);
		Play.Run(4.5f);
		Play.Stick(1, 0);
		Play.Run(0.5f);
		Play.Stick(0, 0);
		Assert.True(Play.RunUntil(() => black.behaviourState == BehaviourState.wander && black.directionState == DirectionState.left, 2f));
		// No run between planting and checking: the ant must turn in the same call.
		Play.Press("FlyHead");
		Assert.Equal(DirectionState.right, black.directionState);
	}

	[Fact]
	public void BlastsCostLivesAndKillAntsThatThenLeaveSoulAndCountOnTheHud()
	{
		Play.Start(1);
		Play.Run(1f);
		AI_Locomotion big = Enemy.Place("BigHead", 5, 7, 90);
		Play.Run(5f);
		Play.Blast(big.transform.position);
		Play.Run(0.1f);
		Assert.Equal(3, big.life);
		Play.Blast(big.transform.position);
		Play.Run(0.1f);
		Assert.Equal(3, big.life);

		// The black ant with the lowest z is the one the blast targets.
		AI_Locomotion black = Enemy.Ants().Where(a => a.name == "Black(Clone)").OrderBy(a => a.transform.position.z).First();
		int count = Enemy.Singleton.EnemyCount;
		Play.Blast(black.transform.position);
		Play.Run(0.1f);
		Assert.Equal(0, black.life);
		Assert.True(Play.RunUntil(() => !black.gameObject.activeSelf, 4f));
		Assert.Equal(count - 1, Enemy.Singleton.EnemyCount);
		// Killing one ant moves the HUD counter to "1 / 3".
		Assert.Equal("1 / 3", Play.Label("Ants Label"));
		Assert.Single(Play.Spawned("Soul Black"));
		Assert.True(big.gameObject.activeSelf);
	}

	[Fact]
	public void HoneySlowsAnAntAndOdorKillsItAfterThreeSeconds()
	{
		Play.Start(1);
		Play.Run(1f);
		AI_Locomotion black = Enemy.Place("Black", 5, 7, 90);
		Play.Run(5f);
		Enemy.Splat(black.transform.position, SplatType.slow);
		Play.Run(0.5f);
		// Honey halves the ant's speed.
		Assert.Equal(0.5f, black.m_steeringAgent.splatSpeedController);

		Play.Start(1);
		Play.Run(1f);
		black = Enemy.Place("Black", 5, 7, 90);
		Play.Run(5f);
		Enemy.Splat(black.transform.position, SplatType.deadly);
		// After 2 s in odor the ant still has its collider; it is gone within the next 2 s, so
		// death comes at about 3 s.
		Play.Run(2f);
		Assert.True(black.aiCollider.collider.enabled);
		Assert.True(Play.RunUntil(() => !black.aiCollider.collider.enabled, 2f));
		Assert.True(Play.RunUntil(() => !black.gameObject.activeSelf, 4f));
	}

	[Fact]
	public void AWebHoldsAnAntUntilItEndsALeafCutterCutsFreeAndAHitFreesForTwoLives()
	{
		AI_Locomotion black = Enemy.Webbed("Black");
		Vector3 at = black.transform.position;
		Play.Run(3f);
		Assert.True(black.isOnTrap);
		// A trapped ant stays within 0.1 of where it was caught.
		Assert.True(Vector3.Distance(at, black.transform.position) < 0.1f);
		Assert.Single(Play.Spawned("AntPointer"));
		Assert.True(Play.RunUntil(() => !black.isOnTrap, 2f));

		AI_Locomotion cutter = Enemy.Webbed("LeafCutter");
		// A leaf cutter frees itself within 2.5 s.
		Assert.True(Play.RunUntil(() => !cutter.isOnTrap, 2.5f));

		AI_Locomotion big = Enemy.Webbed("BigHead");
		Play.Blast(big.transform.position);
		Play.Run(0.1f);
		// A blast frees a webbed BigHead and costs it one life.
		Assert.False(big.isOnTrap);
		Assert.Equal(2, big.life);
	}
}

// Helpers for the enemy tests: place ants, splats and webs on level cells.
static class Enemy
{
	public static MySingleton Singleton { get { return new MySingleton(); } }

	public static SimpleAI.Navigation.PathGrid Grid()
	{
		return Singleton.GetPathGridComponent().PathGrid;
	}

	public static List<AI_Locomotion> Ants()
	{
		return UnityEngine.Object.FindObjectsOfType<AI_Locomotion>().Where(a => a.gameObject.activeInHierarchy).ToList();
	}

	/// <summary>Spawns an ant facing yaw; placed before the level start, the start activates it.</summary>
	public static AI_Locomotion Place(string kind, int col, int row, float yaw)
	{
		Transform ant = PoolManager.Pools["Ants"].Spawn(PoolManager.Pools["Ants"].prefabs[kind],
			new Vector3(col + 0.5f, 0f, row + 0.5f), Quaternion.Euler(0f, yaw, 0f));
		// Ants placed here are counted like the level's own, so a kill lowers EnemyCount by one.
		Singleton.EnemyCount++;
		return ant.GetComponent<AI_Locomotion>();
	}

	public static void Splat(Vector3 position, SplatType type)
	{
		Vector3 cell = Grid().GetNearestCellCenter(position);
		foreach (string name in new[] { "Splat Box Hor", "Splat Box Ver" }) {
			// cell.z goes first: Put takes the row before the column. Both boxes get distance 3
			// and last 10 s.
			Play.Put("Objects", name, (int)cell.z, (int)cell.x).GetComponent<Item_Explosion_Splat>()
				.SetDistanceAndTypeAndDurationOfSplat(3, 3, type, 10f);
		}
	}

	/// <summary>Level 1 with an ant of that kind walking right along row 7 into a web; returns it trapped.</summary>
	public static AI_Locomotion Webbed(string kind)
	{
		Play.Start(1);
		Play.Run(1f);
		AI_Locomotion ant = Place(kind, 5, 7, 90);
		Play.Run(3.5f);
		Play.Put("Objects", "ProtoType Spinneret", 7, 7);
		Assert.True(Play.RunUntil(() => ant.isOnTrap, 4f));
		// One more second so the trap has settled before the ant is returned.
		Play.Run(1f);
		return ant;
	}
}
