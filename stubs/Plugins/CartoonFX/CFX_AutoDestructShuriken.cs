// Stand-in for Cartoon FX's CFX_AutoDestructShuriken (with the game's parentParticle/childParticle
// fields): the asset-store package is not available here. Once its particle systems are no longer
// alive, it returns the effect to the pool that spawned it (or destroys it when no pool did). The loop
// flags the systems woke with are restored each time the effect is spawned again.
using UnityEngine;

public class CFX_AutoDestructShuriken : MonoBehaviour
{
	/// <summary>The effect's root system; when empty, the one on this GameObject.</summary>
	public ParticleSystem parentParticle;
	/// <summary>A child system (may be empty).</summary>
	public ParticleSystem childParticle;

	private bool m_parentLoop, m_childLoop;
	private int m_enabledFrame;

	void Awake()
	{
		if (parentParticle == null) parentParticle = GetComponent<ParticleSystem>();
		if (parentParticle != null) m_parentLoop = parentParticle.loop;
		if (childParticle != null) m_childLoop = childParticle.loop;
	}

	void OnEnable()
	{
		m_enabledFrame = Time.frameCount;
	}

	void OnSpawned()
	{
		if (parentParticle != null) parentParticle.loop = m_parentLoop;
		if (childParticle != null) childParticle.loop = m_childLoop;
	}

	void Update()
	{
		// the first check waits a frame, so whoever spawned the effect can start it
		if (Time.frameCount <= m_enabledFrame) return;
		if ((parentParticle != null && parentParticle.IsAlive(true)) || (childParticle != null && childParticle.IsAlive(true))) return;
		foreach (SpawnPool pool in PoolManager.Pools.Values) {
			if (pool != null && pool.IsSpawned(transform)) {
				pool.Despawn(transform);
				return;
			}
		}
		Destroy(gameObject);
	}
}
