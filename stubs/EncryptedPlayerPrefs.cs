// Stand-in for the EncryptedPlayerPrefs library: PlayerPrefs whose key names are hashed and whose values are AES-encrypted.
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class EncryptedPlayerPrefs
{
	// The app's fixed key; every value is encrypted with it under a fresh IV.
	static readonly byte[] appKey = SHA256.HashData(Encoding.UTF8.GetBytes("EncryptedPlayerPrefs.app-key.v1"));

	static string Name(string key)
	{
		byte[] h = SHA256.HashData(Encoding.UTF8.GetBytes("epp:" + key));
		return Convert.ToHexString(h, 0, 16);
	}

	static string Encrypt(string value)
	{
		using (Aes aes = Aes.Create()) {
			aes.Key = appKey;
			aes.GenerateIV();
			byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(value ?? ""), aes.IV);
			byte[] all = new byte[aes.IV.Length + cipher.Length];
			aes.IV.CopyTo(all, 0);
			cipher.CopyTo(all, aes.IV.Length);
			return Convert.ToBase64String(all);
		}
	}

	// Null when the stored text is not a value this class wrote.
	static string Decrypt(string stored)
	{
		try {
			byte[] all = Convert.FromBase64String(stored);
			using (Aes aes = Aes.Create()) {
				aes.Key = appKey;
				byte[] iv = new byte[16];
				Array.Copy(all, iv, 16);
				return Encoding.UTF8.GetString(aes.DecryptCbc(new ReadOnlySpan<byte>(all, 16, all.Length - 16), iv));
			}
		} catch (Exception) {
			return null;
		}
	}

	static string Read(string key)
	{
		string name = Name(key);
		return PlayerPrefs.HasKey(name) ? Decrypt(PlayerPrefs.GetString(name)) : null;
	}

	public static void SetString(string key, string value) { PlayerPrefs.SetString(Name(key), Encrypt(value)); }
	public static void SetInt(string key, int value) { SetString(key, value.ToString(CultureInfo.InvariantCulture)); }
	public static void SetFloat(string key, float value) { SetString(key, value.ToString("R", CultureInfo.InvariantCulture)); }

	public static string GetString(string key, string defaultValue = "")
	{
		return Read(key) ?? defaultValue;
	}

	public static float GetFloat(string key, float defaultValue = 0f)
	{
		float v;
		return float.TryParse(Read(key), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
	}

	public static bool HasKey(string key) { return PlayerPrefs.HasKey(Name(key)); }

	public static void Save() { PlayerPrefs.Save(); }
}
