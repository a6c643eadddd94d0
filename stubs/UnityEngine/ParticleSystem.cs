// Stand-in for UnityEngine's ParticleSystem (Unity 4 API): no particles, only the play state over
// simulated time. After Play (which plays the child systems too) or activation it emits for
// duration, for ever when looping, and stays alive startLifetime longer.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		public float duration = 5f;
		public float startLifetime = 5f;
		public bool loop = true;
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

		// The game always asks with the children.
		public bool IsAlive(bool withChildren)
		{
			foreach (ParticleSystem p in go.GetComponentsInChildren<ParticleSystem>(true))
			{
				if (p.Emitting || (p.playing && Simulation.now < p.playedAt + p.duration + p.startLifetime)) return true;
			}
			return false;
		}

		internal override void Activated() { PlayThis(); }
		internal override void Deactivated() { playing = false; }
	}
}
