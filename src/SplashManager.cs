/*
 * Runs startup steps for the app. It loads the language-text asset bundle whose version is in
 * GV.gInfo.bundleVer, using AssetBundleManager's copy if one is returned and starting a download
 * otherwise. It runs platform login coroutines that remember the outcome in encrypted prefs under
 * "GLogin". It fetches app info JSON into GV.gInfo. GV.gInfo must be filled, with a numeric
 * bundleVer, before CheckAbVersion runs, and several paths set GV.bAB when they finish.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Text;

public class SplashManager : MonoBehaviour
{
	//Language text
	public AssetBundle txtbundle = null;
	void Start()
	{
	}

	void Awake ()
	{
	}
	/// <summary>
	/// bundleVer names the bundle file and also parses as its version number, so bundleVer "3"
	/// gives HW_AB_3.unity3d with version 3; a non-numeric value makes int.Parse throw.
	/// </summary>
	public void CheckAbVersion()
	{
		String bundleUrl = null;
		
		if (Application.isEditor) {
			bundleUrl = "https://cdn.example/assetBundle/HW_AB_" + GV.gInfo.bundleVer.Trim() + ".unity3d";
		} else {
			if (Application.platform == RuntimePlatform.Android) { 
				bundleUrl = "https://cdn.example/assetBundle/HW_AB_" + GV.gInfo.bundleVer.Trim () + ".unity3d";
			} else if (Application.platform == RuntimePlatform.IPhonePlayer) { 
				bundleUrl = "https://cdn.example/assetBundle/HW_AB_" + GV.gInfo.bundleVer.Trim () + ".unity3d";
			}
		}
		AssetBundle ab = AssetBundleManager.getAssetBundle (bundleUrl, int.Parse (GV.gInfo.bundleVer));
		
		
		// Unity's Object-to-bool conversion is false for a null or destroyed bundle, so either
		// case starts a download.
		if (!ab) {
			StartCoroutine ("DownloadAbText", bundleUrl);
		}else{
			//Call the Manager Scripts
			AccountManager.instance.txtbundle = ab;
			GV.bAB = true;
		}
	}
	

	/// <summary>
	/// Waits on AssetBundleManager's download coroutine, passing the same trimmed version number.
	/// </summary>
	IEnumerator DownloadAbText(string url)
	{
		int version = int.Parse (GV.gInfo.bundleVer.Trim ());
		yield return StartCoroutine (AssetBundleManager.downloadAssetBundle (url, version));
	}

	
	public void AndroidAssetBundle()
	{

	}
	/// <summary>
	/// With no "GLogin" key, authentication always runs and stores "Success" or "Failed".
	/// Afterwards it runs again only while the stored value is "Success", and a failure downgrades
	/// that value to "Failed". So after one failed attempt, later calls skip login.
	/// </summary>
	public IEnumerator OnGoogleLogin()
	{
		bool bConnect = false;
		
		if (!EncryptedPlayerPrefs.HasKey ("GLogin")) {

			bConnect = false;
			Social.localUser.Authenticate((bool success) => {
				
				if(success) {
					
					EncryptedPlayerPrefs.SetString("GLogin","Success");
				}
				else {

					EncryptedPlayerPrefs.SetString("GLogin","Failed");
				}
				bConnect = true;
			});
			
			// The authenticate callback can arrive on a later frame, so the coroutine yields one
			// frame at a time until the callback sets bConnect.
			while(!bConnect) {
				yield return null;
			}
		}
		else {

			String gl = EncryptedPlayerPrefs.GetString("GLogin");
			
			if( string.Equals("Success", gl) ) {


				bConnect = false;
				Social.localUser.Authenticate((bool success) => {
					
					if(success) {

					}
					else {
						
						EncryptedPlayerPrefs.SetString("GLogin","Failed");
					}
					bConnect = true;
				});
				
				while(!bConnect) {
					yield return null;
				}
			}
			else {

			}
		}
		
	}
	/// <summary>
	/// Uses the same "GLogin" rules as OnGoogleLogin through Social.localUser.
	/// </summary>
	public IEnumerator OnIOSLogin()
	{
		bool bConnect = false;
		
		
		if (!EncryptedPlayerPrefs.HasKey ("GLogin")) {

			bConnect = false;
			Social.localUser.Authenticate((bool success) => {
				
				if(success) {
					
					EncryptedPlayerPrefs.SetString("GLogin","Success");
				}
				else {

					EncryptedPlayerPrefs.SetString("GLogin","Failed");
				}
				bConnect = true;
			});
			
			while(!bConnect) {
				yield return null;
			}
		}
		else {

			String gl = EncryptedPlayerPrefs.GetString("GLogin");
			
			if( string.Equals("Success", gl) ) {

				bConnect = false;
				Social.localUser.Authenticate((bool success) => {
					
					if(success) {

					}
					else {

						EncryptedPlayerPrefs.SetString("GLogin","Failed");
					}
					bConnect = true;
				});
				
				while(!bConnect) {
					yield return null;
				}
			}
			else {
	
			}
		}
	}
	/// <summary>
	/// Only Android and iPhone run a login. Every platform sets GV.bAB, and only after the chosen
	/// login coroutine finishes.
	/// </summary>
	IEnumerator OnGoogleLoginTest()
	{
		
		if (Application.platform == RuntimePlatform.Android) {
			yield return StartCoroutine ("OnGoogleLogin");
		} else if (Application.platform ==  RuntimePlatform.IPhonePlayer) {
			yield return StartCoroutine ("OnIOSLogin");
		}
		GV.bAB = true;
	}

	public void SingleGameInfo()
	{
		StartCoroutine("OnGoogleLoginTest");
	}

	/// <summary>
	/// Fetches in two stages. The first response's "state" picks the info file, with 1 used after a
	/// request error. The value is formatted with two digits, so state 7 loads the file ending
	/// hw_appinfo_07.txt.
	/// </summary>
	IEnumerator GetSingleGameInfo(string path)
	{
		int version = 0;
		{
			WWW www = new WWW (path);
			yield return www;
			if (www.error == null) {
				var aswer=SimpleJSON.JSON.Parse(www.text);
				version = aswer["state"].AsInt;
				Debug.LogWarning("Version " + version);

			} else {
				Utility.Log("WWW Error: "+ www.error);
				version = 1;
			}
			www.Dispose ();
			path = "https://storage.example/appbucket/assetBundle/hw_appinfo_"+version.ToString("D2")+".txt";
			www = new WWW(path);
			yield return www;
			// If the info file fails to load, GV.gInfo gets bundleVer "1", GV.bAB is set, and the
			// coroutine ends before the upgrade check.
			if (www.error != null) {
				GV.gInfo = new appInfo();
				GV.gInfo.bundleVer = "1";
				Debug.LogWarning("Error " + www.error);
				www.Dispose();
				GV.bAB = true;
				yield break;
			}
			Debug.LogWarning(www.text);
			var N = SimpleJSON.JSON.Parse(www.text);
			GV.gInfo = new appInfo();
			GV.gInfo.bundleVer = N["info"]["bundle1"]["ver"];
			GV.gInfo.bundleURL = N["info"]["bundle1"]["url"];
			GV.gInfo.androidMarketURL = N["info"]["androidUrl"];
			GV.gInfo.HomeURL =N["info"]["homePage"];
			GV.gInfo.strEmail=N["info"]["email"];
			GV.gInfo.extra01 =N["info"]["extra01"].AsInt;
			GV.gInfo.extra02 =N["info"]["extra02"].AsInt;
			GV.gInfo.extra03 =N["info"]["extra03"].AsInt;
			GV.gInfo.extra04 =N["info"]["extra04"].AsInt;
			GV.gInfo.extra05 =N["info"]["extra05"].AsInt;
			// These Android-named keys are read on every platform.
			GV.gInfo.clientVer = N ["info"] ["clientVerAndroid"];
			GV.gInfo.upgradeVer = N ["info"] ["upgradeVerAndroid"];
			
			www.Dispose ();
		}
		// upgradeVer must be numeric. A value of 1 does nothing, 2 to 4 wait for the Google login,
		// and any other value goes straight to setting GV.bAB.
		int uVer = int.Parse (GV.gInfo.upgradeVer);
		switch(uVer){
		case 1://Do Nothing
			break;
		case 2:
		case 3:
		case 4:
			yield return StartCoroutine("OnGoogleLogin");
			break;
		}
		GV.bAB = true;
	}
}
