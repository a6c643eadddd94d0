// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite): the asset-store package is not available
// here. Nothing is drawn; the widgets keep the text, colour and sprite name the game sets (enabled and
// transform.localScale come from the engine).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName;

	/// <summary>Would size the widget to its sprite's pixels; there are no atlases here, so the scale stays.</summary>
	public void MakePixelPerfect()
	{
	}
}
