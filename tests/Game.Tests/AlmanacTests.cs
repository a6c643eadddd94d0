/*
 * Resets the world and seeds Random, loads the almanac screen and checks it in four stages: the
 * page shown first, the description panel's fade, the pages chosen by the photo button messages,
 * and the page and unlocked buttons after AlmanacByLevel. Stepping with Simulation.Step and
 * Advance moves simulated time, so fade values are reached after an exact number of frames.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The almanac screen (Scene_Almanac) driven as the menu drives it: opened, then sent its photo buttons'
// messages and AlmanacByLevel with the level to show and the level reached.
public class AlmanacTests
{
	static readonly string[] Creatures = { "Army", "BigHead", "Black", "Bullet", "Crazy", "Fire", "Ghost",
		"HoneyPot", "LeafCutter", "Lemon", "Odor", "Pharaoh", "SlaveMaster" };

	/// <summary>
	/// Checks one page: the four trait labels with their colours, compared as tuples so a failure
	/// shows every field at once; then the name label must read the creature name plus " Ant", the
	/// sprite must be named after the creature, and the sprite's scale must be near size.
	/// </summary>
	static void Page(UI_Almanac_Data a, string name, string life, Color lifeColor, string speed, Color speedColor,
		string behave, Color behaveColor, string ability, Color abilityColor, Vector3 size)
	{
		Assert.Equal((life, lifeColor, speed, speedColor), (a.uiLblLife.text, a.uiLblLife.color, a.uiLblSpeed.text, a.uiLblSpeed.color));
		Assert.Equal((behave, behaveColor, ability, abilityColor), (a.uiLblBehave.text, a.uiLblBehave.color, a.uiLblAbility.text, a.uiLblAbility.color));
		Assert.Equal((name + " Ant", name), (a.uiLblAntName.text, a.uiSpriteAnt.spriteName));
		ScreenTests.Near(size, a.uiSpriteAnt.transform.localScale);
	}

	[Fact]
	public void AlmanacShowsEachCreaturesPageAndUnlocksThePhotosUpToTheLevelReached()
	{
		// Reset sets Random back to its default seed; setting seed 1 afterwards restarts the
		// sequence, so any random choice the screen makes repeats on every run.
		Simulation.Reset();
		UnityEngine.Random.seed = 1;
		UI_Almanac_Data a = Scene_Almanac.Load();
		// One frame runs the queued Start calls; the page shown first is the Black ant's.
		Simulation.Step();
		Page(a, "Black", "Small", new Color(0f, 0.5f, 0.25f, 1), "Normal", new Color(0.5f, 1, 0, 1), "UnAggressive", Color.green,
			"None", Color.white, new Vector3(106.7367f, 101.694f, 1));
		Assert.StartsWith("A small ant which is black", a.uiLblNature.text);
		// 1.9 s is 95 frames and leaves the description just short of full alpha; 0.2 s more is 10
		// frames, and at 105 frames the fade has finished at exactly 1.
		Simulation.Advance(1.9f);
		Assert.InRange(a.uiPnlDesc.alpha, 0.9f, 0.99f);
		Simulation.Advance(0.2f);
		Assert.Equal(1f, a.uiPnlDesc.alpha);

		ScreenTests.Send(a, "AlmanacSlaveMaster");
		Simulation.Step();
		Page(a, "SlaveMaster", "Extra Large", new Color(0, 0.5f, 1, 1), "Fast", Color.green, "Aggressive", Color.red,
			"Eat All You Can", Color.red, new Vector3(109.5714f, 182.1447f, 1));
		Assert.True(a.uiPnlDesc.alpha < 0.05f, "the description fades in again");
		// Each photo button message changes the name and sprite at once, with no frame stepped in
		// between.
		foreach (string creature in Creatures) {
			ScreenTests.Send(a, "Almanac" + creature);
			Assert.Equal((creature + " Ant", creature), (a.uiLblAntName.text, a.uiSpriteAnt.spriteName));
		}

		// Level 25 shows the Lemon ant; level 31 reached has met every creature up to the Ghost.
		ScreenTests.Send(a, "AlmanacByLevel", new[] { 25, 31 });
		Page(a, "Lemon", "Small", new Color(0f, 0.5f, 0.25f, 1), "Slow", Color.yellow, "Aggressive", Color.red,
			"Splat Acid", Color.red, new Vector3(108, 128, 1));
		// Creatures met by level 31; every other photo button must stay locked.
		string[] met = { "Black", "Fire", "Crazy", "HoneyPot", "BigHead", "LeafCutter", "Lemon", "Ghost" };
		foreach (Transform button in a.transform.Find("Ants Button")) {
			// Substring(6) drops the first six characters of a button's name to leave the
			// creature; the back button's label is always on, and a photo's label only when its
			// creature was met.
			Assert.Equal(button.name == "Btn Back" || met.Contains(button.name.Substring(6)), button.Find("Label").GetComponent<UILabel>().enabled);
			if (button.name != "Btn Back") {
				bool open = met.Contains(button.name.Substring(6));
				// A photo's ant sprite and the collider of its fade sprite are both on for a met
				// creature and both off otherwise.
				Assert.Equal((open, open), (button.Find("Sprite (Ant)").GetComponent<UISprite>().enabled, button.Find("Sprite (Fade 1)").collider.enabled));
			}
		}
	}
}
