using UnityEngine;

public class LocalLanguage : MonoBehaviour {
	public UILabel[] lbText;

	private int languageIndex = 0;

	void Awake () { 
	}

	public void setLocal () {
	}

	/// <summary>
	/// Each call moves to the next language: KOR to JPN, JPN to CHN, CHN to USA, USA to KOR; a
	/// missing or unknown code goes to USA.
	/// </summary>
	public void refreshLocal(GameObject obj){
		string currentBut=string.Empty;
		string curLanguage=string.Empty;
		GV.gCountryCode=EncryptedPlayerPrefs.GetString ("gCountry");
		switch (GV.gCountryCode) {
		case "KOR":
			curLanguage = "JPN";
			break;
		case "JPN":
			curLanguage = "CHN";
			break;
		case "CHN":
			curLanguage = "USA";
			break;
		case "USA":
			curLanguage = "KOR";
			break;
		default:
			curLanguage = "USA";
			break;
		}			
		switch (curLanguage) {
		case "KOR":
			Localization.language="KOR";		
			currentBut="Nflag_korea";
			break;
		case "JPN":
			Localization.language="JPN";		
			currentBut="Nflag_japan";
			break;
        case "CHN":
			Localization.language="CHN";		
			currentBut="Nflag_china";
			break;
		case "USA":
			// The "USA" country code maps to the "ENG" localization key.
			Localization.language="ENG";		
			currentBut="Nflag_eng";
			break;
		default:
			Localization.language="ENG";
			currentBut="Nflag_eng";
			break;
		}
		// The new code is saved so the next call moves on from it.
		EncryptedPlayerPrefs.SetString ("gCountry",curLanguage);
		obj.transform.FindChild("icon_nation").GetComponent<UISprite>().spriteName=currentBut;
		obj.transform.FindChild("icon_nation").GetComponent<UISprite>().SetDimensions(61,61);
	}

}
