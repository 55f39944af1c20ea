/*
 * On start it loads the account through AccountManager.setInit, runs each panel's setup and hooks
 * the next button to OnNextQuest. Most buttons open winMenu or popMenu with a callback that closes
 * the window and returns on a no. Otherwise the callback changes the account, pays or charges
 * rubies through rubyChange (which also saves) and refreshes the panel. Starting a game sets the
 * GV values that the loading and battle scenes read, then loads "loading".
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The lobby: fills the panels on start and answers the buttons that subWinMenu, the panels and
/// their slots send to the object named "MainManager".
/// </summary>
public class MainManager : MonoBehaviour {

	public mainWinMenu winMenu;
	public mainPopMenu popMenu;
	public myInfoControl myInfo;
	public SubWarriorControl subWarrior;
	public SubWeaponControl subWeapon;
	public SubHeadControl subHead;
	public SubAdControl subAd;
	public SubSettingControl subSetting;
	public SubMainControl subMain;
	public SubNextControl subNext;
	public LocalLanguage localLanguage;
	public waitLoading wait;

	public int headPrice = 200;
	public int likeRuby = 100;

	void Start () {
		// setInit goes first because it creates myAccount.instance and GV.gInfo, which the panel
		// setups and the buttons below read.
		MonoSingleton<AccountManager>.instance.setInit();
		// the battle scene runs its setup only when the lobby came first
		GV.bTest = true;

		myInfo.Initailize();
		myInfo.TestLV(GV.addExp);

		subWeapon.setInit();
		subWarrior.CheckHeadWithWarrior();
		subHead.setInit();
		subNext.setInit();
		subMain.setInit();

		UIButton btnNext = subNext.transform.FindChild("NextButton").GetComponent<UIButton>();
		// NGUI finds the handler by its method name, so renaming OnNextQuest silently unhooks the
		// button.
		btnNext.onClick.Add(new EventDelegate(this, "OnNextQuest"));
	}

	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			popMenu.GameExit();
		}
	}

	void saveData()
	{
		MonoSingleton<AccountManager>.instance.SaveGameDatas();
	}

	void closeWin()
	{
		winMenu.gameObject.SetActive(false);
	}

	void closePop()
	{
		popMenu.gameObject.SetActive(false);
	}

	void openWin()
	{
		winMenu.gameObject.SetActive(true);
	}

	public void OnNextQuest()
	{
		GV.gGameMode = 1;
		// In the editor the temporary warriors earned by ads are left out of the squad count.
		if (Application.isEditor)
			GV.gMyWarriorCount = myAccount.instance.account.warriorNumber;
		else
			GV.gMyWarriorCount = myAccount.instance.account.warriorNumber + GV.tempWarrior;
		GV.gGameGold = 0;
		GV.gLoading = 2;
		Application.LoadLevel("loading");
	}

	public void OnUnLimitGame()
	{
		OnNextQuest();
		// The mode is overwritten after OnNextQuest has asked for the scene, and LoadLevel
		// switches scenes only after the current frame, so the loading scene sees 2.
		GV.gGameMode = 2;
	}

	public void btnLike()
	{
		openWin();
		winMenu.LikeReward((b) => {
			closeWin();
			// bFbLike is checked before paying, so a second like opens nothing and pays nothing.
			if (!b || myAccount.instance.account.bFbLike) return;

			Application.OpenURL(GV.gInfo.HomeURL);
			myAccount.instance.account.bFbLike = true;
			subAd.OnChangeLike();
			MonoSingleton<AccountManager>.instance.rubyChange(likeRuby);
		});
	}

	public void btnAd()
	{
		openWin();
		winMenu.adReward((b) => {
			closeWin();
			if (!b) return;

			MonoSingleton<AccountManager>.instance.ViewAdResult((watched) => {
				// Nothing changes unless ViewAdResult reports true; the reward is the AD_Ruby of
				// the quest row that setInit picked.
				if (!watched) return;
				subAd.OnChangeAd();
				MonoSingleton<AccountManager>.instance.rubyChange(MonoSingleton<AccountManager>.instance.QuestItem.AD_Ruby);
			});
		});
	}

	public void btnAdView(GameObject go)
	{
		openWin();
		winMenu.warriorAdReward((b) => {
			closeWin();
			if (!b) return;

			MonoSingleton<AccountManager>.instance.ViewAdResult((watched) => {
				if (!watched) return;
				// The count is capped at GV.maxTempWarrior, which setInit sets to 5, and the
				// panels refresh even at the cap.
				if (GV.tempWarrior < GV.maxTempWarrior)
					GV.tempWarrior++;
				subWarrior.OnChangeTempWarrior();
				subMain.setInit();
			});
		});
	}

	public void btnCash()
	{
		OnCashClick(0);
	}

	public void OnCashClick(int n)
	{
		openWin();
		winMenu.OnShop((b) => {
			closeWin();
		});
	}

	public void btnbuyGold(GameObject go)
	{
		// The next gold warrior is priced from row 9000 plus the warriors already bought, so with
		// 2 bought row 9002 is read. With too few rubies the button does nothing.
		int price = WarriorPriceStorage.Get(9000 + myAccount.instance.account.addWarriorCnt).Gold;
		if (!MonoSingleton<AccountManager>.instance.checkMyGold(price))
			return;

		popMenu.OnBuyGoldPopup((b) => {
			closePop();
			if (!b) return;

			subWarrior.OnChangeGoldWarrior();
		}, closePop, price);
	}

	public void OnUpgrade(int weaponId)
	{
		WeaponStorage.Item now = WeaponStorage.Get(weaponId);
		// next is read only for its Damage in the pop-up, so a row at weaponId + 1 must exist
		// before the upgrade can be offered.
		WeaponStorage.Item next = WeaponStorage.Get(weaponId + 1);
		int price = now.Gold;
		if (!MonoSingleton<AccountManager>.instance.checkMyGold(price))
			return;

		popMenu.OnUpgradePopup(false, (b) => {
			closePop();
			if (!b) return;

			// Example: upgrading weapon 5 that costs 300 stores weaponID 6 and calls
			// rubyChange(-300), which also saves.
			myAccount.instance.account.weaponID = weaponId + 1;
			MonoSingleton<AccountManager>.instance.rubyChange(-price);
			subWeapon.ResetInit(weaponId + 1);
			subWeapon.startUpgradeAniEffect();
		}, closePop, price, now.Damage, next.Damage);
	}

	public void btnHeadAD(GameObject go)
	{
		openWin();
		winMenu.adHeadReward(OnHeadResult);
	}

	public void btnHeadLanuch(GameObject go)
	{
		openWin();
		winMenu.goldHeadReward(OnHeadResult, headPrice);
	}

	void OnHeadResult(bool b)
	{
		closeWin();
		if (!b) return;

		subHead.OnAddItems();
		saveData();
	}

	public void OnHeadSell(int index)
	{
		popMenu.OnHeadSellPopup((b) => {
			closePop();
			if (!b) return;

			Account acc = myAccount.instance.account;
			Account.HeadPeace head = MonoSingleton<AccountManager>.instance.getMyHead(index);
			// The list position is taken before removal so the panel can drop the same slot. A
			// head no longer in the list makes IndexOf return -1, and the sale ends here without
			// paying.
			int order = acc.mHeadList.IndexOf(head);
			if (order < 0) return;

			acc.mHeadList.RemoveAt(order);
			subHead.ResetSellInit(index, order);
			// A sale pays 20 plus 20 per star, so a three-star piece gives 80.
			MonoSingleton<AccountManager>.instance.rubyChange(head.starCount * 20 + 20);
		}, closePop, index);
	}

	public void OnHeadMount()
	{
		subHead.unMount();
		subWarrior.CheckHeadWithWarrior();
		saveData();
	}

	public void btnMail()
	{
		Application.OpenURL("mailto:" + GV.gInfo.strEmail);
	}

	public void btnHome()
	{
		Application.OpenURL(GV.gInfo.HomeURL);
	}

	public void btnSave()
	{
		popMenu.OnCloudSave();
	}

	public void OnSaveTimeChange()
	{
		subSetting.OnChangeSaveTime();
	}

	public void btnLanguage(GameObject go)
	{
		localLanguage.refreshLocal(go);
	}

	public void btnGrpahicLow(GameObject go)
	{
		setGraphic(go, false);
	}

	public void btnGrpahicHigh(GameObject go)
	{
		setGraphic(go, true);
	}

	void setGraphic(GameObject go, bool high)
	{
		myAccount.instance.account.opt.isHighQuality = high;
		// Level 5 means high and level 0 means low, the same mapping setInit applies at start.
		QualitySettings.SetQualityLevel(high ? 5 : 0);
		go.transform.FindChild("High").gameObject.SetActive(high);
		go.transform.FindChild("Low").gameObject.SetActive(!high);
		saveData();
	}

	public void btnSoundOn(GameObject go)
	{
		setSound(go, true);
	}

	public void btnSoundOff(GameObject go)
	{
		setSound(go, false);
	}

	void setSound(GameObject go, bool on)
	{
		EncryptedPlayerPrefs.SetFloat("mSound", on ? 1f : 0f);
		myAccount.instance.account.opt.isSound = on;
		MonoSingleton<AccountManager>.instance._audio.setOptSound(on);
		go.transform.FindChild("Sound_On").gameObject.SetActive(on);
		go.transform.FindChild("Sound_Off").gameObject.SetActive(!on);
		saveData();
	}

	/// <summary>
	/// shopItem has set GV.bNet; AccountManager.iosCashResult takes either answer.
	/// </summary>
	public void onShopCash(int shopId)
	{
		// the shop item being bought, read by AccountManager.iosCashResult
		GV.productId = shopId.ToString();

		// On iPhone the purchase runs through an iosBuyCashItem component, added on first use and
		// reused after; elsewhere it goes through Store.Buy.
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			iosBuyCashItem ios = GetComponent<iosBuyCashItem>();
			if (ios == null) ios = gameObject.AddComponent<iosBuyCashItem>();
			ios.StartCoroutine("IOSprocessPay2", GV.productId);
		}
		else
		{
			StartCoroutine("StoreBuy", shopId);
		}
	}

	IEnumerator StoreBuy(int shopId)
	{
		// a fresh waitLoading: its bar removes the component when it stops
		waitLoading bar = wait.gameObject.AddComponent<waitLoading>();
		bar.ReadyWaitLoading();
		yield return null;

		Store.Buy(ShopStorage.Get(shopId).Product_ID, (paid) => {
			bar.StopWaitLoading();
			// Either answer goes to iosCashResult, which shows the result pop-up and grants the
			// pack only on true.
			MonoSingleton<AccountManager>.instance.iosCashResult(paid);
		});
	}
}
