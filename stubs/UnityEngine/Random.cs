// Stand-in for UnityEngine.Random (seedable random numbers, ranges, points in circles and spheres), written from what src/ calls.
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

		public static Vector3 onUnitSphere
		{
			get
			{
				double z = s_Generator.NextDouble() * 2.0 - 1.0;
				double angle = s_Generator.NextDouble() * 2.0 * Math.PI;
				double ring = Math.Sqrt(Math.Max(0.0, 1.0 - z * z));
				return new Vector3((float)(ring * Math.Cos(angle)), (float)(ring * Math.Sin(angle)), (float)z);
			}
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				return onUnitSphere * (float)Math.Cbrt(s_Generator.NextDouble());
			}
		}

		// Uniformly distributed unit quaternion (Shoemake's method).
		public static Quaternion rotation
		{
			get
			{
				double u1 = s_Generator.NextDouble();
				double u2 = s_Generator.NextDouble() * 2.0 * Math.PI;
				double u3 = s_Generator.NextDouble() * 2.0 * Math.PI;
				double a = Math.Sqrt(1.0 - u1);
				double b = Math.Sqrt(u1);
				return new Quaternion((float)(a * Math.Sin(u2)), (float)(a * Math.Cos(u2)), (float)(b * Math.Sin(u3)), (float)(b * Math.Cos(u3)));
			}
		}
	}
}
