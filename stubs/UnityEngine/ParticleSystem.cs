// Stand-in for UnityEngine's ParticleSystem (Unity 4 API): no particles, only the play state over
// simulated time. After Play (which plays the child systems too) or activation with playOnAwake it
// emits for duration, for ever when looping, and stays alive startLifetime longer.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		public float duration = 5f;
		public float startLifetime = 5f;
		public bool loop = true;
		public bool playOnAwake = true;
		bool playing;
		double playedAt;

		bool Emitting { get { return playing && (loop || Simulation.now < playedAt + duration); } }

		public void Play()
		{
			foreach (ParticleSystem p in go.GetComponentsInChildren<ParticleSystem>(true)) p.PlayThis();
		}

		void PlayThis()
		{
			if (Emitting) return;
			playing = true;
			playedAt = Simulation.now;
		}

		public bool IsAlive(bool withChildren)
		{
			if (!withChildren) return Emitting || (playing && Simulation.now < playedAt + duration + startLifetime);
			foreach (ParticleSystem p in go.GetComponentsInChildren<ParticleSystem>(true))
			{
				if (p.IsAlive(false)) return true;
			}
			return false;
		}

		internal override void Activated() { if (playOnAwake) PlayThis(); }
		internal override void Deactivated() { playing = false; }
	}
}
