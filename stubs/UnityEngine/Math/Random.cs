// Stand-in for UnityEngine.Random: one shared generator; InitState(seed) makes runs repeatable (tests).
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();

		public static void InitState(int seed) { rng = new System.Random(seed); }

		// In [0, 1], both ends included.
		public static float value { get { return (float)(rng.Next() / (double)(int.MaxValue - 1)); } }

		// min included, max excluded; when max < min the result lies in (max, min].
		public static int Range(int min, int max)
		{
			if (min < max)
				return min + (int)(rng.NextInt64((long)max - min));
			if (min > max)
				return min - (int)(rng.NextInt64((long)min - max));
			return min;
		}

		// Both ends included.
		public static float Range(float min, float max) { return min + (max - min) * value; }
	}
}
