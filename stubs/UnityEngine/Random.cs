// Stand-in for UnityEngine.Random (seedable random numbers, ranges, points in the unit circle), written from what src/ calls.
using System;

namespace UnityEngine
{
	public static class Random
	{
		private static int s_Seed = Environment.TickCount;
		private static System.Random s_Generator = new System.Random(s_Seed);

		public static int seed
		{
			get { return s_Seed; }
			set
			{
				s_Seed = value;
				s_Generator = new System.Random(value);
			}
		}

		// 0..1 with both ends included.
		public static float value
		{
			get { return (float)(s_Generator.Next() / (double)(int.MaxValue - 1)); }
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// The maximum is excluded.
		public static int Range(int min, int max)
		{
			if (max <= min)
			{
				return min;
			}
			return s_Generator.Next(min, max);
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				double radius = Math.Sqrt(s_Generator.NextDouble());
				double angle = s_Generator.NextDouble() * 2.0 * Math.PI;
				return new Vector2((float)(radius * Math.Cos(angle)), (float)(radius * Math.Sin(angle)));
			}
		}
	}
}
