using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host: loads the game scene, runs simulated time, feeds the virtual controls from an input
/// script and prints the log and, at the end, every label on screen.
/// dotnet run --project example -- [--seconds N] [--seed S] [--data DIR] [--input "T:ACTION;..."]
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		float seconds = 60f;
		int seed = 1;
		string data = null;
		List<KeyValuePair<float, string>> inputs = new List<KeyValuePair<float, string>>();
		for (int i = 0; i + 1 < args.Length; i += 2) {
			switch (args[i]) {
			case "--seconds": seconds = float.Parse(args[i + 1], CultureInfo.InvariantCulture); break;
			case "--seed": seed = int.Parse(args[i + 1], CultureInfo.InvariantCulture); break;
			case "--data": data = args[i + 1]; break;
			case "--input":
				foreach (string entry in args[i + 1].Split(';', StringSplitOptions.RemoveEmptyEntries)) {
					string[] parts = entry.Split(':');
					inputs.Add(new KeyValuePair<float, string>(float.Parse(parts[0].Trim(), CultureInfo.InvariantCulture), parts[1].Trim().ToLowerInvariant()));
				}
				break;
			default:
				Console.Error.WriteLine("usage: [--seconds N] [--seed S] [--data DIR] [--input \"T:ACTION;...\"]");
				return 2;
			}
		}
		// Stable: inputs at the same time keep their order.
		inputs = inputs.OrderBy(input => input.Key).ToList();

		Simulation.Reset();
		UnityEngine.Random.seed = seed;
		if (data != null) {
			Application.persistentDataPath = data;
		}
		Debug.Output = line => Console.WriteLine("[" + Stamp() + "] " + line);
		Scene_Game.Load();
		// The game logs little of its start: the hero's spawn sequence and the level start are shown here.
		MyDataStorage.MySingleton.OnReadyTxtFx += () => Console.WriteLine("[" + Stamp() + "] hero spawn: ready");
		MyDataStorage.MySingleton.OnGoTxtFx += () => Console.WriteLine("[" + Stamp() + "] hero spawn: go");
		MyDataStorage.MySingleton.OnLevelStart += () => Console.WriteLine("[" + Stamp() + "] level start, " + Ants());
		// How the hero's level ends: nothing in the game listens to these yet.
		MyDataStorage.MySingleton.OnHeroDied += () => Console.WriteLine("[" + Stamp() + "] hero died");
		MyDataStorage.MySingleton.OnLevelReset += deathNum => Console.WriteLine("[" + Stamp() + "] level reset " + deathNum);
		MyDataStorage.MySingleton.OnScoreSystem += () => Console.WriteLine("[" + Stamp() + "] score system");
		MyDataStorage.MySingleton.OnLevelFinished += () => Console.WriteLine("[" + Stamp() + "] level finished");

		foreach (KeyValuePair<float, string> input in inputs) {
			if (input.Key > seconds) {
				break;
			}
			Simulation.Advance(input.Key - Time.time);
			Apply(input.Value);
		}
		Simulation.Advance(seconds - Time.time);

		// The screen, as far as text shows it.
		List<string> lines = new List<string>();
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>()) {
			if (label.enabled && label.gameObject.activeInHierarchy) {
				lines.Add("label " + label.gameObject.name + ": " + label.text);
			}
		}
		lines.Sort(StringComparer.Ordinal);
		foreach (string line in lines) {
			Console.WriteLine(line);
		}
		// What the pools hold: copies spawned and still active, by prefab.
		foreach (SpawnPool pool in PoolManager.Pools.Values) {
			Console.WriteLine("pool " + pool.poolName + ": " + string.Join(", ", pool.transform.Cast<Transform>()
				.Where(t => t.gameObject.activeSelf).GroupBy(t => t.name.Replace("(Clone)", ""))
				.OrderBy(g => g.Key, StringComparer.Ordinal).Select(g => g.Key + " x" + g.Count())));
		}
		Console.WriteLine(Ants());
		// The camera rig, the floor with the border whose props are hidden, and the mesh bakes.
		Camera_Control view = UnityEngine.Object.FindObjectsOfType<Camera_Control>().First();
		Console.WriteLine("camera: rig " + view.cameraParent.position + ", distance " + view.cameraDistance.ToString("0.00", CultureInfo.InvariantCulture)
			+ ", fov " + Camera.main.fieldOfView.ToString("0.0", CultureInfo.InvariantCulture));
		Console.WriteLine("floor: " + UnityEngine.Object.FindObjectsOfType<Floor_Update>().First().transform.localScale + ", props hidden: " + string.Join(", ",
			UnityEngine.Object.FindObjectsOfType<Props_Child_Collider_All>().Where(p => p.obsRenderer.All(r => !r.enabled)).Select(p => p.transform.parent.name)));
		Console.WriteLine("baked: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<MB2_MeshBaker>().Where(b => b.meshCombiner.GetObjectsInCombined().Count > 0)
			.Select(b => b.name.Replace("Baker ", "") + " " + b.meshCombiner.GetObjectsInCombined().Count)));
		// Quitting sends OnApplicationQuit (Holder_Instantiator saves there).
		Simulation.Quit();
		return 0;
	}

	/// <summary>The cells of the hero and of the enemy ants.</summary>
	static string Ants()
	{
		MyDataStorage.MySingleton singleton = new MyDataStorage.MySingleton();
		return "cells: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<AI_Locomotion>().Select(a => a.transform)
			.Concat(UnityEngine.Object.FindObjectsOfType<Player_Control>().Select(p => p.transform))
			.Where(t => t.gameObject.activeInHierarchy).Select(t => t.name.Replace("(Clone)", "") + " " + singleton.GetCellIndex(t.position)));
	}

	static string Stamp()
	{
		return Time.time.ToString("0.00", CultureInfo.InvariantCulture);
	}

	/// <summary>Sets the joystick's axes, presses a button or the key A, and prints the input.</summary>
	static void Apply(string action)
	{
		Console.WriteLine("[" + Stamp() + "] input: " + action);
		VCAnalogJoystickBase joystick = VCAnalogJoystickBase.GetInstance("AnalogControl");
		switch (action) {
		case "left": Axes(joystick, -1f, 0f); break;
		case "right": Axes(joystick, 1f, 0f); break;
		case "up": Axes(joystick, 0f, 1f); break;
		case "down": Axes(joystick, 0f, -1f); break;
		case "stop": Axes(joystick, 0f, 0f); break;
		case "flyhead": Press("FlyHead"); break;
		case "bugleg": Press("BugLeg"); break;
		case "spinneret": Press("Spinneret"); break;
		case "a": Input.PressKey(KeyCode.A); break;
		default: Console.WriteLine("unknown input: " + action); break;
		}
	}

	static void Axes(VCAnalogJoystickBase joystick, float x, float y)
	{
		if (joystick != null) {
			joystick.AxisX = x;
			joystick.AxisY = y;
		}
	}

	static void Press(string name)
	{
		VCButtonBase button = VCButtonBase.GetInstance(name);
		if (button != null) {
			button.Press();
		}
	}
}
