// Stand-in for Unity's UnityEngine.Mathf: float maths helpers, with the int overloads of Min/Max/Abs.
namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = (float)System.Math.PI;
		public const float Rad2Deg = 180f / PI;

		public static float Abs(float f) { return System.Math.Abs(f); }
		public static int Abs(int value) { return System.Math.Abs(value); }

		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		// With no values the result is 0; with one value it is that value.
		public static float Min(params float[] values)
		{
			if (values.Length == 0) return 0f;
			float m = values[0];
			for (int i = 1; i < values.Length; i++) if (values[i] < m) m = values[i];
			return m;
		}

		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }

		public static float Clamp(float value, float min, float max)
		{
			if (value < min) return min;
			if (value > max) return max;
			return value;
		}

		public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }

		public static float Lerp(float from, float to, float t) { return from + (to - from) * Clamp01(t); }

		// Moves by at most maxDelta and returns the target exactly once within reach.
		public static float MoveTowards(float current, float target, float maxDelta)
		{
			if (Abs(target - current) <= maxDelta) return target;
			return current + Sign(target - current) * maxDelta;
		}

		// 1 for zero and positive values, -1 for negative ones.
		public static float Sign(float f) { return f >= 0f ? 1f : -1f; }

		// Rounds half to even.
		public static float Round(float f) { return (float)System.Math.Round(f, System.MidpointRounding.ToEven); }
		public static int RoundToInt(float f) { return (int)System.Math.Round(f, System.MidpointRounding.ToEven); }
		public static int FloorToInt(float f) { return (int)System.Math.Floor(f); }

		public static float Sin(float f) { return (float)System.Math.Sin(f); }

		// Smooth 2D gradient noise in roughly 0..1 (own lattice-gradient implementation).
		public static float PerlinNoise(float x, float y)
		{
			int x0 = FloorToInt(x), y0 = FloorToInt(y);
			float fx = x - x0, fy = y - y0;
			float u = Fade(fx), v = Fade(fy);
			float n00 = Grad(x0, y0, fx, fy);
			float n10 = Grad(x0 + 1, y0, fx - 1f, fy);
			float n01 = Grad(x0, y0 + 1, fx, fy - 1f);
			float n11 = Grad(x0 + 1, y0 + 1, fx - 1f, fy - 1f);
			float nx0 = n00 + (n10 - n00) * u;
			float nx1 = n01 + (n11 - n01) * u;
			float n = nx0 + (nx1 - nx0) * v;
			// n lies in about -0.71..0.71; map to about 0..1.
			return Clamp01(0.5f + n * 0.7071f);
		}

		static float Fade(float t) { return t * t * t * (t * (t * 6f - 15f) + 10f); }

		static float Grad(int ix, int iy, float dx, float dy)
		{
			unchecked
			{
				uint h = (uint)ix * 0x8DA6B343u ^ (uint)iy * 0xD8163841u;
				h ^= h >> 13; h *= 0x85EBCA6Bu; h ^= h >> 16;
				double angle = (h & 0xFFFF) / 65536.0 * 2.0 * System.Math.PI;
				return (float)(System.Math.Cos(angle) * dx + System.Math.Sin(angle) * dy);
			}
		}
	}
}
