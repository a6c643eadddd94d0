using System;
using System.Collections.Generic;
using System.Linq;
using MyDataStorage;
using UnityEngine;
using Xunit;

// The hero's jobs (Player_Control, Player_Collider_Child, Player_Animation) played through the game
// scene with the virtual joystick and buttons. Level 1's hero starts at cell (1, 9), moving 2 cells a
// second with boots level 1.
public class HeroTests : IDisposable
{
	readonly List<string> events = new List<string>();
	/// <summary>Listens to the level's events; Play.Start drops every earlier handler.</summary>
	void Listen()
	{
		MySingleton.OnLevelStart += () => events.Add("start");
		MySingleton.OnHeroDied += () => events.Add("died");
		MySingleton.OnLevelReset += n => events.Add("reset " + n);
		MySingleton.OnScoreSystem += () => events.Add("score");
		MySingleton.OnLevelFinished += () => events.Add("finished");
		MySingleton.OnReadyTxtFx += () => events.Add("ready");
		MySingleton.OnGoTxtFx += () => events.Add("go");
		MySingleton.OnDoZoom += zoomOut => events.Add(zoomOut ? "zoom out" : "zoom in");
	}

	public void Dispose()
	{
		Simulation.Reset();
	}

	static MySingleton Game { get { return new MySingleton(); } }

	static Vector3 At { get { return Play.Hero().transform.position; } }

	/// <summary>Starts the level and runs until the hero has control.</summary>
	void Begin(int level = 1, int[] abilities = null)
	{
		Play.Start(level, abilities);
		Listen();
		Assert.True(Play.RunUntil(() => events.Contains("start"), 6f));
		Play.Run(0.1f);
	}

	static void Walk(float x, float y, float seconds)
	{
		Play.Stick(x, y);
		Play.Run(seconds);
		Play.Stick(0f, 0f);
		Play.Run(0.04f);
	}

	/// <summary>A splat on a cell, as a broken splat block lays it.</summary>
	static void Splat(SplatType type, float x, float z)
	{
		Transform prefab = PoolManager.Pools["Objects"].prefabs["Splat Box Hor"];
		Transform splat = PoolManager.Pools["Objects"].Spawn(prefab, new Vector3(x, 0.5f, z), prefab.rotation);
		splat.GetComponent<Item_Explosion_Splat>().SetDistanceAndTypeAndDurationOfSplat(1, 1, type, 30f);
		Play.Run(0.1f);
	}

	[Fact]
	public void SpawnZoomsRaisesReadyGoAndLevelStartThenGivesControl()
	{
		Play.Start();
		Listen();
		Play.Stick(1f, 0f);
		Assert.True(Play.RunUntil(() => events.Contains("start"), 6f));
		Assert.Equal(new[] { "zoom in", "zoom out", "ready", "go", "start" }, events);
		Assert.InRange(At.x, 1.5f, 1.6f);
		string clock = Play.Label("Time Label");
		Play.Run(1.5f);
		Assert.True(At.x > 3f);
		Assert.NotEqual(clock, Play.Label("Time Label"));
	}

	[Fact]
	public void WalkKeepsToTheLaneStopsAtBlocksAndIdlesInTheDeadZone()
	{
		Begin();
		Walk(0.15f, -0.1f, 1f);
		Assert.Equal(new Vector3(1.5f, 0f, 9.5f), At);
		// The stronger axis moves; the weaker one only pulls to the lane centre. The soft block at
		// column 7 stops the hero.
		Walk(1f, -0.6f, 4f);
		Assert.InRange(At.x, 6.5f, 7f);
		Assert.Equal(9.5f, At.z, 3);
		// Off the lane centre, going down pulls the hero back onto column 5.
		Walk(-1f, 0f, 0.4f);
		Walk(0.3f, -1f, 1f);
		Assert.InRange(At.x, 5.45f, 5.6f);
		Assert.InRange(At.z, 7.4f, 8f);
	}

	[Fact]
	public void FlyHeadPlantsOnceACellUpToTheMaximum()
	{
		Begin(1, new[] { 1, 2, 1, 1, 1, 1 });
		Assert.Equal("2", Play.Label("FlyHead Count"));
		Play.Press("FlyHead");
		Play.Press("FlyHead");
		Assert.Equal(1, Game.FlyHeadPlanted);
		Assert.Equal(new Vector3(1.5f, 0f, 9.5f), Play.Spawned("ProtoType Fly").Single().transform.position);
		Assert.Equal("1", Play.Label("FlyHead Count"));
		Walk(0f, -1f, 1f);
		Play.Press("FlyHead");
		Walk(1f, 0f, 1f);
		Play.Press("FlyHead");
		Assert.Equal(2, Game.FlyHeadPlanted);
		Assert.Equal(2, Play.Spawned("ProtoType Fly").Count);
		Assert.Equal("0", Play.Label("FlyHead Count"));
	}

	[Fact]
	public void BugLegAndSpinneretPlantBelowTheirLevelMinusOneOnFreeCells()
	{
		Begin(1, new[] { 1, 1, 1, 2, 2, 1 });
		Play.Press("BugLeg");
		Play.Press("Spinneret");
		Assert.Equal(1, Game.BugLegPlanted);
		Assert.Equal(0, Game.SpinneretPlanted);
		Walk(0f, -1f, 1f);
		Play.Press("BugLeg");
		Play.Press("Spinneret");
		Assert.Equal(1, Game.BugLegPlanted);
		Assert.Equal(1, Game.SpinneretPlanted);
		Assert.Single(Play.Spawned("ProtoType Bug"));
		Assert.Equal(new Vector3(1.5f, 0f, 7.5f), Play.Spawned("ProtoType Spinneret").Single().transform.position);
		Assert.Equal("0", Play.Label("BugLeg Count"));
	}

	[Fact]
	public void WalkingOntoACandyEatsItForTwentyFivePoints()
	{
		Begin();
		Walk(0f, -1f, 1f);
		Walk(1f, 0f, 4f);
		Walk(0f, -1f, 1f);
		Walk(-1f, 0f, 0.5f);
		Assert.Equal(25, Game.TotalSweets);
		Assert.Equal(1, Game.SweetsPickCount);
		Assert.Equal("25", Play.Label("Sweets Label"));
	}

	[Fact]
	public void HoneySlowsWhileOnItAndAMomentAfterAndAcidMarksTheSteps()
	{
		Begin();
		Player_Control hero = Play.Hero().GetComponent<Player_Control>();
		Splat(SplatType.slow, 3.5f, 9.5f);
		Splat(SplatType.acid, 1.5f, 7.5f);
		Walk(1f, 0f, 1f);
		Assert.Equal(0.5f, hero.speedController);
		Walk(-1f, 0f, 1f);
		Assert.Equal(0.5f, hero.speedController);
		Play.Run(1.2f);
		Assert.Equal(1f, hero.speedController);
		Walk(0f, -1f, 1f);
		Assert.True(hero.isOnAcid);
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<AudioSource>(), source => source.clip.name == "footStep acid");
		Walk(0f, 1f, 1f);
		Assert.False(hero.isOnAcid);
		// Killed while slowed and spawned again, the hero is slowed by honey once more.
		Walk(1f, 0f, 1f);
		Play.Blast(At);
		Assert.True(Play.RunUntil(() => Game.IsHeroDead, 1f));
		PoolManager.Pools["Ants"].Despawn(hero.transform);
		Play.Put("Ants", "Hero", 9, 1);
		Assert.True(Play.RunUntil(() => events.Count(e => e == "start") == 2, 6f));
		Walk(1f, 0f, 1f);
		Assert.Equal(0.5f, hero.speedController);
	}

	[Fact]
	public void OdorDrainsTheBarRefillsOnLeavingAndKillsAfterThreeSeconds()
	{
		Begin();
		Splat(SplatType.deadly, 1.5f, 7.5f);
		UILabel odor = UnityEngine.Object.FindObjectsOfType<UILabel>().First(l => l.name == "Odor Label");
		UIFillProgressBar bar = odor.transform.parent.GetComponent<UIFillProgressBar>();
		Walk(0f, -1f, 1f);
		Assert.True(Play.RunUntil(() => odor.text == "1", 1f));
		Assert.Equal(Color.green, odor.color);
		Assert.Equal(1f, bar.ValueF);
		Assert.True(Play.RunUntil(() => odor.color.Equals(Color.yellow), 0.6f));
		Walk(0f, 1f, 1f);
		Play.Run(2f);
		Assert.Equal("", odor.text);
		Assert.Equal(0f, bar.ValueF);
		Assert.Equal("walk1", Play.Hero().GetComponent<Player_Control>().animationWalk);
		Walk(0f, -1f, 1f);
		Assert.True(Play.RunUntil(() => Game.IsHeroDead, 3f));
		Play.Run(0.1f);
		Assert.Equal(new[] { "died", "reset 1" }, events.Skip(5));
	}

	[Fact]
	public void AWebCatchesTheHeroAfterItWalkedOffOrWhenAcidArmsIt()
	{
		Begin(1, new[] { 1, 1, 1, 1, 3, 3 });
		Play.Press("Spinneret");
		Walk(0f, -1f, 0.5f);
		Play.Run(1.5f);
		Walk(0f, 1f, 0.5f);
		// Trapped for (3 + 1) s and pulled into the web; the countdown shows from the third second.
		Play.Run(2.5f);
		Assert.Equal("* 2 *", Play.Label("AntPointer(Clone)"));
		Vector3 trapped = At;
		Walk(0f, -1f, 0.5f);
		Assert.Equal(trapped, At);
		Play.Run(1f);
		Walk(0f, -1f, 1f);
		Assert.True(At.z < trapped.z - 1f);
		// A fresh web under the hero, armed by acid, catches at once.
		Play.Press("Spinneret");
		Splat(SplatType.acid, At.x, At.z);
		trapped = At;
		Walk(0f, -1f, 1f);
		Assert.InRange(trapped.z - At.z, -0.2f, 0.2f);
	}

	[Fact]
	public void AnExplosionKillsOnceStopsTheClockAndTheInput()
	{
		Begin();
		Play.Press("FlyHead");
		Assert.True(Play.RunUntil(() => Game.IsHeroDead, 4f));
		Play.Run(0.1f);
		string clock = Play.Label("Time Label");
		Vector3 dead = At;
		Animation animation = Play.Hero().GetComponentInChildren<Animation>();
		Assert.Contains(new[] { "death1", "death2", "death3" }, clip => animation.IsPlaying(clip));
		Walk(1f, 0f, 2f);
		Assert.Equal(dead, At);
		Assert.Equal(clock, Play.Label("Time Label"));
		Assert.Equal(new[] { "died", "reset 0" }, events.Skip(5));
		// A blast in the first spawn's intro, before the input loop starts, kills as well.
		Play.Start();
		events.Clear();
		Listen();
		Assert.True(Play.RunUntil(() => events.Contains("zoom in"), 1f));
		Play.Blast(At);
		Play.Run(0.1f);
		Assert.Equal(new[] { "zoom in", "died", "reset 0" }, events);
	}

	[Fact]
	public void AnAntsTouchKillsTheHero()
	{
		Begin();
		Transform prefab = PoolManager.Pools["Ants"].prefabs["Black"];
		PoolManager.Pools["Ants"].Spawn(prefab, new Vector3(1.5f, 0f, 7.5f), prefab.rotation);
		Play.Stick(0f, -1f);
		Assert.True(Play.RunUntil(() => Game.IsHeroDead, 2f));
		Play.Run(0.1f);
		Assert.Equal(new[] { "died", "reset 0" }, events.Skip(5));
	}

	[Fact]
	public void TheOpenExitTakesTheHeroInScoresAndFinishesTheLevel()
	{
		Begin();
		// Killing the ants is the enemies' part: they count as gone, so the exit opens once it shows.
		Game.EnemyCount = 0;
		// The exit lies under the soft block at (7, 8): bomb it from (7, 7), wait in (5, 8).
		Walk(0f, -1f, 1f);
		Walk(1f, 0f, 3f);
		Play.Press("FlyHead");
		Walk(-1f, 0f, 1f);
		Walk(0f, 1f, 0.5f);
		Play.Run(5f);
		Assert.Single(Play.Spawned("ExitHole"));
		Walk(0f, -1f, 0.5f);
		Walk(1f, 0f, 1f);
		Play.Stick(0f, 1f);
		Assert.True(Play.RunUntil(() => events.Contains("score"), 15f));
		string clock = Play.Label("Time Label");
		Assert.True(Play.RunUntil(() => events.Contains("finished"), 10f));
		Assert.Equal(clock, Play.Label("Time Label"));
		Assert.Equal(new[] { "score", "finished" }, events.Skip(5));
		Assert.Single(Play.Spawned("Fireworks 3"));
		Assert.Empty(Play.Spawned("Pointer"));
		Assert.Equal(0, Game.SweetsPickCount);
		Assert.False(Game.IsHeroDead);
	}
}
