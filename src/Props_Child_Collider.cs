using UnityEngine;

/// <summary>
/// Sits on the root of ants, items and blocks and shows or hides their mesh. While an ability holds
/// the mesh (the ghost's invisibility), ordinary rendering does not show it.
/// </summary>
public class Props_Child_Collider : MonoBehaviour
{
	public Renderer myMesh;
	public bool isOnAbility = false;

	void Awake ()
	{
		this.MeshFinder ();
	}

	/// <summary>
	/// Only searches while myMesh is unset: the mesh-tagged child of the first child tagged
	/// "childProps" (blocks, items) or "animation" (ants).
	/// </summary>
	public void MeshFinder ()
	{
		if (this.myMesh == null) {
			foreach (Transform child in this.transform) {
				if (child.tag == "childProps" || child.tag == "animation") {
					foreach (Transform mesh in child) {
						if (mesh.tag == "mesh" || mesh.tag == "meshAlpha" || mesh.tag == "meshAlphaJpeg" || mesh.tag == "meshJpeg") {
							this.myMesh = mesh.renderer;
						}
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// A pooled prop comes back whole: ExplodeMesh may have hidden its mesh before the despawn.
	/// </summary>
	void OnSpawned ()
	{
		this.isOnAbility = false;
		this.MeshRendering (true);
	}

	public void MeshRendering (bool isVisible)
	{
		if (this.myMesh != null && !(isVisible && this.isOnAbility)) {
			this.myMesh.enabled = isVisible;
		}
	}

	/// <summary>
	/// Hiding hands the mesh to the ability, showing hands it back. MeshFlicker calls this many
	/// times a second.
	/// </summary>
	public void MeshRenderingAbility (bool isVisible)
	{
		this.isOnAbility = !isVisible;

		if (this.myMesh != null) {
			this.myMesh.enabled = isVisible;
		}
	}

	/// <summary>
	/// As Obstacle_Box.ExplodeMesh: the mesh is hidden and shattered only when it has a MeshExploder.
	/// </summary>
	public void ExplodeMesh ()
	{
		this.MeshFinder ();

		if (this.myMesh != null) {
			MeshExploder myExploder = this.myMesh.GetComponent<MeshExploder> ();

			if (myExploder != null) {
				this.myMesh.enabled = false;
				myExploder.Explode ();
			}
		}
	}
}
