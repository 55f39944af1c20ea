// Stand-in for the Unity engine's AssetBundle: the downloaded bytes of a bundle (their contents are not read).
namespace UnityEngine
{
	public class AssetBundle : Object
	{
		byte[] content;

		public AssetBundle(byte[] bytes) { content = bytes; }
	}
}
