// Stand-in for the energy-bar package's UIProgressBarBase, UIFillProgressBar, UIRepeatProgressBar and
// EnergyBar: the asset-store package is not available here. Nothing is drawn; the bars keep the values
// the game sets (a progress bar's ValueF clamped to 0..1) and give them back.
using UnityEngine;

public class UIProgressBarBase : MonoBehaviour
{
	/// <summary>The object the bar would stay over on screen, seen through anchorCamera.</summary>
	public GameObject anchorObject;
	public Camera anchorCamera;
	private float m_value;

	public float ValueF
	{
		get { return m_value; }
		set { m_value = Mathf.Clamp01(value); }
	}
}

public class UIFillProgressBar : UIProgressBarBase
{
	public int valueMax;
	public Color colorVisible;
	public float effectBlinkRatePerSecond;
}

/// <summary>Would show repeated icons (stars) in proportion to ValueF.</summary>
public class UIRepeatProgressBar : UIProgressBarBase
{
}

/// <summary>Follows a slider, whose value is already 0..1.</summary>
public class EnergyBar : MonoBehaviour
{
	public float ValueF { get; set; }
}
