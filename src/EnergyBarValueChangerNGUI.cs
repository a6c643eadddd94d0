/*
 * Each frame, pushes the slider's value to every listed energy bar.
 */
using UnityEngine;

public class EnergyBarValueChangerNGUI : MonoBehaviour
{
	public EnergyBar[] energyBars;
	public UISlider slider;

	void Update ()
	{
		if (slider == null)
			slider = GetComponent<UISlider>();

		foreach (EnergyBar bar in energyBars)
			bar.ValueF = slider.sliderValue;
	}
}
