/*
 * Chooses the startup path on Awake from GV.gLoading. Value 0 shows the splash, initialises
 * AccountManager and calls CheckAssetBundle; 1 and 2 show the loading panel, hide the banner and
 * load "main" or "battle". Any other value switches neither panel. Background music is stopped in
 * every case.
 */
using UnityEngine;

public class loadingMgr : MonoBehaviour {
	public GameObject _splash;
	public GameObject _loading;
	public Loading _splashLoading;
	public Loading _mainLoading;

	void Awake () {
		if (GV.gLoading == 0) {
			_splash.gameObject.SetActive (true);
			_loading.gameObject.SetActive (false);
			MonoSingleton<AccountManager>.instance.setInit ();
			_splashLoading.CheckAssetBundle ();
		} else if (GV.gLoading == 1) {
			_splash.gameObject.SetActive (false);
			_loading.gameObject.SetActive (true);
			_mainLoading.loadingMain ();
			MonoSingleton<AccountManager>.instance.hideBanner();
		} else if (GV.gLoading == 2) {
			_splash.gameObject.SetActive (false);
			_loading.gameObject.SetActive (true);
			_mainLoading.loadingbattle ();
			MonoSingleton<AccountManager>.instance.hideBanner();
		}

		MonoSingleton<AccountManager>.instance._audio.StopBGMSound ();
	}

	/// <summary>
	/// Unloads unused assets and forces a garbage collection when this object goes away, such as on
	/// a scene change.
	/// </summary>
	void  OnDestroy()
	{
		Resources.UnloadUnusedAssets ();
		System.GC.Collect();    
	}

}
