/*
 * Forwards a message string to Unity's console log through Debug.Log.
 */
using UnityEngine;

public class Utility
{
	public static void Log(string msg)
	{
		Debug.Log(msg);
	}
}
