/*
 * Drives an almanac screen that shows one ant's stats, portrait and description, and unlocks the
 * photo buttons for ants already reached. AlmanacByLevel takes a level array: the first entry
 * picks which ant's page to show, and the second decides which photo buttons come back on after
 * every button is disabled. Each Almanac page method assigns six write-only properties, which
 * write text to the labels and pick a colour or sprite scale from the value. Assigning AntNature
 * restarts a coroutine that fades the description panel in. Buttons are found by name under a
 * child transform called "Ants Button", so those hierarchy names must match the strings used here.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_Almanac_Data : MonoBehaviour {
	// PUBLIC ====================
	// Lifeview
	public UILabel uiLblLife;
	public UILabel uiLblSpeed;
	public UILabel uiLblBehave;
	public UILabel uiLblAbility;
	// Profile
	public UILabel uiLblAntName;
	/// <summary>
	/// AntProfile sets this sprite's name and scale, and PanelFadeIn animates the alpha of
	/// uiPnlDesc.
	/// </summary>
	public UISprite uiSpriteAnt;
	public UILabel uiLblNature;
	public UIPanel uiPnlDesc;
	
	// ===========================
	void Start() {
		// Black is the default page, the same one AlmanacByLevel falls back to when the first
		// level is 4 or less.
		AlmanacBlack ();
	}
	
	// Fade in panel
	IEnumerator PanelFadeIn () {
		// Alpha is reset to 0 so every restart fades from fully transparent. Each step adds half
		// of Time.deltaTime, so with a delta of 0.02 each step adds 0.01 and the fade takes 100
		// steps.
		uiPnlDesc.alpha = 0;
		while (uiPnlDesc.alpha < 1) {
			uiPnlDesc.alpha += Time.deltaTime * 0.5f;
			yield return new WaitForFixedUpdate ();
		}
	}
	
	// ==========================
	void AlmanacByLevel (int[] level) {
		// Every photo button is hidden first, so only the ones the second level enables again stay
		// visible.
		DisableAllBtns ();
		
		// Thresholds are tested from the highest down, and the first match wins. For example,
		// level[0] = 45 fails >65, >56 and >52, then passes >43 and shows Army. The array must
		// hold at least two entries.
		if (level[0] > 65) {
			AlmanacPharaoh();
		} else if (level[0] > 56) {
			AlmanacSlaveMaster();
		} else if (level[0] > 52) {
			AlmanacBullet();
		} else if (level[0] > 43) {
			AlmanacArmy();
		} else if (level[0] > 39) {
			AlmanacOdor();
		} else if (level[0] > 30) {
			AlmanacGhost();
		} else if (level[0] > 24) {
			AlmanacLemon();
		} else if (level[0] > 20) {
			AlmanacLeafCutter();
		} else if (level[0] > 16) {
			AlmanacBigHead();
		} else if (level[0] > 13) {
			AlmanacHoneyPot();
		} else if (level[0] > 8) {
			AlmanacCrazy();
		} else if (level[0] > 4) {
			AlmanacFire();
		} else {
			AlmanacBlack ();
		}
		
		// Unlike the chain above, these checks are independent, so a higher level also enables
		// every lower ant. For example, level[1] = 20 fails >20 but passes >16, >13, >8 and >4,
		// which enables BigHead, HoneyPot, Crazy and Fire.
		if (level[1] > 65) {
			EnableBtns ("Photo Pharaoh");
		}
		if (level[1] > 56) {
			EnableBtns ("Photo SlaveMaster");
		}
		if (level[1] > 52) {
			EnableBtns ("Photo Bullet");
		}
		if (level[1] > 43) {
			EnableBtns ("Photo Army");
		}
		if (level[1] > 39) {
			EnableBtns ("Photo Odor");
		}
		if (level[1] > 30) {
			EnableBtns ("Photo Ghost");
		}
		if (level[1] > 24) {
			EnableBtns ("Photo Lemon");
		}
		if (level[1] > 20) {
			EnableBtns ("Photo LeafCutter");
		}
		if (level[1] > 16) {
			EnableBtns ("Photo BigHead");
		}
		if (level[1] > 13) {
			EnableBtns ("Photo HoneyPot");
		}
		if (level[1] > 8) {
			EnableBtns ("Photo Crazy");
		}
		if (level[1] > 4) {
			EnableBtns ("Photo Fire");
		}
		
		// Black is enabled whatever the second level is.
		EnableBtns ("Photo Black");
	}
	
	// =============================
	void EnableBtns (string btnName) {
		// The "Ants Button" child must exist, because the second Find is called on its result. An
		// unknown button name returns null and is skipped.
		Transform btnAnt = transform.Find ("Ants Button").Find (btnName);
		
		if (btnAnt != null) {
			foreach (Transform child in btnAnt) {
				// Only three children are touched: the label, the ant sprite, and the collider on
				// "Sprite (Fade 1)". This is the same set that DisableAllBtns turns off, and any
				// other child keeps its state.
				switch (child.name) {
				case "Label":
					child.GetComponent<UILabel> ().enabled = true;
					break;
				case "Sprite (Ant)":
					child.GetComponent<UISprite> ().enabled = true;
					break;
				case "Sprite (Fade 1)":
					child.collider.enabled = true;
					break;				
				default:
					break;
				}
			}
		}
	}
	
	// =============================
	void DisableAllBtns () {
		foreach (Transform child in transform.Find ("Ants Button")) {
			// Every button except "Btn Back" has its three parts turned off, so the back button
			// keeps whatever state it had.
			if (child.name != "Btn Back") {
				foreach (Transform child2 in child) {
					switch (child2.name) {
					case "Label":
						child2.GetComponent<UILabel> ().enabled = false;
						break;
					case "Sprite (Ant)":
						child2.GetComponent<UISprite> ().enabled = false;
						break;
					case "Sprite (Fade 1)":
						child2.collider.enabled = false;
						break;				
					default:
						break;
					}
				}
			}
		}
	}
	
	// =============================
	string AntLife {
		// Write-only property that sets the text and picks a colour from the value. Any
		// unrecognised value gets the same dark green as "Small".
		set {
			uiLblLife.text = value;
			
			switch (value) {
			case "Small":
				uiLblLife.color = new Color (0f, 0.5f, 0.25f, 1);
				break;
			case "Medium":
				uiLblLife.color = Color.yellow;
				break;
			case "Large":
				uiLblLife.color = Color.green;
				break;
			case "Extra Large":
				uiLblLife.color = new Color (0, 0.5f, 1, 1);
				break;
			default:
				uiLblLife.color = new Color (0f, 0.5f, 0.25f, 1);
				break;
			}
		}
	}
	
	// =============================
	string AntSpeed {
		// Write-only property. An unrecognised value falls back to yellow, the same as "Slow",
		// while "Normal" shows a yellow-green.
		set {
			uiLblSpeed.text = value;
			
			switch (value) {
			case "Slow":
				uiLblSpeed.color = Color.yellow;
				break;
			case "Normal":
				uiLblSpeed.color = new Color (0.5f, 1, 0, 1);
				break;
			case "Fast":
				uiLblSpeed.color = Color.green;
				break;
			case "Super Fast":
				uiLblSpeed.color = new Color (0, 1, 0.5f, 1);
				break;
			default:
				uiLblSpeed.color = Color.yellow;
				break;
			}
		}
	}
	
	// =============================
	string AntBehave {
		set {
			uiLblBehave.text = value;
			
			// Only the exact string "Aggressive" turns red, so "UnAggressive" and any other text
			// show green.
			if (value != "Aggressive") {
				uiLblBehave.color = Color.green;
			} else {
				uiLblBehave.color = Color.red;
			}
		}
	}
	
	// =============================
	string AntAbility {
		set {
			uiLblAbility.text = value;
			
			// Any value other than the exact string "None" is shown in red.
			if (value != "None") {
				uiLblAbility.color = Color.red;
			} else {
				uiLblAbility.color = Color.white;
			}
		}
	}
	
	// =============================
	string AntNature {
		set {
			uiLblNature.text = value;
			
			// The coroutine is stopped and started by name, so a new description restarts the fade
			// from zero instead of running two fades on the same panel.
			StopCoroutine ("PanelFadeIn");
			StartCoroutine ("PanelFadeIn");
		}
	}
	
	// =============================
	string AntProfile {
		set {
			// One value drives both the sprite name and the title. For example, "Army" selects
			// sprite "Army" and labels it "Army Ant".
			uiSpriteAnt.spriteName = value;
			uiLblAntName.text = value + " Ant";
			
			// Each known name gets a fixed local scale. Any other name falls to MakePixelPerfect,
			// which sizes the sprite from its source image.
			switch (value) {
			case "Army":
				uiSpriteAnt.transform.localScale = new Vector3 (86, 126, 1);
				break;
			case "BigHead":
				uiSpriteAnt.transform.localScale = new Vector3 (126, 125, 1);
				break;
			case "Black":
				uiSpriteAnt.transform.localScale = new Vector3 (106.7367f, 101.694f, 1);
				break;
			case "Bullet":
				uiSpriteAnt.transform.localScale = new Vector3 (125, 128, 1);
				break;
			case "Crazy":
				uiSpriteAnt.transform.localScale = new Vector3 (66, 127, 1);
				break;
			case "Fire":
				uiSpriteAnt.transform.localScale = new Vector3 (89, 128, 1);
				break;
			case "Ghost":
				uiSpriteAnt.transform.localScale = new Vector3 (112.2288f, 151.2135f, 1);
				break;
			case "HoneyPot":
				uiSpriteAnt.transform.localScale = new Vector3 (96.58755f, 92.06003f, 1);
				break;
			case "LeafCutter":
				uiSpriteAnt.transform.localScale = new Vector3 (82, 128, 1);
				break;
			case "Lemon":
				uiSpriteAnt.transform.localScale = new Vector3 (108, 128, 1);
				break;
			case "Odor":
				uiSpriteAnt.transform.localScale = new Vector3 (98, 128, 1);
				break;
			case "Pharaoh":
				uiSpriteAnt.transform.localScale = new Vector3 (127, 127, 1);
				break;
			case "SlaveMaster":
				uiSpriteAnt.transform.localScale = new Vector3 (109.5714f, 182.1447f, 1);
				break;
			default:
				uiSpriteAnt.MakePixelPerfect ();
				break;
			}
		}
	}
	
	// Ants description
	void AlmanacArmy () {
		// Every page assigns Life, Speed, Behave, Ability and Profile first and Nature last, so
		// the fade restarts after the other fields already show the new ant.
		AntLife = "Large";
		AntSpeed = "Normal";
		AntBehave = "Aggressive";
		AntAbility = "DisableItem";
		AntProfile = "Army";
		// A leading newline, as here, pushes the description text down one line inside the label.
		AntNature = "\nThey Travel in vast swarms and preying mainly on other insects.\n" +
					"An aggressive normal moving creature that disable players weaponry.";
	}
	/// <summary>
	/// The stats shown come only from these assignments, so changing a page means editing the
	/// strings here. The setters' colour switches only recognise their exact spellings.
	/// </summary>
	void AlmanacBigHead () {
		AntLife = "Extra Large";
		AntSpeed = "Normal";
		AntBehave = "Aggressive";
		AntAbility = "None";
		AntProfile = "BigHead";
		AntNature = "It's name came from its very large head which accumulates large quantity of its weight.\n" +
					"An aggressive slow moving creature but as its head acts as its armor or shield, it makes it very hard to kill.";
	}
	/// <summary>
	/// The Black page is used both by Start and by the lowest level band, so changes here affect
	/// both.
	/// </summary>
	void AlmanacBlack () {
		AntLife = "Small";
		AntSpeed = "Normal";
		AntBehave = "UnAggressive";
		AntAbility = "None";
		AntProfile = "Black";
		AntNature = "A small ant which is black in colour and is typically found in and around houses.\n" +
					"A nonaggressive normal moving creature and by definition, its easy to kill thus it post small threat to player.";
	}
	/// <summary>
	/// Bullet is shown for a first level from 53 to 56.
	/// </summary>
	void AlmanacBullet () {
		AntLife = "Medium";
		AntSpeed = "Slow";
		AntBehave = "Aggressive";
		AntAbility = "Bullet Fire";
		AntProfile = "Bullet";
		AntNature = "It's name come of its strong and potent sting, which is said to be as painful as being shot with a bullet.\n" +
				 	"An aggressive slow moving creature that attacks like a bullet shot from a gun when sees its target, straight to its position.";
	}
	void AlmanacCrazy () {
		AntLife = "Small";
		AntSpeed = "Normal";
		AntBehave = "UnAggressive";
		AntAbility = "Crazy Run";
		AntProfile = "Crazy";
		AntNature = "Crazy ants seem to run in all directions with no clear purpose, as if they're a little crazy.\n" +
			 		"A nonaggressive normal moving creature, but beware, there are times that its brain loose it screw and run like crazy.";
	}
	/// <summary>
	/// Fire is shown for a first level from 5 to 8, the lowest band above the Black default.
	/// </summary>
	void AlmanacFire () {
		AntLife = "Small";
		AntSpeed = "Normal";
		AntBehave = "Aggressive";
		AntAbility = "None";
		AntProfile = "Fire";
		AntNature = "\nA tropical ant that has a painful and sometimes dangerous sting.\n" +
			 		"An aggressive normal moving but easy to kill creature that can give a considerable threat.";
	}
	/// <summary>
	/// An ability other than "None" shows in red, so this page's ability label is red.
	/// </summary>
	void AlmanacGhost () {
		AntLife = "Medium";
		AntSpeed = "Fast";
		AntBehave = "UnAggressive";
		AntAbility = "Turn Invicible";
		AntProfile = "Ghost";
		AntNature = "It has pale, almost translucent coloring of its body, making it looks like a ghost.\n" +
			 		"A nonaggressive normal moving creature that turns invicible on specific amount of time.";
	}
	void AlmanacHoneyPot () {
		AntLife = "Small";
		AntSpeed = "Slow";
		AntBehave = "UnAggressive";
		AntAbility = "Slow Splat";
		AntProfile = "HoneyPot";
		AntNature = "They are over feed with sweet juice, made from dead insects and flower nectar, for the purpose of becoming a living livestock.\n" +
			 		"A nonaggressive super slow moving creature that splash slowing juice on ground when it died.";
	}
	void AlmanacLeafCutter () {
		AntLife = "Medium";
		AntSpeed = "Normal";
		AntBehave = "Aggressive";
		AntAbility = "Scissor Slice";
		AntProfile = "LeafCutter";
		AntNature = "They are types of ants that cut and carry off the leaves of plants which they use in culturing various fungi for food.\n" +
			 		"An aggressive normal moving creature that slice things specifically to players weaponries.";
	}
	void AlmanacLemon () {
		AntLife = "Small";
		AntSpeed = "Slow";
		AntBehave = "Aggressive";
		AntAbility = "Splat Acid";
		AntProfile = "Lemon";
		AntNature = "Its a species of ant that is notable for the creation of Devil's gardens. Using its own herbicide they are able to shape its surroundings.\n" +
			 		"An aggressive slow moving creature that splash acid juice on ground when it died.";
	}
	void AlmanacOdor () {
		AntLife = "Small";
		AntSpeed = "Fast";
		AntBehave = "UnAggressive";
		AntAbility = "Posionous Gas";
		AntProfile = "Odor";
		AntNature = "It lives up to their name. When the nest is threatened, these ants emit butyric acid, a foul-smelling compound.\n" +
			 		"A nonaggressive fast moving creature that produce foul smelling gas on air when it died.";
	}
	/// <summary>
	/// Pharaoh is shown for any first level above 65, the top of the chain.
	/// </summary>
	void AlmanacPharaoh () {
		AntLife = "Large";
		AntSpeed = "Fast";
		AntBehave = "UnAggressive";
		AntAbility = "Summon Ant";
		AntProfile = "Pharaoh";
		AntNature = "Its a small yellowish ant that has established itself worldwide, living as a pest in heated buildings.\n" +
			 		"A nonaggressive fast moving creature that summons one or two types of ants over a period of time.";
	}
	/// <summary>
	/// SlaveMaster is shown for a first level from 57 to 65.
	/// </summary>
	void AlmanacSlaveMaster () {
		AntLife = "Extra Large";
		AntSpeed = "Fast";
		AntBehave = "Aggressive";
		AntAbility = "Eat All You Can";
		AntProfile = "SlaveMaster";
		AntNature = "They raid enemies nest and steal their pupae and as the pupae hatch, it becomes workers thats feeds the slave masters.\n" +
			 		"An aggressive normal moving creature that eats anything specifically insect and sweets.";
	}
}
