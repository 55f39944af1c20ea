// Stand-in for the AssetBundleManager helper script: downloads bundles through WWW and keeps them by url and version.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class AssetBundleManager
{
	static readonly Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();

	static string Key(string url, int version) { return url + "#" + version; }

	// The bundle kept for this url and version, or null when it was never downloaded.
	public static AssetBundle getAssetBundle(string url, int version)
	{
		AssetBundle ab;
		return bundles.TryGetValue(Key(url, version), out ab) ? ab : null;
	}

	public static IEnumerator downloadAssetBundle(string url, int version)
	{
		string key = Key(url, version);
		if (bundles.ContainsKey(key))
			yield break;
		using (WWW www = new WWW(url)) {
			yield return www;
			if (www.error != null) {
				Debug.LogError("Bundle " + url + " not fetched: " + www.error);
				yield break;
			}
			AssetBundle ab = www.assetBundle;
			if (ab != null)
				bundles[key] = ab;
		}
	}

}
