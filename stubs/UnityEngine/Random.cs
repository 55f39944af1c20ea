// Stand-in for the Unity engine's Random: Range (int max exclusive, float max inclusive) and value.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();

		public static void InitState(int seed) { rng = new System.Random(seed); }

		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }

		public static float Range(float min, float max)
		{
			float t = (float)(rng.Next(0, 16777217) / 16777216.0);
			return min + (max - min) * t;
		}

		public static float value { get { return Range(0f, 1f); } }
	}
}
