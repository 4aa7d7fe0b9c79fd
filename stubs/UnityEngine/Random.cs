// Stand-in for Unity's UnityEngine.Random (4.6 API): a seedable generator shared by the whole game.
namespace UnityEngine
{
	public static class Random
	{
		static int currentSeed;
		static uint s0, s1, s2, s3;

		static Random()
		{
			seed = System.Environment.TickCount;
		}

		// Setting the seed restarts the sequence; the same seed gives the same numbers.
		public static int seed
		{
			get { return currentSeed; }
			set
			{
				currentSeed = value;
				unchecked
				{
					uint z = (uint)value;
					s0 = Mix(ref z); s1 = Mix(ref z); s2 = Mix(ref z); s3 = Mix(ref z);
					if ((s0 | s1 | s2 | s3) == 0) s0 = 1;
				}
			}
		}

		static uint Mix(ref uint z)
		{
			unchecked
			{
				z += 0x9E3779B9u;
				uint x = z;
				x = (x ^ (x >> 16)) * 0x85EBCA6Bu;
				x = (x ^ (x >> 13)) * 0xC2B2AE35u;
				return x ^ (x >> 16);
			}
		}

		// xorshift128
		static uint NextUInt()
		{
			uint t = s0 ^ (s0 << 11);
			s0 = s1; s1 = s2; s2 = s3;
			s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
			return s3;
		}

		// 0..1, both ends included.
		public static float value
		{
			get { return (float)(NextUInt() / (double)uint.MaxValue); }
		}

		// Float range includes both ends; min and max may come in either order.
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// Int range excludes max; min == max gives min. With max < min the result lies in (max, min].
		public static int Range(int min, int max)
		{
			if (min == max) return min;
			if (min < max) return min + (int)(NextUInt() % (uint)(max - min));
			return max + 1 + (int)(NextUInt() % (uint)(min - max));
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

		// A uniformly distributed rotation.
		public static Quaternion rotation
		{
			get
			{
				double u1 = value, u2 = value * 2.0 * System.Math.PI, u3 = value * 2.0 * System.Math.PI;
				double a = System.Math.Sqrt(1.0 - u1), b = System.Math.Sqrt(u1);
				return new Quaternion((float)(a * System.Math.Sin(u2)), (float)(a * System.Math.Cos(u2)),
					(float)(b * System.Math.Sin(u3)), (float)(b * System.Math.Cos(u3)));
			}
		}
	}
}
