// Stand-in for NGUI's UIPanel: the asset-store package is not available here. Keeps the alpha
// (clamped to 0..1) that the game fades; nothing is drawn.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	private float m_alpha = 1f;

	public float alpha
	{
		get { return m_alpha; }
		set { m_alpha = Mathf.Clamp01(value); }
	}
}
