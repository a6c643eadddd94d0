using System.Collections.Generic;
using System.Linq;
using MyDataStorage;
using UnityEngine;
using Xunit;

// Holder_Instantiator's start-up as the scene starts it: the level from its data, the wave levels
// and the level clock.
public class LevelStartTests
{
	/// <summary>A property of the level data's anonymous type.</summary>
	static T Data<T>(object data, string name)
	{
		return (T)data.GetType().GetProperty(name).GetValue(data);
	}

	/// <summary>The codes of the level's map by grid cell: the data is written top row first, grid row 0 is its last row.</summary>
	static int[] MapByCell(int level)
	{
		object data = new MyLevelData().LoadLevelInfo(level);
		List<int> map = Data<List<int>>(data, "MapDataList");
		int rows = Data<int>(data, "MapDimensionRow"), cols = Data<int>(data, "MapDimensionCol");
		return Enumerable.Range(0, rows * cols).Select(i => map[(rows - 1 - i / cols) * cols + i % cols]).ToArray();
	}

	static string[] Hidden<T>(System.Func<T, string> item) where T : Component
	{
		return Object.FindObjectsOfType<T>().Where(c => c.gameObject.activeInHierarchy).Select(item)
			.Where(s => s != "").Select(s => s.Split(' ')[0]).OrderBy(s => s).ToArray();
	}

	/// <summary>Blasts the weakest ants until 15 or fewer are alive.</summary>
	static void Thin(MySingleton ms)
	{
		for (int n = 0; n < 30 && ms.EnemyCount > 15; n++) {
			Play.Blast(Object.FindObjectsOfType<AI_Locomotion>().Where(a => a.gameObject.activeInHierarchy && a.life > 0).OrderBy(a => a.life).First().transform.position);
			Play.Run(5f);
		}
	}

	/// <summary>With the hero idle, the waves before the last come (thinned by blasts whenever more than 15 ants
	/// hold one back) and leave more than 15 alive, so the last wave is held back; it is tried again until blasts
	/// thin them out. Whether it then comes.</summary>
	static bool LastWaveComesWhenAntsDie(object waves)
	{
		MySingleton ms = new MySingleton();
		List<List<int>> ants = waves.GetType().GetProperties().Where(p => p.Name != "LitterList").Select(p => (List<int>)p.GetValue(waves)).ToList();
		int last = ants.Sum(l => l.Last()), held = ants.Sum(l => l.Sum()) - last;
		for (int n = 0; n < 10 && !Play.RunUntil(() => ms.EnemyCount + ms.EnemyDied == held, 60f); n++) {
			Thin(ms);
		}
		Assert.True(ms.EnemyCount > 15);
		Play.Run(30f);
		Thin(ms);
		int alive = ms.EnemyCount;
		return Play.RunUntil(() => ms.EnemyCount == alive + last, 45f);
	}

	[Fact]
	public void LevelOneFromAFreshSaveIsBuiltFromItsData()
	{
		Play.Started(1);
		MySingleton ms = new MySingleton();
		int[] map = MapByCell(1);
		Assert.Equal(new[] { 11, 11 }, new[] { ms.CountRow, ms.CountCol });
		Assert.Equal(Enumerable.Range(0, map.Length).Where(i => map[i] == 1 || map[i] >= 31 && map[i] <= 36), ms.BlockSpaces.OrderBy(c => c));
		// The hard blocks' meshes go to the hard-block baker.
		MB2_MeshBaker hardBaker = Object.FindObjectsOfType<MeshBaker_Bake_Procedure>()[0].bakerBlocksHard;
		Assert.Equal(ms.BlockSpaces.Count, hardBaker.meshCombiner.GetObjectsInCombined().Count);

		Assert.Equal(System.Array.IndexOf(map, 10), ms.GetCellIndex(Play.Hero().transform.position));
		int ants = map.Count(c => c == 13);
		Assert.Equal(ants, Play.Spawned("Black").Count);
		Assert.Equal(new[] { ants, ants, ants }, new[] { ms.EnemyCount, ms.EnemyNumRef, ms.EnemyCap });
		Assert.Equal("0 / " + ants, Play.Label("Ants Label"));

		// Sweets {1, 1} in blocks beside the exit, {1} in ants, {1} on the floor.
		Assert.Equal(new[] { "Candy", "Cookie", "ExitHole" }, Hidden<Obstacle_Box>(b => b.itemOutput));
		Assert.Equal(new[] { "Candy" }, Hidden<AI_UponDeath>(a => a.itemOutput));
		Assert.Single(Play.Spawned("Candy 1"));
		Assert.Empty(Play.Spawned("ExitHole"));
		Assert.Equal(4, ms.SweetsPickMax);
	}

	[Fact]
	public void AWaveLevelCountsItsWavesUpFrontSummonsTheHeroThenStartsAndSummonsTheWaves()
	{
		Play.Started(13);
		MySingleton ms = new MySingleton();
		int[] map = MapByCell(13);
		Assert.DoesNotContain(10, map);
		object waves = new MyLevelData().LoadLevelInfo("RoadRage013");
		List<int> black = Data<List<int>>(waves, "BlackAntList");
		int total = black.Sum() + Data<List<int>>(waves, "FireAntList").Sum() + Data<List<int>>(waves, "CrazyAntList").Sum();
		int mapAnts = map.Count(c => c >= 11 && c <= 23), mapBlack = map.Count(c => c == 13);
		Assert.Equal(mapAnts + total, ms.EnemyNumRef);
		Assert.Equal(mapAnts + total, ms.EnemyCap);
		// No exit on a wave level until the waves are over.
		Assert.DoesNotContain("ExitHole", Hidden<Obstacle_Box>(b => b.itemOutput).Concat(Hidden<AI_UponDeath>(a => a.itemOutput)));

		Assert.NotNull(Play.Hero());
		// The summoned hero skips the level start; the instantiator raises it 3 s later, which starts the clock.
		Assert.Equal("0", Play.Label("Time Label"));
		int timer = Data<int>(new MyLevelData().LoadLevelInfo(13), "MapTimer");
		Assert.True(Play.RunUntil(() => Play.Label("Time Label") == timer.ToString(), 3.5f));

		// The first wave's black ants come out of their summons 8 to 15 s after the wave starts.
		Assert.Equal(mapAnts, ms.EnemyCount);
		Assert.True(Play.RunUntil(() => ms.EnemyCount == mapAnts + black[0], 15f));
		Assert.Equal(mapBlack + black[0], Play.Spawned("Black").Count);
		Assert.Empty(Play.Spawned("ExitHole"));

		Assert.True(LastWaveComesWhenAntsDie(waves));
		// Not 78: its pharaohs summon ants the waves do not count.
		foreach (int level in new[] { 26, 39, 52, 65 }) {
			Play.Started(level);
			Assert.True(LastWaveComesWhenAntsDie(new MyLevelData().LoadLevelInfo("RoadRage0" + level)), "level " + level);
		}
	}

	[Fact]
	public void TheClockCountsDownOnceASecondFromTheLevelTimerAndStopsOnTimeStop()
	{
		Play.Started(1);
		MySingleton ms = new MySingleton();
		Assert.True(Play.RunUntil(() => Play.Label("Time Label") == "120", 8f));
		Play.Run(3.5f);
		Assert.Equal(117, ms.TimeDuration);
		Assert.Equal("117", Play.Label("Time Label"));

		ms.RunTimeStop();
		Play.Run(3f);
		Assert.Equal(117, ms.TimeDuration);
		Assert.Equal("117", Play.Label("Time Label"));
	}
}
