// Stand-in for the Unity engine's Time and Input: simulated time from the host's frames, and the keys the host holds.
namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return (float)Host.now; } }
		public static float deltaTime { get; internal set; }
	}

	public static class Input
	{
		public static bool GetKey(KeyCode key) { return Host.held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { int f; return Host.downFrame.TryGetValue(key, out f) && f == Host.frame; }
	}
}
