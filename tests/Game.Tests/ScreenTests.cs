/*
 * Drives game components the way Unity runs them, with time advanced only by Simulation.Advance
 * and Step or by Play.Run and RunUntil. Some tests start the full play scene with Play.Start and
 * find objects by name under the UI Camera. Others build bare objects inactive, attach and wire
 * components, and only then activate them. Fresh resets the simulation and seeds Unity's random
 * generator. Send delivers messages that must have a handler, and Near compares vectors within a
 * tolerance of 0.01.
 */
using System.Collections.Generic;
using System.Linq;
using MyDataStorage;
using UnityEngine;
using Xunit;

// Screens and placed components whose callers are outside this code, run as those callers run them: the
// results panel by its messages, panels, pooled labels and props placed on objects (the almanac: AlmanacTests).
public class ScreenTests
{
	static void Fresh(int seed = 1)
	{
		Simulation.Reset();
		UnityEngine.Random.seed = seed;
	}

	/// <summary>
	/// RequireReceiver makes a message that no component handles an error rather than a silent
	/// no-op. A null arg picks the overload without an argument, for handlers such as SavedTxtFx
	/// that take none.
	/// </summary>
	internal static void Send(Component c, string message, object arg = null)
	{
		if (arg == null) c.SendMessage(message, SendMessageOptions.RequireReceiver);
		else c.SendMessage(message, arg, SendMessageOptions.RequireReceiver);
	}

	/// <summary>
	/// Unity delays Awake and OnEnable of components added to an inactive object until it is
	/// activated, so tests can set fields first.
	/// </summary>
	static GameObject Inactive(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	internal static void Near(Vector3 expected, Vector3 actual)
	{
		// Compares the length of the difference, so all three axes share one 0.01 tolerance; the
		// message shows both vectors.
		Assert.True((expected - actual).magnitude < 0.01f, expected + " != " + actual);
	}

	[Fact]
	public void ResultsTallyCountsEachFigureUpAgainstItsMaximumThenShowsTheBestAndTheShareButtons()
	{
		Play.Start();
		Play.Run(0.1f);
		MySingleton singleton = new MySingleton();
		singleton.TotalScore = 4321;
		singleton.LocalScore = 1700;
		int levelEvent = -1;
		// Captures the value the panel raises through OnLScoreUpdate; the handler is removed again
		// before the asserts.
		MySingleton.LScoreUpdate onLevel = n => levelEvent = n;
		MySingleton.OnLScoreUpdate += onLevel;
		GameObject panel = Object.FindObjectsOfType<Camera>().First(c => c.name == "UI Camera").transform.Find("Panel Results").gameObject;
		panel.SetActive(true);
		UI_Label_Finder f = panel.GetComponent<UI_Label_Finder>();

		// sweets 20/20 for 200 P, time 30/60 for 300 P, score 400/1000 for 700 P, new 1700 over old 1000, level index 14
		Send(f, "ScoreUpdate", new List<int> { 20, 20, 200, 30, 60, 300, 400, 1000, 700, 1700, 1000, 14 });
		List<string> sweets = new List<string>();
		// Samples the sweets label every frame until the Facebook button appears, which marks the
		// end of the tally, with up to 20 s allowed.
		Assert.True(Play.RunUntil(() => { sweets.Add(f.uiLabelSDiv.text); return f.btnFacebook.activeSelf; }, 20f));
		Play.Run(3f);
		MySingleton.OnLScoreUpdate -= onLevel;
		// Range(10, 11) is 10 through 20, so the label showed 0, jumped to 5 and 10, then counted
		// up by one to 20.
		Assert.Equal(new[] { 0, 5 }.Concat(Enumerable.Range(10, 11)).Select(n => n + " / 20"), sweets.Distinct());
		// Sweets at their maximum 20/20 add 500 P and fill the bar green. Time at 30/60 adds 0 P
		// with a yellow half bar, and score at 400/1000 adds 0 P with a red bar at 0.4.
		Assert.Equal(("200 P", "500 P", 1f, 1f, Color.green), (f.uiLabelNrmSScore.text, f.uiLabelAddSScore.text, f.uiRPBarSStar.ValueF, f.uiFPBarSweets.ValueF, f.uiFPBarSweets.colorVisible));
		Assert.Equal(("30 / 60", "300 P", "0 P", 0f, 0.5f, Color.yellow), (f.uiLabelTDiv.text, f.uiLabelNrmTScore.text, f.uiLabelAddTScore.text, f.uiRPBarTStar.ValueF, f.uiFPBarTimer.ValueF, f.uiFPBarTimer.colorVisible));
		Assert.Equal(("400 / 1000", "700 P", "0 P", 0f, 0.4f, Color.red), (f.uiLabelLDiv.text, f.uiLabelNrmLScore.text, f.uiLabelAddLScore.text, f.uiRPBarLSStar.ValueF, f.uiFPBarLScore.ValueF, f.uiFPBarLScore.colorVisible));
		// The difference is 1700 - 1000 = 700 P. Level index 14 reads "2-2": 14 / 13 = 1 gives
		// stage 2 and 14 % 13 = 1 gives level 2.
		Assert.Equal(("1700 P", "1000 P", "700 P", "Level : 2-2"), (f.uiLabelNScore.text, f.uiLabelOScore.text, f.uiLabelDScore.text, f.uiLabelCrtLvl.text));
		// A new best hides the points barrier and plays the high-score effect once.
		Assert.Equal((false, true, 1, true), (f.pointsBarrier.activeSelf, f.highScoreTxtFx.gameObject.activeSelf, f.highScoreTxtFx.PlayCount, f.btnTweeter.activeSelf));
		// The score label shows the singleton's total score, and the event carried the local score
		// 1700.
		Assert.Equal(("4321", 1700), (Play.Label("Score Label"), levelEvent));

		Send(f, "SavedTxtFx");
		Send(f, "UILabelSaved");
		Play.Run(0.52f);
		// About half a second after both messages, the saved effect has played once and the label
		// is enabled and scaled up.
		Assert.Equal((true, true, 1, true), (f.savedTxtFx.gameObject.activeSelf, f.isSavedRun, f.savedTxtFx.PlayCount, f.uiLabel.enabled));
		Near(new Vector3(66, 77, 0), f.uiLabel.transform.localScale);

		// Replayed with no sweets to find, every other maximum reached and no new best.
		Send(f, "ScoreUpdate", new List<int> { 0, 0, 0, 60, 60, 600, 1000, 1000, 1000, 800, 1000, 0 });
		// A new ScoreUpdate at once hides the saved label, zeroes its scale and hides the share
		// button before counting starts again.
		Assert.Equal((false, false, false, Vector3.zero), (f.savedTxtFx.gameObject.activeSelf, f.uiLabel.enabled, f.btnFacebook.activeSelf, f.uiLabel.transform.localScale));
		Assert.True(Play.RunUntil(() => f.btnFacebook.activeSelf, 20f));
		Assert.Equal(("500 P", "500 P", "500 P", Color.green, Color.green), (f.uiLabelAddSScore.text, f.uiLabelAddTScore.text, f.uiLabelAddLScore.text, f.uiFPBarTimer.colorVisible, f.uiFPBarLScore.colorVisible));
		// With no new best the barrier shows and the high-score effect is not replayed, so its
		// count stays 1.
		Assert.Equal(("800 P", "0 P", true, 1), (f.uiLabelNScore.text, f.uiLabelDScore.text, f.pointsBarrier.activeSelf, f.highScoreTxtFx.PlayCount));
	}


	[Fact]
	public void ResultsLevelLabelNamesEveryThirteenthLevelTheLastOfItsStage()
	{
		Play.Start();
		GameObject panel = Object.FindObjectsOfType<Camera>().First(c => c.name == "UI Camera").transform.Find("Panel Results").gameObject;
		panel.SetActive(true);
		UI_Label_Finder f = panel.GetComponent<UI_Label_Finder>();
		List<string> labels = new List<string>();
		// Index 12 gives 12 / 13 = 0 and 12 % 13 = 12, so "1-13". Index 77 gives 5 and 12, so
		// "6-13".
		foreach (int numlevel in new[] { 12, 77 }) {
			Send(f, "ScoreUpdate", new List<int> { 0, 0, 0, 60, 60, 600, 1000, 1000, 1000, 800, 1000, numlevel });
			labels.Add(f.uiLabelCrtLvl.text);
		}
		Assert.Equal(new[] { "Level : 1-13", "Level : 6-13" }, labels);
	}
	[Fact]
	public void PanelFadeTurnsCollidersOffFirstAndBackOnLastAndANewFadeStopsTheRunningOne()
	{
		Fresh();
		GameObject go = Inactive("Panel Menu");
		UIPanel panel = go.AddComponent<UIPanel>();
		UI_Fade_Effect fade = go.AddComponent<UI_Fade_Effect>();
		fade.uiPanel = panel;
		BoxCollider button = new GameObject("Btn Play").AddComponent<BoxCollider>();
		button.transform.parent = go.transform;
		go.SetActive(true);

		// Fading out disables the child button's collider at once. The panel still has alpha above
		// 0 at 3.9 s and is at 0 and disabled by 4.1 s.
		fade.PanelFade(false);
		Assert.False(button.enabled);
		Simulation.Advance(3.9f);
		Assert.True(panel.enabled && panel.alpha > 0f);
		Simulation.Advance(0.2f);
		Assert.Equal((0f, false), (panel.alpha, panel.enabled));

		// Fading in enables the panel immediately. Each new PanelFade call replaces the running
		// fade, so the last fade in starts from whatever alpha the interrupted fade out left.
		fade.PanelFade(true);
		Assert.True(panel.enabled);
		Simulation.Advance(2f);
		fade.PanelFade(false);
		Simulation.Advance(1f);
		fade.PanelFade(true);
		Simulation.Advance(1f);
		// One second after the last fade in, alpha is about halfway and colliders stay off until
		// the fade ends 2.1 s later.
		Assert.InRange(panel.alpha, 0.49f, 0.52f);
		Assert.False(button.enabled);
		Simulation.Advance(2.1f);
		Assert.Equal((1f, true, true), (panel.alpha, panel.enabled, button.enabled));
	}

	[Fact]
	public void SeqMoveCountdownShowsEachSecondDownToOneThenGoesBackToItsPool()
	{
		Fresh();
		SpawnPool pool = PoolManager.Pools.Create("Objects");
		GameObject prefab = Inactive("Count Bar");
		prefab.AddComponent<UISeqMove>().uiLabel = prefab.AddComponent<UILabel>();
		pool.AddPrefab(prefab.transform);
		Transform bar = pool.Spawn(prefab.transform, Vector3.zero, Quaternion.identity);
		GameObject marker = new GameObject("Spawn Point");
		Camera uiCamera = new GameObject("UI Camera").AddComponent<Camera>();

		// Counts down from 3 using the marker and UI camera, then returns the bar to the pool.
		bar.GetComponent<UISeqMove>().GUICountDown(marker, uiCamera, 3, uiCamera.transform);
		List<string> shown = new List<string>();
		Assert.True(Play.RunUntil(() => { shown.Add(bar.GetComponent<UILabel>().text); return !pool.IsSpawned(bar); }, 5f));
		Assert.Equal(new[] { "( 3 )", "( 2 )", "( 1 )" }, shown.Distinct());
		// The three labels cover about three seconds before the bar is despawned.
		Assert.InRange(Time.time, 2.99f, 3.03f);
	}

	[Fact]
	public void ScorePopupFollowsItsTargetThenDespawnsTakingTheTargetOnlyWhenDespawnable()
	{
		Play.Start();
		SpawnPool pool = PoolManager.Pools["Objects"];
		Camera uiCamera = Object.FindObjectsOfType<Camera>().First(c => c.name == "UI Camera");
		// The cases are a numeric score with true as the last argument, a text score with false,
		// and SetUIFTParam with true and an extra 0.5 s delay, which makes its lifetime 2.5 s
		// instead of 2.
		for (int i = 0; i < 3; i++) {
			Transform target = pool.Spawn(pool.prefabs["Bomb Timer"], new Vector3(3, 0, 3), Quaternion.identity);
			UI_HudText_Link link = pool.Spawn(pool.prefabs["AntPointer"], Vector3.zero, Quaternion.identity).GetComponent<UI_HudText_Link>();
			float wait = 2f;
			if (i == 0) {
				link.SetScore(target, Camera.main, uiCamera, 150f, Color.yellow, 0.5f, uiCamera.transform, true);
			} else if (i == 1) {
				link.SetScore(target, Camera.main, uiCamera, "Bonus", Color.cyan, 0.5f, uiCamera.transform, false);
			} else {
				link.SetUIFTParam(target, Camera.main, uiCamera, uiCamera.transform, true);
				link.SetDespawnDelay(0.5f);
				wait = 2.5f;
			}
			Play.Run(wait - 0.1f);
			Assert.True(link.gameObject.activeSelf && target.gameObject.activeSelf);
			Play.Run(0.2f);
			// The popup is gone just after its lifetime. The target goes with it only when the
			// last argument was true, so only case 1 keeps the target active.
			Assert.Equal((false, i == 1), (link.gameObject.activeSelf, target.gameObject.activeSelf));
		}
	}

	[Fact]
	public void SpriteSpinEasesInWhileItsSpriteShowsAndOutWhenHiddenAndAimsAtItsTarget()
	{
		Fresh();
		GameObject go = Inactive("Glow");
		UISprite sprite = go.AddComponent<UISprite>();
		UI_Sprite_Rotation spin = go.AddComponent<UI_Sprite_Rotation>();
		spin.uiSprite = sprite;
		spin.moveType = MoveType.spin;
		go.SetActive(true);
		Simulation.Advance(0.2f);
		// Damping ramps up from 0 and is about 1 after 0.2 s. By 2.2 s it has reached 5, and the
		// glow then turns 5 degrees per second.
		Assert.InRange(spin.damping, 0.9f, 1.2f);
		Simulation.Advance(1f);
		float z = go.transform.eulerAngles.z;
		Simulation.Advance(1f);
		Assert.Equal(5f, spin.damping);
		Assert.InRange(go.transform.eulerAngles.z - z, 4.99f, 5.01f);
		sprite.enabled = false;
		Simulation.Advance(0.2f);
		// With the sprite hidden, damping falls from 5 to about 4 in 0.2 s and to 0 within a
		// second, after which the angle no longer changes.
		Assert.InRange(spin.damping, 3.8f, 4.1f);
		Simulation.Advance(0.8f);
		z = go.transform.eulerAngles.z;
		Simulation.Advance(1f);
		Assert.Equal((0f, z), (spin.damping, go.transform.eulerAngles.z));
		// Hidden and shown again, it spins up again.
		sprite.enabled = true;
		go.SetActive(false);
		go.SetActive(true);
		Simulation.Advance(0.2f);
		Assert.InRange(spin.damping, 0.9f, 1.2f);

		GameObject arrow = Inactive("Arrow");
		UI_Sprite_Rotation aim = arrow.AddComponent<UI_Sprite_Rotation>();
		aim.uiSprite = arrow.AddComponent<UISprite>();
		aim.target = new GameObject("Target").transform;
		aim.target.position = new Vector3(3, 0, -1);
		aim.moveType = MoveType.aim;
		arrow.SetActive(true);
		// One step is enough for the aim mode to turn the arrow.
		Simulation.Step();
		Near(Vector3.right, arrow.transform.forward);
		// With no move type it stays as it is.
		aim.moveType = MoveType.none;
		arrow.SetActive(false);
		arrow.SetActive(true);
		Simulation.Step();
		Near(Vector3.forward, arrow.transform.forward);
	}

	[Fact]
	public void RandomMoverWandersFadesItsFlareAndHidesOutsideItsParentsAreaPlusMargin()
	{
		Fresh();
		GameObject area = new GameObject("Area");
		area.transform.localScale = new Vector3(10, 2, 10);
		GameObject fly = Inactive("Firefly");
		fly.transform.parent = area.transform;
		fly.transform.position = new Vector3(5, 2, 5);
		LensFlare flare = fly.AddComponent<LensFlare>();
		Props_Random_Movement mover = fly.AddComponent<Props_Random_Movement>();
		mover.isMesh = true;
		mover.myMesh1 = fly.AddComponent<MeshRenderer>();
		fly.SetActive(true);
		// After 2 s the prop has moved more than 0.5 from its start and has changed the flare's
		// brightness and colour from their defaults.
		Simulation.Advance(2f);
		Assert.True((fly.transform.position - new Vector3(5, 2, 5)).magnitude > 0.5f);
		Assert.True(flare.brightness != 1f && !flare.color.Equals(Color.white));

		// For a parent scaled 10 at the origin, -4.5 and 14.5 count as inside and keep the flare
		// and mesh on; -5.5 and 15.5 are outside and turn both off.
		foreach ((float x, float z, bool shown) in new[] { (-5.5f, 5f, false), (-4.5f, 5f, true), (15.5f, 5f, false), (5f, -5.5f, false), (5f, 14.5f, true) }) {
			fly.transform.position = new Vector3(x, 2, z);
			Simulation.Step();
			Assert.Equal((shown, shown), (flare.enabled, mover.myMesh1.enabled));
		}

		// The main prop wanders within half its parent's area about the parent's origin.
		area.transform.localScale = new Vector3(100, 2, 100);
		fly.transform.position = new Vector3(0, 2, 0);
		mover.isMain = true;
		float far = 0f;
		// Over 200 s the main prop's z never goes past 50, half of the parent's 100 scale.
		Play.RunUntil(() => { far = Mathf.Max(far, fly.transform.position.z); return false; }, 200f);
		Assert.InRange(far, 0f, 50f);
	}

	[Fact]
	public void PropAnimSwitchesIdleOnlyEveryFifteenSecondsAndPlantsDiesAndDivesOnRequest()
	{
		Fresh(3);
		GameObject go = Inactive("Menu Ant");
		Animation anim = go.AddComponent<Animation>();
		foreach (string clip in new[] { "idle1", "idle2", "plant1", "plant2", "plant3", "death1", "death2", "death3" }) {
			anim.AddClip(new AnimationClip(clip, 1f) { wrapMode = clip.StartsWith("idle") ? WrapMode.Loop : WrapMode.Once }, clip);
		}
		anim.AddClip(new AnimationClip("diveDown", 4f), "diveDown");
		Props_Anim props = go.AddComponent<Props_Anim>();
		go.SetActive(true);
		List<(float, bool)> idles = new List<(float, bool)>();
		// Across 4500 steps exactly one idle clip plays at any time, and a change between them is
		// recorded only when it happens.
		for (int i = 0; i < 4500; i++) {
			Simulation.Step();
			Assert.True(anim.IsPlaying("idle1") ^ anim.IsPlaying("idle2"));
			if (idles.Count == 0 || idles.Last().Item2 != anim.IsPlaying("idle1")) idles.Add((Time.time, anim.IsPlaying("idle1")));
		}
		Assert.True(idles.Count > 2);
		// After the first entry, every switch lands within 0.05 s of a multiple of 15 s.
		Assert.All(idles.Skip(1), c => Assert.InRange(c.Item1 % 15f, 0f, 0.05f));

		// Planting keeps an idle clip playing and adds one of the three plant clips.
		props.PlantAnim();
		Assert.True(anim.IsPlaying("idle1") ^ anim.IsPlaying("idle2"));
		Assert.Contains(new[] { "plant1", "plant2", "plant3" }, anim.IsPlaying);
		props.DeathAnim();
		Simulation.Advance(2f);
		Assert.False(anim.IsPlaying("idle1") || anim.IsPlaying("idle2"));

		// The dive clip is 4 s long. The object stays at the origin through 1.9 s and is near
		// (1.99, -0.25, 0) by 4.1 s.
		props.GoInAnim(new Vector3(2, 0, 0));
		Assert.True(anim.IsPlaying("diveDown"));
		Simulation.Advance(1.9f);
		Assert.Equal(Vector3.zero, go.transform.position);
		Simulation.Advance(2.2f);
		Near(new Vector3(1.99f, -0.25f, 0f), go.transform.position);
	}

	[Fact]
	public void SplatSpawnsBothSplatBoxesWithItsSettingsThenRemovesItself()
	{
		Play.Start();
		Play.Run(0.5f);
		GameObject go = Inactive("Honey Splat");
		go.transform.position = new Vector3(5, 0, 5);
		Item_Splat splat = go.AddComponent<Item_Splat>();
		splat.splatType = SplatType.slow;
		splat.distanceX = 2;
		splat.duration = 6f;
		go.SetActive(true);
		Play.Run(0.04f);
		// Within 0.04 s of activation the splat object has destroyed itself, so Unity's overloaded
		// comparison reports it as null.
		Assert.True(go == null);
		foreach (string box in new[] { "Splat Box Hor", "Splat Box Ver" }) {
			Item_Explosion_Splat s = Play.Spawned(box).Single().GetComponent<Item_Explosion_Splat>();
			// Exactly one box of each kind is spawned. Each carries the slow type, distanceX 2 and
			// duration 6 from the splat, and distanceZ 1, which the test never set.
			Assert.Equal((SplatType.slow, 2, 1, 6f), (s.splatType, s.distanceX, s.distanceZ, s.duration));
		}
	}

	[Fact]
	public void DressingDrawsLateFacesTheCameraFollowsTheSliderAndPlaysOnEachSpawn()
	{
		Fresh();
		Camera camera = new GameObject("Main Camera").AddComponent<Camera>();
		camera.transform.rotation = Quaternion.Euler(60f, 30f, 0f);
		GameObject go = Inactive("Dressing");
		go.AddComponent<Item_Billboard_Mode>().m_Camera = camera;
		Material water = new Material("Water");
		go.AddComponent<MeshRenderer>().sharedMaterial = water;
		go.AddComponent<Props_Mat_Queue>();
		UISlider slider = go.AddComponent<UISlider>();
		EnergyBar[] bars = { new GameObject("Bar 1").AddComponent<EnergyBar>(), new GameObject("Bar 2").AddComponent<EnergyBar>() };
		go.AddComponent<EnergyBarValueChangerNGUI>().energyBars = bars;
		go.SetActive(true);
		slider.sliderValue = 0.3f;
		Simulation.Step();
		// The billboard's forward matches the camera's up, and its up matches the camera's back.
		Near(camera.transform.rotation * Vector3.up, go.transform.forward);
		Near(camera.transform.rotation * Vector3.back, go.transform.rotation * Vector3.up);
		// The renderer's material is no longer the water asset: it has queue 3001 while the asset
		// keeps 2000.
		Assert.Equal((3001, 2000), (go.renderer.sharedMaterial.renderQueue, water.renderQueue));
		// After one step both energy bars hold the slider's value, and they follow the next change
		// the same way.
		Assert.Equal((0.3f, 0.3f), (bars[0].ValueF, bars[1].ValueF));
		slider.sliderValue = 0.8f;
		Simulation.Step();
		Assert.Equal((0.8f, 0.8f), (bars[0].ValueF, bars[1].ValueF));

		SpawnPool pool = PoolManager.Pools.Create("Objects");
		GameObject prefab = Inactive("Popup");
		prefab.AddComponent<Item_PlayOnSpawn>().effectManager = prefab.AddComponent<EffectManager>();
		pool.AddPrefab(prefab.transform);
		Transform popup = pool.Spawn(prefab.transform, Vector3.zero, Quaternion.identity);
		pool.Despawn(popup);
		pool.Spawn(prefab.transform, Vector3.zero, Quaternion.identity);
		// A despawn and respawn from the pool plays the effect again, so two spawns give a count
		// of 2.
		Assert.Equal(2, popup.GetComponent<EffectManager>().PlayCount);
	}
}
