// Stand-in for the Unity engine's Time and Input: simulated time from the host's frames, and the keys the host holds.
namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return (float)Host.now; } }
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get { return Host.FrameTime; } set { } }
		public static float timeScale = 1f;
		public static float realtimeSinceStartup { get { return (float)Host.now; } }
		public static int frameCount { get { return Host.frame; } }
	}

	public static class Input
	{
		public static bool GetKey(KeyCode key) { return Host.held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { int f; return Host.downFrame.TryGetValue(key, out f) && f == Host.frame; }
		public static bool GetKeyUp(KeyCode key) { int f; return Host.upFrame.TryGetValue(key, out f) && f == Host.frame; }
	}
}
