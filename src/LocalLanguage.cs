/*
 * Cycles the saved country KOR → JPN → CHN → USA → KOR on each refreshLocal call; any other stored
 * value goes to USA.
 */
using UnityEngine;

public class LocalLanguage : MonoBehaviour {
	public UILabel[] lbText;

	private int languageIndex = 0;

	void Awake () { 
	}

	public void setLocal () {
	}

	/// <summary>
	/// The new code is saved to "gCountry", and the Localization language is set to it, except that
	/// USA maps to ENG.
	/// </summary>
	public void refreshLocal(GameObject obj){
		string flagSprite=string.Empty;
		string nextCountry=string.Empty;
		GV.gCountryCode=EncryptedPlayerPrefs.GetString ("gCountry");
		switch (GV.gCountryCode) {
		case "KOR":
			nextCountry = "JPN";
			break;
		case "JPN":
			nextCountry = "CHN";
			break;
		case "CHN":
			nextCountry = "USA";
			break;
		case "USA":
			nextCountry = "KOR";
			break;
		default:
			nextCountry = "USA";
			break;
		}			
		// Sets the flag sprite to match. obj must have an "icon_nation" child with a UISprite,
		// which is then sized to 61×61.
		switch (nextCountry) {
		case "KOR":
			Localization.language="KOR";		
			flagSprite="Nflag_korea";
			break;
		case "JPN":
			Localization.language="JPN";		
			flagSprite="Nflag_japan";
			break;
        case "CHN":
			Localization.language="CHN";		
			flagSprite="Nflag_china";
			break;
		case "USA":
			Localization.language="ENG";		
			flagSprite="Nflag_eng";
			break;
		default:
			Localization.language="ENG";
			flagSprite="Nflag_eng";
			break;
		}
		EncryptedPlayerPrefs.SetString ("gCountry",nextCountry);
		obj.transform.FindChild("icon_nation").GetComponent<UISprite>().spriteName=flagSprite;
		obj.transform.FindChild("icon_nation").GetComponent<UISprite>().SetDimensions(61,61);
	}

}
