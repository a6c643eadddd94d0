/*
 * Holds an Inspector-assigned list of energy bars and has no logic.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_Stage_Config : MonoBehaviour {

	public List<EnergyBar> energyBar;

}
