// Stand-in for the Unity engine: UnityEngine.Mathf, with Unity's float formulas.
using System;

namespace UnityEngine
{
	/// <summary>
	/// A static class here, while Unity's Mathf is a struct.
	/// </summary>
	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI * 2F / 360F;
		public const float Rad2Deg = 1F / Deg2Rad;

		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int value) { return Math.Abs(value); }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Ceil(float f) { return (float)Math.Ceiling(f); }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
		// Equal within a millionth of the larger magnitude, or a few float epsilons near zero.
		public static bool Approximately(float a, float b) { return Math.Abs(b - a) < Math.Max(1E-06F * Math.Max(Math.Abs(a), Math.Abs(b)), float.Epsilon * 8); }

		public static float Clamp(float value, float min, float max)
		{
			if (value < min)
				value = min;
			else if (value > max)
				value = max;
			return value;
		}

		public static float Clamp01(float value)
		{
			if (value < 0F)
				return 0F;
			if (value > 1F)
				return 1F;
			return value;
		}
	}
}
