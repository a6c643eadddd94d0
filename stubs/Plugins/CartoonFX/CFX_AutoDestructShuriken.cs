// Stand-in for Cartoon FX's CFX_AutoDestructShuriken (with the game's parentParticle/childParticle
// fields): the asset-store package is not available here. Once its particle systems are no longer
// alive, it returns the effect to the pool that spawned it (every effect comes from a pool). The loop
// flags the systems woke with are restored each time the effect is spawned again.
using UnityEngine;

public class CFX_AutoDestructShuriken : MonoBehaviour
{
	/// <summary>The effect's root system (alive while it or any system under it is).</summary>
	public ParticleSystem parentParticle;
	/// <summary>A system under the root (may be empty).</summary>
	public ParticleSystem childParticle;

	private bool m_parentLoop, m_childLoop;

	void Awake()
	{
		m_parentLoop = parentParticle.loop;
		if (childParticle != null) m_childLoop = childParticle.loop;
	}

	void OnSpawned()
	{
		parentParticle.loop = m_parentLoop;
		if (childParticle != null) childParticle.loop = m_childLoop;
	}

	void Update()
	{
		if (parentParticle.IsAlive(true)) return;
		foreach (SpawnPool pool in PoolManager.Pools.Values) {
			if (pool.IsSpawned(transform)) pool.Despawn(transform);
		}
	}
}
