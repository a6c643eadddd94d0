// Stand-in for NGUI's NGUITools: the asset-store package is not available here. Only
// FindCameraForLayer, which the game uses to find the UI camera.
using UnityEngine;

public static class NGUITools
{
	/// <summary>An enabled camera on that layer, or null.</summary>
	public static Camera FindCameraForLayer(int layer)
	{
		foreach (Camera cam in Camera.allCameras) if (cam.gameObject.layer == layer) return cam;
		return null;
	}
}
