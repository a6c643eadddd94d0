// Stand-in for UnityEngine's Random: a seedable xorshift128 generator, so every run with the same seed is the same.
namespace UnityEngine
{
	public static class Random
	{
		const int DefaultSeed = 0;
		static uint s0, s1, s2, s3;

		static Random() { seed = DefaultSeed; }

		// Unity 4 API: setting the seed restarts the sequence.
		public static int seed
		{
			set
			{
				s0 = (uint)value;
				s1 = s0 * 1812433253u + 1u;
				s2 = s1 * 1812433253u + 1u;
				s3 = s2 * 1812433253u + 1u;
			}
		}

		internal static void ResetSeed() { seed = DefaultSeed; }

		static uint Next()
		{
			uint t = s0 ^ (s0 << 11);
			s0 = s1; s1 = s2; s2 = s3;
			s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
			return s3;
		}

		// A float in [0, 1], both ends included as in Unity.
		public static float value { get { return (Next() & 0x7FFFFFu) / (float)0x7FFFFF; } }

		// A float in [min, max].
		public static float Range(float min, float max) { return min + (max - min) * value; }

		// An int in [min, max); min when max <= min.
		public static int Range(int min, int max)
		{
			if (max <= min) return min;
			return (int)(min + (long)(Next() % (ulong)((long)max - min)));
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (v.sqrMagnitude <= 1f) return v;
				}
			}
		}
	}
}
