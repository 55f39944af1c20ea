// Stand-in for the Unity engine's Random: Range (int, max exclusive).
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();

		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
	}
}
