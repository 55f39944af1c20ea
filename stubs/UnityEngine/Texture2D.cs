// Stand-in for the Unity engine's Texture and Texture2D: image assets with no pixels (no renderer).
namespace UnityEngine
{
	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}
}
