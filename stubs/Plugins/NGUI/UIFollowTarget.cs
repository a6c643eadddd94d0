// Stand-in for NGUI/HUD Text's UIFollowTarget: the asset-store package is not available here. Keeps
// the target and the two cameras; placing the widget over the target on screen is drawing only, so
// nothing moves. Spawned() (the game's own addition) re-arms it after a pooled reuse.
using UnityEngine;

public class UIFollowTarget : MonoBehaviour
{
	public Transform target;
	public Camera gameCamera;
	public Camera uiCamera;

	public void Spawned()
	{
	}
}
