using UnityEngine;
using System;

/// <summary>
/// Keeps the account for every scene: loads it on the first start, answers the price checks,
/// saves, and is the one door to sounds, ads and leaderboards.
/// </summary>
public class AccountManager : MonoSingleton<AccountManager> {
	public const int MAX_TEMP_WARRIOR = 5;
	const string LEADERBOARD_RUBY = "leaderboard_total_ruby";
	const string LEADERBOARD_DISTANCE = "leaderboard_distance";

	public QuestStorage.Item QuestItem;
	public AssetBundle txtbundle = null;

	private SoundManager mAudio;
	public SoundManager _audio {
		get {
			if (mAudio == null)
				mAudio = gameObject.AddComponent<SoundManager> ();
			return mAudio;
		}
	}

	public void setInit()
	{
		if (myAccount.instance == null) {
			myAccount.instance = new myAccount ();
			myAccount.instance.GetAccountInfo ();
		}

		if (GV.gInfo == null) {
			TextAsset info = Resources.Load ("appinfo") as TextAsset;
			GV.gInfo = JsonUtility.FromJson<appInfo> (info.text);
		}

		Account account = myAccount.instance.account;
		QuestItem = QuestStorage.Get (account.questId);

		GV.maxWarrior = getRefHead ().Warrior_MaxCount;
		GV.maxBuyWarrior = WarriorPriceStorage.Count;
		GV.maxTempWarrior = MAX_TEMP_WARRIOR;

		_audio.setOptSound (account.opt.isSound);
		EncryptedPlayerPrefs.SetFloat ("mSound", account.opt.isSound ? 1f : 0f);
		QualitySettings.SetQualityLevel (account.opt.isHighQuality ? 5 : 0);
	}

	public Account.HeadPeace getMyHead(int index)
	{
		foreach (Account.HeadPeace head in myAccount.instance.account.mHeadList) {
			if (head.index == index)
				return head;
		}
		return null;
	}

	/// <summary>
	/// The reference row of the last quest reached that names one; before any, the row of the
	/// mounted headpiece.
	/// </summary>
	public HeadpieceStorage.proItem getRefHead()
	{
		Account account = myAccount.instance.account;
		int refID = 0;
		for (int id = 10000; id <= account.questId; id++) {
			QuestStorage.Item quest = QuestStorage.Get (id);
			if (quest != null && quest.Quest_Ref > refID)
				refID = quest.Quest_Ref;
		}
		if (refID == 0) {
			Account.HeadPeace head = getMyHead (account.mHeadIndex);
			refID = head != null ? head.refHeadID : 7500;
		}
		return HeadpieceStorage.proGet (refID);
	}

	public void SaveGameDatas()
	{
		myAccount.instance.SaveAccountInfo ();
		EncryptedPlayerPrefs.Save ();
	}

	public bool checkMyGold(int price)
	{
		return myAccount.instance.account.myCoin >= price;
	}

	/// <summary>
	/// In battle the rubies and the run's gold pay together (GameUIManager.DisCountRuby).
	/// </summary>
	public bool checkMyGameGold(int price)
	{
		return myAccount.instance.account.myCoin + GV.gGameGold >= price;
	}

	public void rubyChange(int delta)
	{
		myAccount.instance.account.myCoin += delta;
		myInfoControl info = FindObjectOfType<myInfoControl> ();
		if (info != null)
			info.changeRuby ();
		SaveGameDatas ();
	}

	public void CheckAD()
	{
		if (myAccount.instance.account.bAd)
			hideBanner ();
	}

	public void ViewAdResult(Action<bool> callback)
	{
		AdService.ShowRewarded (callback);
	}

	public void showFront(Action<bool> callback)
	{
		if (myAccount.instance.account.bAd) {
			callback (false);
			return;
		}
		AdService.ShowInterstitial (callback);
	}

	public void showBanner()
	{
		if (!myAccount.instance.account.bAd)
			AdService.ShowBanner ();
	}

	public void hideBanner()
	{
		AdService.HideBanner ();
	}

	public void plusGoogleLeaderBoard(int total)
	{
		Social.ReportScore (total, LEADERBOARD_RUBY, (bool success) => {});
	}

	public void plusDistanceGoogleLeaderBoard(int distance)
	{
		Social.ReportScore (distance, LEADERBOARD_DISTANCE, (bool success) => {});
	}

	/// <summary>
	/// The store's answer for the pack in GV.productId: shown in the pop-up, and on OK a paid
	/// pack gives its rubies, or for 3004 removes the ads.
	/// </summary>
	public void iosCashResult(bool ok)
	{
		MainManager main = GameObject.Find ("MainManager").GetComponent<MainManager> ();
		main.popMenu.OnShopCashDefaultPopup (ok, delegate(bool b) {
			main.popMenu.gameObject.SetActive (false);
			if (ok && b) {
				int shopID = int.Parse (GV.productId);
				if (shopID == 3004) {
					myAccount.instance.account.bAd = true;
					hideBanner ();
				} else {
					rubyChange (ShopStorage.Get (shopID).Recharge_no);
				}
				SaveGameDatas ();
			}
			GV.bNet = false;
			main.winMenu.OnResetShop ();
		}, null);
	}

	public GameObject CreatePrefabs(string folder, string name)
	{
		GameObject prefab = Resources.Load ("prefab/" + folder + "/" + name, typeof(GameObject)) as GameObject;
		GameObject obj = Instantiate (prefab) as GameObject;
		obj.name = name;
		return obj;
	}

	public void ChangeObjectParent(GameObject obj, Transform parent)
	{
		obj.transform.parent = parent;
	}

	public void ChangeObjectPosition(GameObject obj, Vector3 pos, Vector3 scale, Vector3 rot)
	{
		obj.transform.localPosition = pos;
		obj.transform.localScale = scale;
		obj.transform.localEulerAngles = rot;
	}
}
