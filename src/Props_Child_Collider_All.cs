using UnityEngine;

/// <summary>
/// Sits on a prop of one of the four floor borders. borderNum names the border as Floor_Update
/// does (0 left, 1 up, 2 right, 3 down); Floor_Update hides obsRenderer on the border it puts in
/// the last slot.
/// </summary>
public class Props_Child_Collider_All : MonoBehaviour
{
	public int borderNum;
	public Renderer[] obsRenderer;
}
