// Stand-in for the pool manager package (PoolManager, SpawnPool, the prefab dictionary): the asset-store
// package is not available here. Written from the game's calls: pools by name, prefabs by name (null when
// unknown), Spawn that reuses a despawned instance or instantiates one, Despawn that parks it for reuse.
using System.Collections.Generic;
using UnityEngine;

public static class PoolManager
{
	/// <summary>Every pool by name. Cleared by Simulation.Reset.</summary>
	public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();

	static PoolManager()
	{
		Simulation.OnReset += Pools.Clear;
	}
}

public class SpawnPoolsDict : Dictionary<string, SpawnPool>
{
	/// <summary>Stand-in only: makes a GameObject named poolName carrying a new SpawnPool and registers
	/// it. The pool's transform is its group: spawned and despawned instances live under it.</summary>
	public SpawnPool Create(string poolName)
	{
		SpawnPool pool = new GameObject(poolName).AddComponent<SpawnPool>();
		pool.poolName = poolName;
		this[poolName] = pool;
		return pool;
	}
}

/// <summary>Prefabs by name; an unknown name gives null.</summary>
public class PrefabsDict : Dictionary<string, Transform>
{
	public new Transform this[string prefabName]
	{
		get { Transform prefab; TryGetValue(prefabName, out prefab); return prefab; }
		set { base[prefabName] = value; }
	}
}

public class SpawnPool : MonoBehaviour
{
	public string poolName;
	public PrefabsDict prefabs = new PrefabsDict();

	// the prefab each instance was made from, and the despawned instances waiting for reuse
	private readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
	private readonly List<Transform> despawned = new List<Transform>();

	/// <summary>Stand-in only: registers prefab under its name. The prefab is kept inactive and never
	/// spawned itself; Spawn makes copies.</summary>
	public void AddPrefab(Transform prefab)
	{
		prefab.gameObject.SetActive(false);
		prefabs[prefab.name] = prefab;
	}

	/// <summary>Reuses a despawned instance of prefab or instantiates one ("name(Clone)"), places it
	/// under the group at pos/rot, activates it and broadcasts OnSpawned to its hierarchy.</summary>
	public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
	{
		Transform inst = despawned.Find(d => prefabOf[d] == prefab);
		if (inst != null) {
			despawned.Remove(inst);
		} else {
			GameObject copy = (GameObject)Object.Instantiate(prefab.gameObject);
			copy.name = prefab.name + "(Clone)";
			inst = copy.transform;
			prefabOf[inst] = prefab;
		}
		inst.parent = transform;
		inst.position = pos;
		inst.rotation = rot;
		inst.gameObject.SetActive(true);
		inst.BroadcastMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
		return inst;
	}

	/// <summary>Broadcasts OnDespawned, deactivates the instance and parks it under the group for
	/// reuse.</summary>
	public void Despawn(Transform inst)
	{
		inst.BroadcastMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
		inst.gameObject.SetActive(false);
		inst.parent = transform;
		despawned.Add(inst);
	}

	/// <summary>True for an instance this pool spawned and that is not despawned.</summary>
	public bool IsSpawned(Transform inst)
	{
		return prefabOf.ContainsKey(inst) && !despawned.Contains(inst);
	}
}
