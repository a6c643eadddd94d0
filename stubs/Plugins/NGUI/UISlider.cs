// Stand-in for NGUI's UISlider: the asset-store package is not available here. Holds the value (0..1)
// that the user would drag; nothing is drawn.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public float sliderValue = 1f;
}
