/*
 * Finds and caches the first "mesh"-tagged grandchild under the first "animation"-tagged child; if
 * none is found it returns null and searches again on the next call.
 */
using UnityEngine;

public class AI_Child_Mesh : MonoBehaviour
{
	public GameObject childGameObject;

	public GameObject ChildMeshObject()
	{
		ChildGameObjectFinder();
		return childGameObject;
	}

	public void ChildGameObjectFinder()
	{
		if (childGameObject != null)
		{
			return;
		}
		foreach (Transform child in transform)
		{
			if (child.tag == "animation")
			{
				foreach (Transform grandChild in child)
				{
					if (grandChild.tag == "mesh")
					{
						childGameObject = grandChild.gameObject;
					}
				}
				break;
			}
		}
	}
}
