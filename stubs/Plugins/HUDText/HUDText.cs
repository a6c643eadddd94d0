// Stand-in for the HUD Text package's HUDText: the asset-store package is not available here. Add
// would float a text up over the target and fade it; that is drawing only and nothing reads it back,
// so it does nothing.
using UnityEngine;

public class HUDText : MonoBehaviour
{
	public void Add(object value, Color color, float stayDuration)
	{
	}
}
