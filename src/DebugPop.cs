/*
 * Debug popup whose four labels edit account fields. OnSetInit shows it with range hints, OnYes
 * saves the parsed values, resets GV and loads the "loading" scene, and OnNo only hides the
 * parent.
 */
using UnityEngine;

public class DebugPop : MonoBehaviour {

	/// <summary>
	/// Label order matters: 0 quest, 1 weapon, 2 coin, 3 warrior number.
	/// </summary>
	public UILabel[] lbs;

	void Start () {
	
	}

	public void OnYes(){
	
		// saveGame runs first so the edited account is written before GV is reset and the scene
		// changes.
		saveGame ();
		GV.GVInitialize ();
		GV.bSplash = false;
		GV.gLoading = 1;

		Application.LoadLevel ("loading");
	}

	void saveGame(){
	
		int value = 0;

		// Text that does not parse, or falls outside its range, leaves the field unchanged.
		// Accepted values get an offset, so quest 5 is stored as 10005 and weapon 5 as 8005. Coin
		// has no range check.
		if (int.TryParse (lbs [0].text, out value)) {
		
			if(value >= 0 && value <= 149){
				myAccount.instance.account.questId = value + 10000;
			}
		}

		if (int.TryParse (lbs [1].text, out value)) {

			if(value >= 0 && value <= 199){
				myAccount.instance.account.weaponID = value + 8000;
			}
		}
		
		if (int.TryParse (lbs [2].text, out value)) {

				myAccount.instance.account.myCoin = value;

		}

		if (int.TryParse (lbs [3].text, out value)) {
			
			if(value >= 0 && value <= 26){
				myAccount.instance.account.warriorNumber = value;
			}
		}

		myAccount.instance.SaveAccountInfo ();
		EncryptedPlayerPrefs.Save ();
		transform.parent.gameObject.SetActive (false);
	}

	public void OnNo(){
		transform.parent.gameObject.SetActive (false);
	}

	public void OnSetInit(){
		transform.gameObject.SetActive (true);
		lbs [0].text = "1~149";
		lbs [1].text = "0~199";
		lbs [2].text = "any value";
		lbs [3].text = "0~25";
	}

	public void ChangeRuby(string str){

		Debug.LogWarning (lbs [2].text);
	}

	public void changeWeapon()
	{
		
	}

	public void changeQuest()
	{
		
	}
}
