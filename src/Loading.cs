/*
 * Runs the splash and scene-loading screens. CheckAssetBundle starts getAppInfo, which fills the
 * shared slider until GV.bAB becomes true and then loads the "main" scene. In the same call it
 * picks the stored country code, shows the matching title child and sets Localization.language.
 * loadingMain and loadingbattle clear IsLoadGame and hand a scene name to LoadAddScene, which
 * starts an asynchronous load and advances the same slider. All coroutines are started by string
 * name, so renaming them stops them from being found.
 */
using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour {
	/// <summary>
	/// Progress bar shared by getAppInfo and LoadAddScene; each resets it to 0 before filling it.
	/// </summary>
	public UISlider slider;
	/// <summary>
	/// Gate read by LoadAddScene; both loading coroutines set it false before starting a load.
	/// </summary>
	private bool IsLoadGame;
    private AsyncOperation async;

	void Start(){}

	public void loadingMain(){
		StartCoroutine ("loadingmain");
	}

	/// <summary>
	/// A missing "gCountry" key becomes "USA" and is written back, so later reads find a value.
	/// Codes other than KOR, USA, JPN and CHN fall through to the ENG title and language.
	/// </summary>
	private void InitCoutryAnd()
	{
		string currentCountry=null;
		if (EncryptedPlayerPrefs.HasKey ("gCountry"))
		{
			currentCountry = EncryptedPlayerPrefs.GetString ("gCountry");
			GV.gCountryCode = currentCountry;
		}
		else
		{
			currentCountry = "USA";
			GV.gCountryCode = "USA";
			EncryptedPlayerPrefs.SetString("gCountry", "USA");
		}

		//set local
		Transform group=this.transform.FindChild("Title_Group");
		// Only one title child is switched on here; the others keep whatever active state the
		// scene gave them.
		switch (currentCountry) {
		case "KOR":
			group.FindChild("KOR").gameObject.SetActive(true);		
			Localization.language="KOR";
			break;
		case "USA":
			group.FindChild("ENG").gameObject.SetActive(true);			
			Localization.language="ENG";
			break;
		case "JPN":
			group.FindChild("JPN").gameObject.SetActive(true);			
			Localization.language="JPN";
			break;
		case "CHN":
			group.FindChild("CHN").gameObject.SetActive(true);		
			Localization.language="CHN";
			break;
		default:
			group.FindChild("ENG").gameObject.SetActive(true);			
			Localization.language="ENG";
			break;
		}
	}

	/// <summary>
	/// Same mapping as InitCoutryAnd, but a missing key sets "USA" only in GV.gCountryCode and
	/// stores nothing.
	/// </summary>
	private void InitCoutryIos()
	{
		string currentCountry=null;
		if (EncryptedPlayerPrefs.HasKey ("gCountry"))
		{
			currentCountry = EncryptedPlayerPrefs.GetString ("gCountry");
			GV.gCountryCode = currentCountry;
		}
		else
		{
			currentCountry = "USA";
			GV.gCountryCode = "USA";
		}

		//set local
		Transform group=this.transform.FindChild("Title_Group");
		switch (currentCountry) {
		case "KOR":
			group.FindChild("KOR").gameObject.SetActive(true);		
			Localization.language="KOR";
			break;
		case "USA":
			group.FindChild("ENG").gameObject.SetActive(true);			
			Localization.language="ENG";
			break;
		case "JPN":
			group.FindChild("JPN").gameObject.SetActive(true);			
			Localization.language="JPN";
			break;
		case "CHN":
			group.FindChild("CHN").gameObject.SetActive(true);		
			Localization.language="CHN";
			break;
		default:
			group.FindChild("ENG").gameObject.SetActive(true);			
			Localization.language="ENG";
			break;
		}
	}

	/// <summary>
	/// On platforms other than the editor, Android and iPhone, no country or language is set,
	/// although getAppInfo still runs.
	/// </summary>
	public void CheckAssetBundle()	{			
		StartCoroutine ("getAppInfo");
		if (Application.isEditor) {
			InitCoutryAnd();
		}else if (Application.platform == RuntimePlatform.Android) {
			InitCoutryAnd();
		}else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			InitCoutryIos();
		}
	}

	private IEnumerator getAppInfo() {
		GV.bAB=false;

		this.gameObject.AddComponent<SplashManager>().SingleGameInfo();

		slider.value=0;
		bool bdata=false;
		{
			float count=0;
			// The loop ends only through the break. Count rises 0.1 every 0.1 s; once past 1 it is
			// held at 1 until GV.bAB is true, so the bar sits full while waiting.
			while(!bdata){
				yield return  new WaitForSeconds(0.1f);
				count+=0.1f;
				if(count>1)
				{
					if(GV.bAB)
						break;
					else
						count=1;
				}
				slider.value=count;
			}
		}	
		
		Application.LoadLevel ("main");
	}

	public void loadingbattle(){
		StartCoroutine ("loadingBattle");
	}

	private IEnumerator loadingmain(){
		IsLoadGame = false;
		StartCoroutine ("LoadAddScene",  "main" );
		yield return null;
	}

	private IEnumerator loadingBattle(){
		MonoSingleton<AccountManager>.instance.setInit ();
		IsLoadGame = false;
		StartCoroutine ("LoadAddScene",  "battle" );
		yield return null;
	}

	/// <summary>
	/// Waits 0.1 s, then starts the load only when IsLoadGame is false.
	/// </summary>
	public IEnumerator LoadAddScene(string SceneName)
	{
		float count = 0;
		yield return new WaitForSeconds(0.1f);	
		if (!IsLoadGame) {	
			slider.value=0;
			async = Application.LoadLevelAsync(SceneName);
			// Each pass waits 0.01 s and adds 0.1, so after about 11 passes count exceeds 1 and
			// the loop breaks even if the load is still running. The load itself continues after
			// the loop ends.
			while (!async.isDone) {
                yield return new WaitForSeconds(0.01f);
                count += 0.1f;
				slider.value=count;
				if(count>1){
                    count = 0;
                    break;
				}
				yield return true;            
			}
		}
	}
}
