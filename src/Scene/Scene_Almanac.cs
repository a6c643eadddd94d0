using UnityEngine;
using static Scene_Game;

/// <summary>
/// Builds the almanac screen in code (in Unity it is part of the menu scene), with only the objects
/// UI_Almanac_Data looks up: the "Ants Button" group with a "Photo <Name>" button per creature (its
/// "Label", "Sprite (Ant)" and "Sprite (Fade 1)", whose collider takes the clicks) and "Btn Back",
/// the stat and name labels, the creature's sprite and the description panel with its label. A
/// photo button sends its creature's Almanac<Name> message to the screen; the menu sends
/// AlmanacByLevel with the level to show and the level reached. The screen is built inactive and
/// activated at the end, so Start shows the first page.
/// </summary>
public static class Scene_Almanac
{
	static readonly string[] Creatures = { "Army", "BigHead", "Black", "Bullet", "Crazy", "Fire", "Ghost",
		"HoneyPot", "LeafCutter", "Lemon", "Odor", "Pharaoh", "SlaveMaster" };

	public static UI_Almanac_Data Load()
	{
		GameObject screen = new GameObject("Panel Almanac");
		screen.SetActive(false);
		screen.layer = LayerMask.NameToLayer("UI");
		UI_Almanac_Data almanac = screen.AddComponent<UI_Almanac_Data>();

		GameObject buttons = Child(screen, "Ants Button");
		foreach (string creature in Creatures) {
			GameObject photo = Child(buttons, "Photo " + creature);
			Label(photo, "Label", creature);
			Child(photo, "Sprite (Ant)").AddComponent<UISprite>().spriteName = creature;
			Child(photo, "Sprite (Fade 1)").AddComponent<BoxCollider>();
		}
		GameObject back = Child(buttons, "Btn Back");
		Label(back, "Label", "Back");
		back.AddComponent<BoxCollider>();

		almanac.uiLblLife = Label(screen, "Life Label", "");
		almanac.uiLblSpeed = Label(screen, "Speed Label", "");
		almanac.uiLblBehave = Label(screen, "Behave Label", "");
		almanac.uiLblAbility = Label(screen, "Ability Label", "");
		almanac.uiLblAntName = Label(screen, "Name Label", "");
		almanac.uiSpriteAnt = Child(screen, "Sprite Ant").AddComponent<UISprite>();
		GameObject desc = Child(screen, "Panel Desc");
		almanac.uiPnlDesc = desc.AddComponent<UIPanel>();
		almanac.uiLblNature = Label(desc, "Nature Label", "");

		screen.SetActive(true);
		return almanac;
	}
}
