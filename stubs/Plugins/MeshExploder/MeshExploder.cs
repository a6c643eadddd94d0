// Stand-in for the Mesh Exploder package's MeshExploder: the asset-store package is not available
// here. Explode() would throw out fragments of the mesh it sits on; that is drawing only, so it does
// nothing.
using UnityEngine;

public class MeshExploder : MonoBehaviour
{
	public void Explode()
	{
	}
}
