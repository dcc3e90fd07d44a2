// Stand-in for UnityEngine.Random (the Unity engine is not available here).
namespace UnityEngine
{
	// Xorshift128 as Unity's; a fixed start seed, so runs repeat.
	public sealed class Random
	{
		const int DefaultSeed = 12345;

		static int mSeed;
		static uint s0, s1, s2, s3;

		static Random()
		{
			InitState(DefaultSeed);
		}

		public static int seed
		{
			get { return mSeed; }
			set { InitState(value); }
		}

		public static void InitState(int newSeed)
		{
			mSeed = newSeed;
			s0 = (uint)newSeed;
			s1 = s0 * 1812433253u + 1u;
			s2 = s1 * 1812433253u + 1u;
			s3 = s2 * 1812433253u + 1u;
		}

		static uint NextUInt()
		{
			uint t = s0 ^ (s0 << 11);
			s0 = s1;
			s1 = s2;
			s2 = s3;
			s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
			return s3;
		}

		// 0..1 inclusive.
		public static float value
		{
			get { return (NextUInt() & 0x7FFFFFu) / 8388607f; }
		}

		public static float Range(float min, float max)
		{
			float t = value;
			return min + (max - min) * t;
		}

		// min inclusive, max exclusive (min when they are equal).
		public static int Range(int min, int max)
		{
			if (min == max)
				return min;
			if (min < max)
				return (int)(min + (long)(NextUInt() % (uint)((long)max - min)));
			return (int)(min - (long)(NextUInt() % (uint)((long)min - max)));
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				float angle = value * 2f * Mathf.PI;
				float r = Mathf.Sqrt(value);
				return new Vector2(Mathf.Cos(angle) * r, Mathf.Sin(angle) * r);
			}
		}

		public static Quaternion rotation
		{
			get
			{
				return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f));
			}
		}
	}
}
