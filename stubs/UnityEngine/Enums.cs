// Stand-in for the Unity engine's KeyCode and RuntimePlatform enums.
namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27,
		D = 100, F = 102, S = 115
	}

	public enum RuntimePlatform
	{
		WindowsPlayer,
		Android,
		IPhonePlayer
	}
}
