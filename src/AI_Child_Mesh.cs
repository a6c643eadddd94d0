using UnityEngine;

public class AI_Child_Mesh : MonoBehaviour
{
	public GameObject childGameObject;

	/// <summary>
	/// Lazily finds and caches the "mesh"-tagged grandchild under the first "animation"-tagged
	/// child.
	/// </summary>
	public GameObject ChildMeshObject()
	{
		ChildGameObjectFinder();
		return childGameObject;
	}

	public void ChildGameObjectFinder()
	{
		if (!(childGameObject == null))
		{
			return;
		}
		foreach (Transform item in base.transform)
		{
			if (item.tag == "animation")
			{
				{
					foreach (Transform item2 in item)
					{
						if (item2.tag == "mesh")
						{
							childGameObject = item2.gameObject;
						}
					}
					// Stops after the first "animation" child even if it had no "mesh" child.
					break;
				}
			}
		}
	}
}
