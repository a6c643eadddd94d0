using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using MyDataStorage;
using UnityEngine;
using Xunit;

// The tests' host: loads the game scene the way the example does, on a fresh save folder, and feeds the
// virtual controls. Shared by every test that plays through the scene.
public static class Play
{
	/// <summary>A fresh world and save folder; saves account "tae" at the level, ability levels (six: boots,
	/// fly-head bombs, bomb range, bug-leg mines, spinnerets, web duration) and totals given, then loads the scene.</summary>
	public static void Start(int level = 1, int[] abilities = null, int seed = 1, int sweets = 0, int score = 0)
	{
		Simulation.Reset();
		// MySingleton's events are static: the pooled ants of an earlier test's world never got their
		// OnDespawned, so their handlers would still run (and draw from Random) at this level's start.
		foreach (FieldInfo field in typeof(MySingleton).GetFields(BindingFlags.Static | BindingFlags.NonPublic)) {
			if (typeof(Delegate).IsAssignableFrom(field.FieldType)) {
				field.SetValue(null, null);
			}
		}
		UnityEngine.Random.seed = seed;
		// One save folder per test process, emptied for each test.
		string dir = Path.Combine(Path.GetTempPath(), "GameTests-" + Environment.ProcessId);
		if (Directory.Exists(dir)) {
			Directory.Delete(dir, true);
		}
		Directory.CreateDirectory(dir);
		Application.persistentDataPath = dir;
		if (level != 1 || abilities != null || sweets != 0 || score != 0) {
			MyLoadSaveDelete save = new MyLoadSaveDelete();
			save.SaveCurrentAccount("tae");
			save.SaveOldAccountData("tae", sweets, score, level, level, (abilities ?? new[] { 1, 1, 1, 1, 1, 1 }).ToList(),
				Enumerable.Repeat(0, 78).ToList(), Enumerable.Repeat(0, 78).ToList());
		}
		Scene_Game.Load();
	}

	/// <summary>Starts the level and runs until SpawnLevel has spawned it.</summary>
	public static MySingleton Started(int level)
	{
		Start(level);
		Holder_Instantiator holder = UnityEngine.Object.FindObjectsOfType<Holder_Instantiator>()[0];
		Assert.True(RunUntil(() => holder.isSpawning, 0.1f) && RunUntil(() => !holder.isSpawning, 3f));
		return new MySingleton();
	}

	public static void Run(float seconds)
	{
		Simulation.Advance(seconds);
	}

	/// <summary>Runs until the condition holds, at most the given simulated seconds; returns whether it held.</summary>
	public static bool RunUntil(Func<bool> condition, float seconds)
	{
		for (float t = 0; t < seconds; t += Simulation.FixedStep) {
			if (condition()) {
				return true;
			}
			Simulation.Step();
		}
		return condition();
	}

	public static void Stick(float x, float y)
	{
		VCAnalogJoystickBase joystick = VCAnalogJoystickBase.GetInstance("AnalogControl");
		joystick.AxisX = x;
		joystick.AxisY = y;
	}

	/// <summary>Presses "FlyHead", "BugLeg" or "Spinneret" for one frame and runs that frame.</summary>
	public static void Press(string button)
	{
		VCButtonBase.GetInstance(button).Press();
		Simulation.Step();
	}

	public static string Label(string name)
	{
		return UnityEngine.Object.FindObjectsOfType<UILabel>().First(l => l.gameObject.name == name).text;
	}

	/// <summary>Spawns a pool's prefab at the centre of the cell (row, col), as the game's code does.</summary>
	public static Transform Put(string pool, string prefab, int row, int col)
	{
		Transform original = PoolManager.Pools[pool].prefabs[prefab];
		return PoolManager.Pools[pool].Spawn(original, new Vector3(col + 0.5f, 0f, row + 0.5f), original.rotation);
	}

	/// <summary>A fly-head blast (both arms) centred on the cell of the position, as a bomb lays it.</summary>
	public static void Blast(Vector3 position)
	{
		Put("Objects", "Explosion Collada Hor Hero", (int)position.z, (int)position.x);
		Put("Objects", "Explosion Collada Ver Hero", (int)position.z, (int)position.x);
	}

	/// <summary>The active spawned copies of a prefab ("Black(Clone)" for "Black").</summary>
	public static List<GameObject> Spawned(string prefab)
	{
		return UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject)
			.Where(g => g.activeInHierarchy && g.name == prefab + "(Clone)").ToList();
	}

	public static GameObject Hero()
	{
		return Spawned("Hero").FirstOrDefault();
	}
}
