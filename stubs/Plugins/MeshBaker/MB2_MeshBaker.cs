// Stand-in for the Mesh Baker package's MB2_MeshBaker and its combiner: the asset-store package is not
// available here. Keeps the real set of combined objects and a result object (with a
// SkinnedMeshRenderer) standing for the combined mesh; no mesh is built or drawn.
using System.Collections.Generic;
using UnityEngine;

public class MB2_MeshBaker : MonoBehaviour
{
	/// <summary>The object holding the combined mesh; made by the first Apply or ClearMesh.</summary>
	public GameObject resultSceneObject;

	private readonly MB2_MeshCombiner m_combiner = new MB2_MeshCombiner();
	private readonly List<GameObject> m_toAdd = new List<GameObject>();
	private readonly List<GameObject> m_toDelete = new List<GameObject>();

	public MB2_MeshCombiner meshCombiner { get { return m_combiner; } }

	/// <summary>Queues objects to add to and delete from the combined mesh; Apply carries them out,
	/// deletions first, so an object in both sets ends up included.</summary>
	public void AddDeleteGameObjects(GameObject[] toAdd, GameObject[] toDelete)
	{
		if (toAdd != null) m_toAdd.AddRange(toAdd);
		if (toDelete != null) m_toDelete.AddRange(toDelete);
	}

	public void Apply()
	{
		List<GameObject> combined = m_combiner.GetObjectsInCombined();
		foreach (GameObject go in m_toDelete) combined.Remove(go);
		foreach (GameObject go in m_toAdd) if (!combined.Contains(go)) combined.Add(go);
		m_toAdd.Clear();
		m_toDelete.Clear();
		MakeResult();
	}

	/// <summary>Empties the combined mesh, the record of objects and the queues.</summary>
	public void ClearMesh()
	{
		m_combiner.GetObjectsInCombined().Clear();
		m_toAdd.Clear();
		m_toDelete.Clear();
		MakeResult();
	}

	private void MakeResult()
	{
		if (resultSceneObject != null) return;
		resultSceneObject = new GameObject(name + "-mesh");
		resultSceneObject.transform.parent = transform;
		resultSceneObject.AddComponent<SkinnedMeshRenderer>();
	}
}

public class MB2_MeshCombiner
{
	private readonly List<GameObject> m_combined = new List<GameObject>();

	/// <summary>The objects in the combined mesh (the live list).</summary>
	public List<GameObject> GetObjectsInCombined()
	{
		return m_combined;
	}
}
