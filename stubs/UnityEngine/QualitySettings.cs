// Stand-in for the Unity engine's QualitySettings: there is no renderer, so it only keeps the quality level in force.
namespace UnityEngine
{
	public static class QualitySettings
	{
		internal static int level;

		public static int GetQualityLevel() { return level; }

		public static void SetQualityLevel(int index) { level = index; }
	}
}
