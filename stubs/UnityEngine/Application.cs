// Stand-in for the Unity engine's Application and AsyncOperation: platform flags the host sets, level loads through the host's scene builders, recorded Quit/OpenURL.
namespace UnityEngine
{
	public static class Application
	{
		public static bool isEditor { get { return Host.IsEditor; } }
		public static RuntimePlatform platform { get { return Host.Platform; } }
		public static string loadedLevelName { get { return Host.loadedLevel; } }
		public static void LoadLevel(string name) { Host.LoadLevel(name); }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation { level = name, frame = Host.frame + 1 };
			Host.asyncLoads.Add(op);
			return op;
		}
		public static void Quit() { Host.QuitCalled = true; }
		public static void OpenURL(string url) { Host.OpenedUrls.Add(url); }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string level;
		internal int frame;
		public bool isDone { get; internal set; }
	}
}
