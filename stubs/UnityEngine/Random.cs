// Stand-in for the Unity engine: UnityEngine.Random, the xorshift128 generator Unity uses, so seeded runs repeat exactly.
namespace UnityEngine
{
	public static class Random
	{
		static uint s0, s1, s2, s3;

		// A fixed start, so that runs repeat even without InitState.
		static Random()
		{
			InitState(0);
		}

		public static void InitState(int seed)
		{
			s0 = (uint)seed;
			s1 = s0 * 1812433253U + 1U;
			s2 = s1 * 1812433253U + 1U;
			s3 = s2 * 1812433253U + 1U;
		}

		static uint Next()
		{
			uint t = s0 ^ (s0 << 11);
			s0 = s1;
			s1 = s2;
			s2 = s3;
			s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
			return s3;
		}

		// max is excluded (when min < max).
		public static int Range(int min, int max)
		{
			if (min < max)
				return (int)(Next() % (uint)(max - min)) + min;
			if (min > max)
				return min - (int)(Next() % (uint)(min - max));
			return min;
		}
	}
}
