// Stand-in for UnityEngine's ParticleSystem (Unity 4 API): no particles, only the play state over
// simulated time. It emits for duration (for ever when looping) after Play and stays alive
// startLifetime longer; Play, Stop and Clear act on the child systems too.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		public float duration = 5f;
		public float startLifetime = 5f;
		public bool loop = true;
		public bool playOnAwake = true;
		bool emitting;
		double playedAt, emitEnd = double.NegativeInfinity;

		public bool isPlaying { get { return emitting && (loop || Simulation.now < playedAt + duration); } }

		public void Play() { Play(true); }
		public void Play(bool withChildren)
		{
			if (withChildren) { foreach (ParticleSystem p in Family()) p.Play(false); return; }
			if (isPlaying) return;
			emitting = true;
			playedAt = Simulation.now;
		}

		// Stops emitting; particles already out live on.
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren)
		{
			if (withChildren) { foreach (ParticleSystem p in Family()) p.Stop(false); return; }
			if (isPlaying) emitEnd = Simulation.now;
			else if (emitting) emitEnd = playedAt + duration;
			emitting = false;
		}

		// Removes the particles that are out.
		public void Clear() { Clear(true); }
		public void Clear(bool withChildren)
		{
			if (withChildren) { foreach (ParticleSystem p in Family()) p.Clear(false); return; }
			emitEnd = double.NegativeInfinity;
			if (emitting && !isPlaying) emitting = false;
		}

		public bool IsAlive() { return IsAlive(true); }
		public bool IsAlive(bool withChildren)
		{
			if (withChildren)
			{
				foreach (ParticleSystem p in Family()) if (p.IsAlive(false)) return true;
				return false;
			}
			if (isPlaying) return true;
			double end = emitting ? playedAt + duration : emitEnd;
			return Simulation.now < end + startLifetime;
		}

		ParticleSystem[] Family() { return go.GetComponentsInChildren<ParticleSystem>(true); }

		internal override void Activated() { if (playOnAwake) Play(false); }
		internal override void Deactivated() { emitting = false; emitEnd = double.NegativeInfinity; }
	}
}
