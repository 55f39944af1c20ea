/*
 * Runs the battle result panel: the mission-fail, mission-success and pause ("Back") windows,
 * their in/out animation, the gold credited to the account, the save, and the action bound to
 * GameManager.instance.OnBack for the back key. The fail path is a coroutine that may first block
 * on a full-screen ad before it shows its window. The success path runs in one call and also
 * awards a new headpiece and shows its stats. The bPress flag is shared: StartAnimation sets it
 * until the clip ends, and the ad buttons hold it until the ad result arrives. Every exit loads
 * the "loading" scene.
 */
using UnityEngine;
using System.Collections;

public class battleMenu : MonoBehaviour {
	
	/// <summary>
	/// Set false by the fail routine and true once the success rewards are written.
	/// </summary>
	bool bSucc;
	/// <summary>
	/// Holds the idx of the most recent fail.
	/// </summary>
	int gameState;
	/// <summary>
	/// Input lock. While true, the ad buttons return at once.
	/// </summary>
	bool bPress;
	/// <summary>
	/// Cached in Awake. StartAnimation reads clip lengths and plays clips through it.
	/// </summary>
	Animation mAnim;

	public GameObject successEffec;
	/// <summary>
	/// Base for the ad bonus. On fail it is all the gold earned plus the head bonus. On success it
	/// is only the head bonus.
	/// </summary>
	int adRuby;
	/// <summary>
	/// False plays a window clip forward (open). True plays it backward (close).
	/// </summary>
	bool aniDir;

	bool btime;

	/// <summary>
	/// Shows the effect object and plays its clip by name, so the object needs an Animation
	/// component.
	/// </summary>
	public void startEffect(){
		successEffec.SetActive(true);
		Animation ani = successEffec.GetComponent<Animation>();
		ani.Play("GUI_FX_MissionClear_Ani");
	}
			
	void OnEnable() {
	}
	void OnDisable() {
	}
	// Use this for initialization
	void Awake(){
		mAnim = GetComponent<Animation>();
	}
	public void OnMissionFail(int idx = 0) {
		// A second fail while the panel is visible is ignored, so the routine and the gold credit
		// run once.
		if (gameObject.activeSelf) return;
		gameObject.SetActive(true);

		StartCoroutine("OnMissionFailRoutine", idx);
	}
	IEnumerator OnMissionFailRoutine(int idx) {
		AccountManager.instance.showBanner ();

		//Timeout, BossDrop
		if (!myAccount.instance.account.bAd) {
			float reTime = GameManager.instance.gameUI.DragonTime;
			float tTime = GameManager.instance.QuestItem.Time_limit;
			// For example, Time_limit 300 and DragonTime 150 give 150, which is more than 120, so
			// the ad is forced.
			float totalTime = tTime - reTime;
			float forceAdTime = 120f;

			bool bAd = false;
			if (totalTime > forceAdTime) {
				bAd = true;
			}
				
			// On short runs the counter goes 0 to 1 to 2, and the third fail shows the ad and
			// resets it. So every third short fail shows an ad.
			if (GV.gRetryAd == 2 || bAd) {
				// 1 means waiting for the ad. Both ad results and the back key set it to 2, so the
				// loop below ends whichever happens first.
				int badMob = 1;

				GameObject obj = transform.FindChild("AD_Popup").gameObject;
				obj.gameObject.SetActive(true);

				// The ad popup stays up for a second before the full-screen ad is requested.
				yield return new WaitForSeconds(1f);

				// Game sound is muted for the ad and restored from the account's sound option
				// after it.
				AccountManager.instance._audio.setOptSound(false);
				AccountManager.instance.showFront(delegate(bool b) { 
					if(b){
						badMob = 2; 
					}else{
						badMob = 2;
					}
				});
				GameManager.instance.OnBack = () => { 
					badMob = 2;
				};	
				while(badMob == 1){
					yield return null;
				}	
				if (GV.gRetryAd == 2) {
					GV.gRetryAd = 0;
				}
				obj.gameObject.SetActive(false);
				AccountManager.instance._audio.setOptSound(myAccount.instance.account.opt.isSound);
			}else{
				GV.gRetryAd += 1;
			}
		}

		if (GV.gGameMode == 2) {
			// For example, a local position of (12.7, 0, 30.2) truncates to 12 + 30 = 42.
			var c = GameManager.instance.warriors.transform.localPosition;
			var totalDistance = (int)(c.x) + (int)(c.z);
			AccountManager.instance.plusDistanceGoogleLeaderBoard(totalDistance);
		}
		AccountManager.instance._audio.StopBGMSound ();
		AccountManager.instance._audio.startBattleFail ();
		yield return null;
		bSucc = false;
		bPress = false;

		var tr = transform.FindChild("Mission_Fail");
		gameState = idx;
		tr.gameObject.SetActive(true);
		aniDir = false;
		StartCoroutine(StartAnimation("Window_Battle_Mission_Fail_InOut"));

		// With no gold, a pending timeout flag is cleared here. The idx 0 branch below then takes
		// its else path, which hides the ad button.
		if (GV.gTimeOut == 1 && GV.gGameGold == 0) {
			GV.gTimeOut = 0;
		}
		int bonusGold = 0;
		// The current head's warriorCount is the bonus percent. For example, 25 becomes 0.25, and
		// with gGameGold 200 the bonusGold is 50.
		int bonusPercent = AccountManager.instance.getMyHead (myAccount.instance.account.mHeadIndex).warriorCount;
		if (bonusPercent == 0) {
			bonusGold = 0;
		} else {
			double n = System.Math.Round (bonusPercent * 0.01f, 2);
			bonusGold = (int)(n * GV.gGameGold);
		}

		//idx == 0 : AdTimeout
		if (idx == 0) {
			tr.FindChild("AD_Timeout").FindChild("Info").FindChild("Label_Num").GetComponent<UILabel>().text = string.Format("{0}", (GV.gGameGold+bonusGold));
			tr.FindChild("AD_Timeout").gameObject.SetActive(true);

			// The flag toggles on each timeout fail. The ad button can show only when it was 1, so
			// it appears on every other timeout fail at most.
			if (GV.gTimeOut == 1) {
				GV.gTimeOut = 0;

				//골드 획득이 없는경우 광고 버튼 숨기기
				if(GV.gGameGold == 0){
					tr.FindChild("AD_Timeout").FindChild("BTN_OK").gameObject.SetActive (false);
				}else{
					tr.FindChild("AD_Timeout").FindChild("BTN_OK").gameObject.SetActive (true);
				}
			} else {
				GV.gTimeOut = 1;
				tr.FindChild("AD_Timeout").FindChild("BTN_OK").gameObject.SetActive(false);
			}
		}
		//idx == 1 : AdBossdrop
		else if (idx == 1) {
			tr.FindChild("AD_BossDrop").FindChild("Info").FindChild("Label_Num").GetComponent<UILabel>().text = string.Format("{0}", (GV.gGameGold+bonusGold));
			tr.FindChild("AD_BossDrop").gameObject.SetActive(true);

			// Same toggle as the timeout flag, kept separately for boss-drop fails.
			if (GV.gBossDrop == 1) {
				GV.gBossDrop = 0;

				//골드 획득이 없는경우 광고 버튼 숨기기
				if(GV.gGameGold == 0){
					tr.FindChild("AD_BossDrop").FindChild("BTN_OK").gameObject.SetActive (false);
				}else{
					tr.FindChild("AD_BossDrop").FindChild("BTN_OK").gameObject.SetActive (true);
				}
			} else {
				GV.gBossDrop = 1;
				tr.FindChild("AD_BossDrop").FindChild("BTN_OK").gameObject.SetActive(false);
			}
		}
		//idx == 2 : OutBackground
		else if(idx == 2){
			tr.FindChild("AD_Timeout").gameObject.SetActive(false);
		}
		// The gold passes through GV.addCoin into myCoin. Then gGameGold is zeroed before the
		// save, so a later result cannot count it again.
		adRuby = GV.gGameGold + bonusGold;
		GV.addCoin = GV.gGameGold + bonusGold;
		myAccount.instance.account.myCoin+= GV.addCoin;
		GV.addCoin = 0;

		GV.gGameGold = 0;
		AccountManager.instance.SaveGameDatas();
		transform.FindChild("Back").gameObject.SetActive(false);

		//BackKey
		GameManager.instance.OnBack = null;
		// From now on the back key clears run gold and leaves for the lobby load (gLoading 1).
		GameManager.instance.OnBack = () => { 
			GV.gGameGold = 0;
			GV.gLoading = 1;
			Application.LoadLevel("loading");
		};
	}
	/// <summary>
	/// bPress stays true for the clip length through Invoke. Forward play starts at time 0 with
	/// speed 1. Reverse play starts at the clip end with speed -1. In both cases the callback runs
	/// after one clip length.
	/// </summary>
	IEnumerator StartAnimation(string clipname, System.Action callback = null) {
		bPress = true;
		//press 풀을 한시점.. animation 재생이 끝났을때
		Invoke("setAniButton", mAnim[clipname].length);
		if (!aniDir) {
			mAnim[clipname].time = 0;
			mAnim[clipname].speed = 1f;

			mAnim.Play(clipname);
			yield return new WaitForSeconds(mAnim[clipname].length);
			if (callback != null)
				callback();
		} else {
			mAnim[clipname].time = mAnim[clipname].length;
			mAnim[clipname].speed = -1f;

			mAnim.Play(clipname);
			yield return new WaitForSeconds(mAnim[clipname].length);
			if (callback != null)
				callback();
		}
		yield return null;
	}
	void setAniButton(){
		bPress = false;
	}
	/// <summary>
	/// Empty.
	/// </summary>
	void checkBack(){

	}
	public void OnMissionSuccess() {
		// Already visible means the result was handled, so rewards are not credited twice.
		if (gameObject.activeSelf) return;

		AccountManager.instance.showBanner ();

		AccountManager.instance._audio.StopBGMSound ();
		AccountManager.instance._audio.startBattleSuccess ();

		gameObject.SetActive(true);
		transform.FindChild("Back").gameObject.SetActive(false);
		
		//BackKey
		GameManager.instance.OnBack = null;

		aniDir = false;
		var tr = transform.FindChild("Mission_Success");
		tr.gameObject.SetActive(true);
		Debug.LogWarning("OnMissionSuccess "+tr.gameObject.activeSelf);
		StartCoroutine(StartAnimation("Window_Battle_Mission_Success_InOut"));
		tr = tr.FindChild("RewardInfo");
		Transform dragon = tr.FindChild("Dragon");
		Transform head = tr.FindChild("Headpiece");

		int oldHeadCount = myAccount.instance.account.mHeadList.Count;
		// The quest id moves on one step but is capped so it never goes past 10149.
		myAccount.instance.account.questId ++;
		if(myAccount.instance.account.questId >= 10150)
			myAccount.instance.account.questId = 10149;
		
		// On success adRuby is only the head bonus. For example, RW_Gold 100, gGameGold 200 and a
		// 25% bonus give adRuby 50, so the label and credit are 350.
		int bonusPercent = AccountManager.instance.getMyHead (myAccount.instance.account.mHeadIndex).warriorCount;
		if (bonusPercent == 0) {
			adRuby = 0;
		} else {
			double n = System.Math.Round (bonusPercent * 0.01f, 2);
			adRuby = (int)(n * GV.gGameGold);
		}

		UILabel lbl = tr.FindChild("Gold").FindChild("Label_Num").GetComponent<UILabel>();
		lbl.text = (GameManager.instance.QuestItem.RW_Gold + GV.gGameGold + adRuby).ToString();
		GV.addCoin = GameManager.instance.QuestItem.RW_Gold + GV.gGameGold + adRuby;
		myAccount.instance.account.myCoin+= GV.addCoin;
		// totalLuby grows only by the run gold, not by the quest reward or bonus.
		myAccount.instance.account.totalLuby += GV.gGameGold;
		//plus googleLeaderboardRuby
		AccountManager.instance.plusGoogleLeaderBoard(myAccount.instance.account.totalLuby);
		GV.addCoin = 0;
		GV.gGameGold = 0;

		ProbabilityClass pc = new ProbabilityClass();
		pc.getHeadTablepieace(0);

		// This reads the entry at the old list count, so it relies on getHeadTablepieace appending
		// exactly one head to mHeadList.
		Account.HeadPeace newHead = myAccount.instance.account.mHeadList[oldHeadCount];
		// Each stat of zero or less gets a blank label, and its label and icon are dimmed to half
		// alpha.
		if (newHead.damage <= 0) {
			head.FindChild ("Label_Stat_1").GetComponent<UILabel> ().text = string.Empty;
			head.FindChild ("Label_Stat_1").GetComponent<UILabel> ().alpha = 0.5f;
			head.FindChild ("icon_1").GetComponent<UISprite> ().alpha = 0.5f;
		} else {
			head.FindChild("Label_Stat_1").GetComponent<UILabel>().text = string.Format("+{0}%", newHead.damage);
		}
		if (newHead.speed <= 0) {
			head.FindChild("Label_Stat_2").GetComponent<UILabel>().text = string.Empty;
			head.FindChild("Label_Stat_2").GetComponent<UILabel>().alpha = 0.5f;
			head.FindChild("icon_2").GetComponent<UISprite> ().alpha = 0.5f;
		} else {
			head.FindChild("Label_Stat_2").GetComponent<UILabel>().text = string.Format("-{0}%", newHead.speed);
		}
		if (newHead.warriorCount <= 0) {
			head.FindChild("Label_Stat_3").GetComponent<UILabel>().text = string.Empty;
			head.FindChild("Label_Stat_3").GetComponent<UILabel>().alpha = 0.5f;
			head.FindChild("icon_3").GetComponent<UISprite> ().alpha = 0.5f;
		} else {
			head.FindChild("Label_Stat_3").GetComponent<UILabel>().text = string.Format("+{0}%", newHead.warriorCount);
		}
		if (newHead.posion <= 0) {
			head.FindChild("Label_Stat_4").GetComponent<UILabel>().text = string.Empty;
			head.FindChild("Label_Stat_4").GetComponent<UILabel>().alpha = 0.5f;
			head.FindChild("icon_4").GetComponent<UISprite> ().alpha = 0.5f;
		} else {
			head.FindChild("Label_Stat_4").GetComponent<UILabel>().text = string.Format("{0}DPS(10s)", newHead.posion);
		}

		// The head model goes under the first child of "Mesh".
		Transform mesh = head.FindChild ("Mesh").GetChild (0);
		HeadpieceStorage.Item item = HeadpieceStorage.Get (newHead.headId);
		// A UILocalize component is added with the head's Name as key, so the label text comes
		// from localisation.
		UILocalize loz = head.FindChild ("Label_Name").gameObject.AddComponent<UILocalize> ();
		loz.key = item.Name;

		Transform starTr = head.FindChild ("Star");

		//기존 star 레벨
		for (int i=0; i<newHead.starCount;i++) {
			starTr.GetChild (i).GetChild (0).gameObject.SetActive (true);
			starTr.GetChild (i).GetChild (1).gameObject.SetActive (false);
		}

		GameObject prefab = Resources.Load("prefab/Headpiece_GUI/" + item.prefab, typeof(GameObject)) as GameObject;
		if (prefab == null) {
			Debug.LogWarning ("car is null");
		}

		// The model is parented first, then its local scale, position and rotation are reset, so
		// it sits at the mesh origin.
		GameObject headModel = Instantiate (prefab) as GameObject;
		headModel.transform.parent = mesh.transform;
		headModel.transform.localScale = Vector3.one;
		headModel.transform.localPosition = Vector3.zero;
		headModel.transform.localEulerAngles = Vector3.zero;

		bSucc = true;

		GV.bNextStep = true;
		AccountManager.instance.SaveGameDatas();

		//BackKey
		GameManager.instance.OnBack = () => {
			OnLobby();
		};
	}
	/// <summary>
	/// Opens the pause window with a forward animation. The back key then resumes play through
	/// OnResumeGame.
	/// </summary>
	public void OnGameExit() {
		//Time stop 풀어두기
		GameManager.instance.gameUI.DragonTimeSet = false;

		gameObject.SetActive(true);
		aniDir = false;
		StartCoroutine(StartAnimation("Window_Battle_Back_InOut"));
		transform.FindChild("Back").gameObject.SetActive(true);

		//BackKey
		GameManager.instance.OnBack = () => {
			OnResumeGame();
		};
	}
	/// <summary>
	/// Locks input and unbinds the back key during the ad. Success hides the whole panel. Failure
	/// only unlocks input.
	/// </summary>
	public void OnBossDrop() {
		if (bPress) return;
		bPress = true;

		GameManager.instance.OnBack = null;
		AccountManager.instance.ViewAdResult (delegate(bool b) {
			if(b){
				gameObject.SetActive(false);
			}else{
				bPress = false;
			}
		});
	}
	/// <summary>
	/// bPress stays true after a successful ad, so the bonus cannot be claimed twice.
	/// </summary>
	public void OnAdTimeOut() {
		if (bPress) return;
		bPress = true;

		var tr = transform.FindChild("Mission_Fail");
		// The button is hidden before the ad starts, so the reward can only be claimed once per
		// fail window; a failed ad shows it again.
		tr.FindChild("AD_Timeout").FindChild("BTN_OK").gameObject.SetActive (false);
		
		AccountManager.instance.ViewAdResult (delegate(bool b) {
			if(b){
				// Adds half of adRuby with integer division. For example, 150 gives +75 and the
				// label shows 225, while 5 gives +2 and shows 7.
				myAccount.instance.account.myCoin+=adRuby/2;
				AccountManager.instance.SaveGameDatas();
				tr.FindChild("AD_Timeout").FindChild("Info").FindChild("Label_Num").GetComponent<UILabel>().text = string.Format("{0}", (adRuby+(adRuby/2)));
			}else{
				tr.FindChild("AD_Timeout").FindChild("BTN_OK").gameObject.SetActive (true);
				bPress = false;
			}
		});
	}
	/// <summary>
	/// Same flow as OnAdTimeOut, for the boss-drop panel's button and label.
	/// </summary>
	public void OnAdGold() {
		Debug.LogWarning ("ad OnAdGold");

		if (bPress) return;
		bPress = true;

		var tr = transform.FindChild("Mission_Fail");
		tr.FindChild("AD_BossDrop").FindChild("BTN_OK").gameObject.SetActive (false);
		AccountManager.instance.ViewAdResult (delegate(bool b) {
			if(b){
				myAccount.instance.account.myCoin+=adRuby/2;
				AccountManager.instance.SaveGameDatas();
				tr.FindChild("AD_BossDrop").FindChild("Info").FindChild("Label_Num").GetComponent<UILabel>().text = string.Format("{0}", (adRuby+(adRuby/2)));
			}else{
				tr.FindChild("AD_BossDrop").FindChild("BTN_OK").gameObject.SetActive (true);
				bPress = false;
			}
		});
	}
	
	public void OnReplay() {
		//BackKey
		GameManager.instance.OnBack = null;
		
		// The editor uses the account's warriorNumber alone. Device builds add GV.tempWarrior.
		if (Application.isEditor)
			GV.gMyWarriorCount = myAccount.instance.account.warriorNumber;
		else
			GV.gMyWarriorCount = myAccount.instance.account.warriorNumber + GV.tempWarrior;
		GV.gGameGold = 0;
		// gLoading 2 is set here. The lobby exits use 1.
		GV.gLoading = 2;
		Application.LoadLevel("loading");
	}
	
	/// <summary>
	/// Unlike the back-key exit after a fail, this does not clear gGameGold.
	/// </summary>
	public void OnExit() {
		//BackKey
		GameManager.instance.OnBack = null;
		GV.gLoading = 1;
		Application.LoadLevel("loading");
	}	
	/// <summary>
	/// Leaves gLoading and OnBack as they are and only sets the warrior count before loading.
	/// </summary>
	public void OnNext() {
		if (Application.isEditor)
			GV.gMyWarriorCount = myAccount.instance.account.warriorNumber;
		else
			GV.gMyWarriorCount = myAccount.instance.account.warriorNumber + GV.tempWarrior;
		Application.LoadLevel("loading");
	}
	
	public void OnLobby() {
		//BackKey
		GameManager.instance.OnBack = null;

		GV.gLoading = 1;
		Application.LoadLevel("loading");
	}
	
	/// <summary>
	/// OnBack is cleared right away. The closing clip plays in reverse, and only when it ends are
	/// time and the previous game state restored and the panel hidden.
	/// </summary>
	public void OnResumeGame() {
		aniDir = true;
		StartCoroutine(StartAnimation("Window_Battle_Back_InOut", () => {
			GameManager.instance.gameUI.DragonTimeSet = true;
			GameManager.instance.mGameState = GameManager.instance.previsousState;
			gameObject.SetActive(false);
		}));
		//BackKey
		GameManager.instance.OnBack = null;

	}
}
