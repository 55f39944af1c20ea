// Stand-in for the Unity engine's Screen, GUI and Gizmos: a fixed phone-sized screen; there is no renderer, so nothing is drawn.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
	}

	public static class GUI
	{
		static Color tint = Color.white;

		public static Color color { get { return tint; } set { tint = value; } }

		public static void DrawTexture(Rect position, Texture image) { }
	}

	public static class Gizmos
	{
		static Color tint = Color.white;

		public static Color color { get { return tint; } set { tint = value; } }

		public static void DrawSphere(Vector3 center, float radius) { }
	}
}
