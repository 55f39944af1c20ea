// The host's part for the start: plays an Android phone, builds the "loading" scene as its scene file would hold it,
// steps simulated time until the game asks for "main", and prints what the player would see.
using System;
using UnityEngine;

static class Program
{
	static Loading MakeLoading(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		Loading loading = go.AddComponent<Loading>();
		loading.slider = new GameObject("Slider").AddComponent<UISlider>();
		loading.slider.transform.parent = go.transform;
		GameObject group = new GameObject("Title_Group");
		group.transform.parent = go.transform;
		foreach (string flag in new[] { "KOR", "ENG", "JPN", "CHN" })
		{
			GameObject f = new GameObject(flag);
			f.transform.parent = group.transform;
			f.SetActive(false);
		}
		return loading;
	}

	static void Main()
	{
		Host.Platform = RuntimePlatform.Android;
		Host.IsEditor = false;
		Loading splash = null;
		Host.RegisterScene("loading", () => {
			GameObject root = new GameObject("loadingMgr");
			loadingMgr mgr = root.AddComponent<loadingMgr>();
			mgr._splash = new GameObject("Splash");
			mgr._splash.transform.parent = root.transform;
			mgr._loading = new GameObject("Loading");
			mgr._loading.transform.parent = root.transform;
			splash = MakeLoading("SplashLoading", mgr._splash.transform);
			mgr._splashLoading = splash;
			mgr._mainLoading = MakeLoading("MainLoading", mgr._loading.transform);
		});
		Application.LoadLevel("loading");
		string flag = "none";
		float bar = 0f;
		Host.StepUntil(() => {
			// The loading scene is torn down when "main" loads, so what it shows is read while it stands.
			if (splash != null)
			{
				bar = splash.slider.value;
				foreach (string f in new[] { "KOR", "ENG", "JPN", "CHN" })
				{
					if (splash.transform.FindChild("Title_Group/" + f).gameObject.activeSelf)
						flag = f;
				}
			}
			return Application.loadedLevelName == "main";
		}, 30f);

		Account account = myAccount.instance.account;
		Console.WriteLine("flag: " + flag);
		Console.WriteLine("bar: " + bar);
		Console.WriteLine("account: " + account.opt.userID);
		Console.WriteLine("rubies: " + account.myCoin);
		Console.WriteLine("scene: " + Application.loadedLevelName);
	}
}
