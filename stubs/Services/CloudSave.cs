// Stand-in for the cloud save service (a remote store of saved games by key): keeps each blob as a file in a folder on this machine.
using System;
using System.IO;

public static class CloudSave
{
	public static string Folder = Path.Combine(AppContext.BaseDirectory, "CloudSave");

	static string PathOf(string key)
	{
		return Path.Combine(Folder, Uri.EscapeDataString(key));
	}

	public static bool Put(string key, string blob)
	{
		if (string.IsNullOrEmpty(key) || blob == null)
			return false;
		Directory.CreateDirectory(Folder);
		File.WriteAllText(PathOf(key), blob);
		return true;
	}

	// null when nothing is kept under the key
	public static string Get(string key)
	{
		if (string.IsNullOrEmpty(key))
			return null;
		string p = PathOf(key);
		return File.Exists(p) ? File.ReadAllText(p) : null;
	}
}
