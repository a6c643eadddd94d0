using System.Collections.Generic;
using System.Linq;
using MyDataStorage;
using Xunit;

public class LevelDataTests
{
	// Holder_Instantiator casts the level data to anonymous templates. Such a cast only works on the game
	// assembly's own anonymous type, so the shape is compared instead: constructor parameter names, types, order.
	static string Shape(object o)
	{
		return string.Join(", ", o.GetType().GetConstructors()[0].GetParameters().Select(p => p.ParameterType + " " + p.Name));
	}

	static T Get<T>(object o, string name)
	{
		return (T)o.GetType().GetProperty(name).GetValue(o);
	}

	[Fact]
	public void EveryLevelAndWaveHasTheShapeTheGameCastsTo()
	{
		MyLevelData data = new MyLevelData();
		List<int> l = null;
		// SpawnLevel's template.
		string level = Shape(new { MapDataList = l, SweetsBlocksList = l, SweetsAntsList = l, MapTimer = 0, MapDimensionRow = 0, MapDimensionCol = 0, SweetsLitterList = l });
		for (int n = 1; n <= 78; n++) {
			object info = data.LoadLevelInfo(n);
			Assert.Same(typeof(MyLevelData).Assembly, info.GetType().Assembly);
			Assert.Equal(level, Shape(info));
			List<int> map = Get<List<int>>(info, "MapDataList");
			Assert.Equal(Get<int>(info, "MapDimensionRow") * Get<int>(info, "MapDimensionCol"), map.Count);
			// One hero, except on the stage-end levels whose waves summon it.
			Assert.Equal(n % 13 == 0 ? 0 : 1, map.Count(c => c == 10));
			// SpawnLevel changes the lists in place, so each call gives new ones.
			Assert.NotSame(map, Get<List<int>>(data.LoadLevelInfo(n), "MapDataList"));
		}

		// The templates of PlaceLayoutInfo (13, 26), BigHeadLevelIt, OdorArmyLevelIt, BulletTrainLevelIt and
		// LordInstafireLevelIt, with the list that sets the wave count.
		var waves = new List<(int level, string counter, object shape)> {
			(13, "BlackAntList", new { BlackAntList = l, FireAntList = l, CrazyAntList = l, LitterList = l }),
			(26, "HoneyPotAntList", new { HoneyPotAntList = l, BigHeadAntList = l, LeafCutterAntList = l, LitterList = l }),
			(39, "BigHeadAntList", new { BigHeadAntList = l, LeafCutterAntList = l, LemonAntList = l, GhostAntList = l, LitterList = l }),
			(52, "OdorAntList", new { OdorAntList = l, ArmyAntList = l, BigHeadAntList = l, LeafCutterAntList = l, LemonAntList = l, GhostAntList = l, LitterList = l }),
			(65, "BulletAntList", new { BulletAntList = l, SlaveMasterAntList = l, CrazyAntList = l, BigHeadAntList = l, LeafCutterAntList = l, GhostAntList = l, ArmyAntList = l, LitterList = l }),
			(78, "PharaohAntList", new { BlackAntList = l, FireAntList = l, CrazyAntList = l, HoneyPotAntList = l, BigHeadAntList = l, LeafCutterAntList = l, LemonAntList = l, GhostAntList = l, OdorAntList = l, ArmyAntList = l, BulletAntList = l, SlaveMasterAntList = l, PharaohAntList = l, LitterList = l })
		};
		foreach (var w in waves) {
			object info = data.LoadLevelInfo("RoadRage0" + w.level);
			Assert.Same(typeof(MyLevelData).Assembly, info.GetType().Assembly);
			Assert.Equal(Shape(w.shape), Shape(info));
			// Each wave i reads entry i of every ant list.
			int count = Get<List<int>>(info, w.counter).Count;
			Assert.True(count > 0);
			Assert.All(info.GetType().GetProperties().Where(p => p.Name != "LitterList"), p => Assert.True(((List<int>)p.GetValue(info)).Count >= count));
		}
	}
}
