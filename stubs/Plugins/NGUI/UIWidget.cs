// Stand-in for NGUI's widgets (UILabel, UISprite): the asset-store package is not available here.
// Nothing is drawn; the widgets keep the text, colour and sprite name the game sets (enabled and
// transform.localScale come from the engine).
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
}

public class UISprite : MonoBehaviour
{
	public string spriteName;

	/// <summary>Would size the widget to its sprite's pixels; there are no atlases here, so the scale stays.</summary>
	public void MakePixelPerfect()
	{
	}
}
