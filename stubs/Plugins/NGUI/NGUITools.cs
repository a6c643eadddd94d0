// Stand-in for NGUI's NGUITools: the asset-store package is not available here. Only
// FindCameraForLayer, which the game uses to find the UI camera.
using UnityEngine;

public static class NGUITools
{
	/// <summary>An enabled camera on that layer, else one whose culling mask draws the layer, else null.</summary>
	public static Camera FindCameraForLayer(int layer)
	{
		Camera[] cameras = Camera.allCameras;
		foreach (Camera cam in cameras) if (cam.gameObject.layer == layer) return cam;
		foreach (Camera cam in cameras) if ((cam.cullingMask & (1 << layer)) != 0) return cam;
		return null;
	}
}
