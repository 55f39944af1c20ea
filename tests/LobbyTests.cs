// The lobby's jobs, each driven from its button or slot on the lobby as the scene holds it.
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds a fresh lobby through Open, drives it with Click or raw Host calls, and checks
/// the live account, the shown labels and, through Saved, what reached the prefs.
/// </summary>
public class LobbyTests : GameTest
{
	LobbyScene L;
	/// <summary>
	/// Reads myAccount.instance on every access, so it follows any replacement of the instance,
	/// such as after a cloud load.
	/// </summary>
	Account acc { get { return myAccount.instance.account; } }

	public LobbyTests()
	{
		// Cloud saves go under this test's own prefs folder, so each test starts with nothing
		// saved; CloudSaveAndLoad depends on that for its first load.
		CloudSave.Folder = Path.Combine(prefsFolder, "cloud");
	}

	/// <summary>
	/// setup runs after AccountManager.setInit and before the scene is built, so values it puts on
	/// acc are already in place when the lobby's scripts first see the account.
	/// </summary>
	void Open(Action setup = null)
	{
		MonoSingleton<AccountManager>.instance.setInit();
		if (setup != null) setup();
		L = LobbyScene.Build();
	}

	static T Get<T>(Component root, string path) where T : Component
	{
		return Find(root.transform, path).GetComponent<T>();
	}

	static Transform Find(Transform t, string path)
	{
		// A missing segment leaves t null, and the next FindChild throws, so a wrong path fails
		// the test at that point.
		foreach (string p in path.Split('/'))
			t = t.FindChild(p);
		return t;
	}

	/// <summary>
	/// Checks activeSelf only, so a child can report on while a parent is hidden.
	/// </summary>
	static bool On(Component root, string path) { return Find(root.transform, path).gameObject.activeSelf; }
	static string Text(Component root, string path) { return Get<UILabel>(root, path).text; }

	/// <summary>
	/// Steps one frame after the click so that handlers have acted. Tests that need the state right
	/// after the click, such as the loading bar or the waiting marker, call Host.Click themselves.
	/// </summary>
	void Click(UIButton b) { Host.Click(b); Host.Step(); }
	void Click(Component root, string path) { Click(Get<UIButton>(root, path)); }

	// the account as it was last saved in the prefs
	static Account Saved()
	{
		// Swaps in a fresh myAccount that loads from the prefs, then puts the live instance back.
		// The returned account therefore shows only what was saved, not unsaved changes.
		myAccount keep = myAccount.instance;
		myAccount.instance = new myAccount();
		myAccount.instance.GetAccountInfo();
		Account a = myAccount.instance.account;
		myAccount.instance = keep;
		return a;
	}

	[Fact]
	public void BuyWarriorWithRubies()
	{
		// 12 rubies against a first warrior priced at 10, as the Add label shows.
		Open(() => acc.myCoin = 12);
		Assert.Equal("12", L.info.lbLabes[1].text);
		Assert.Equal("LV.1", L.info.lbLabes[2].text);
		Assert.Equal("10", Text(L.warrior, "BTN_Gold/BTN_Add/Label"));
		Assert.Equal("0", Text(L.warrior, "Info/CH_2/Label"));

		Click(L.btn[6]);
		Assert.Equal("10", Text(L.pop, "Buy_Warrior/BTN_Yes/Price"));
		Click(L.pop, "Buy_Warrior/BTN_Yes");
		Assert.Equal(2, acc.warriorNumber);
		Assert.Equal(1, acc.addWarriorCnt);
		// 12 - 10 leaves 2.
		Assert.Equal(2, acc.myCoin);
		Assert.Equal("2", L.info.lbLabes[1].text);
		// The CH_2 label reads one less than warriorNumber: 1 for 2 warriors, and maxWarrior - 1
		// at the limit below.
		Assert.Equal("1", Text(L.warrior, "Info/CH_2/Label"));
		Assert.True(On(L.warrior, "BTN_Gold/Off"));
		Assert.Equal(2, Saved().warriorNumber);

		// 2 rubies for a 15-ruby warrior: nothing bought, nothing taken
		Click(L.btn[6]);
		Assert.False(L.pop.gameObject.activeSelf);
		Assert.Equal(2, acc.warriorNumber);
		Assert.Equal(2, acc.myCoin);

		// the last warrior up to the limit hides the buy buttons
		acc.warriorNumber = GV.maxWarrior - 1;
		acc.myCoin = 1000;
		Click(L.btn[6]);
		Click(L.pop, "Buy_Warrior/BTN_Yes");
		Assert.Equal(GV.maxWarrior, acc.warriorNumber);
		Assert.Equal((GV.maxWarrior - 1).ToString(), Text(L.warrior, "Info/CH_2/Label"));
		Assert.False(On(L.warrior, "BTN_Gold"));
		Assert.False(On(L.warrior, "BTN_Cash"));
	}

	[Fact]
	public void UpgradeWeapon()
	{
		// 25 rubies against an upgrade priced at 20.
		Open(() => acc.myCoin = 25);
		Transform slot1 = Find(L.weapon.scrollView.transform, "Grid/1");
		Transform slot3 = Find(L.weapon.scrollView.transform, "Grid/3");
		Assert.True(On(slot1, "Status_Current_Slot"));
		Assert.Equal("20", Text(slot1, "BTN_Upgrade/Info/Upgrade_Price"));
		Assert.True(On(slot3, "Status_Locked"));
		Assert.False(On(slot3, "BTN_Upgrade"));

		Click(slot1, "BTN_Upgrade");
		Assert.Equal("10 ▶ 11", Text(L.pop, "Upgrade_Weapon/BG_Group/Label_text"));
		Click(L.pop, "Upgrade_Weapon/BTN_Yes");
		// One upgrade moves the weapon id from 8000 to 8001 and takes 20, leaving 5; the level
		// label goes from 1 to 2.
		Assert.Equal(8001, acc.weaponID);
		Assert.Equal(5, acc.myCoin);
		Assert.Equal("5", L.info.lbLabes[1].text);
		Assert.Equal("2", Text(slot1, "Info_Weapon/Label_LV"));
		Assert.True(L.weapon.upgradeAni.activeSelf);
		Assert.Equal(8001, Saved().weaponID);

		// 5 rubies for a 25-ruby upgrade: no popup, nothing changes
		Click(slot1, "BTN_Upgrade");
		Assert.False(L.pop.gameObject.activeSelf);
		Assert.Equal(8001, acc.weaponID);
		Assert.Equal(5, acc.myCoin);
	}

	void OpenBox(string button)
	{
		// Claim or launch starts the hidden BoxOpen animation. Waiting 2 seconds runs past the
		// 1-second clip that HeadpieceBox defines, after which Box_Opened shows and BTN_OK closes
		// the box.
		Transform box = Find(L.win.transform, "AD_Reword_Headpiece");
		Click(box, button);
		Assert.True(L.win.openAni.activeSelf);
		Host.StepSeconds(2f);
		Assert.True(On(box, "Box_Opened"));
		Click(box, "BTN_OK");
	}

	[Fact]
	public void HeadpieceBox()
	{
		// The clip has its resultView event at 0.5 seconds. It is defined before Open builds the
		// lobby.
		Host.DefineClip("GUI_FX_BoxOpen_Ani", 1f, (0.5f, "resultView"));
		// a wait that ended five minutes ago leaves the free claim open
		Open(() => { acc.myCoin = 250; acc.lastViewHeadTime = DateTime.Now.AddMinutes(-5).Ticks; });
		Assert.True(On(L.head, "BTN_Free/BTN_AD"));

		// the free claim, then twelve hours to wait
		Click(L.btn[7]);
		Assert.True(On(L.win, "AD_Reword_Headpiece/BTN_Claim"));
		OpenBox("BTN_Claim");
		// A new account holds one headpiece, so the free claim makes 2.
		Assert.Equal(2, acc.mHeadList.Count);
		// lastViewHeadTime now lies about 12 hours in the future.
		Assert.InRange(new DateTime(acc.lastViewHeadTime) - DateTime.Now, TimeSpan.FromHours(11.9), TimeSpan.FromHours(12));
		Assert.False(L.win.gameObject.activeSelf);
		// The count label is checked only after half a second has been stepped.
		Host.StepSeconds(0.5f);
		Assert.Equal("1/2", L.head.labelCnt.text);
		Assert.True(On(L.head, "BTN_Free/BTN_Wait"));
		Assert.Equal(2, Saved().mHeadList.Count);

		// the paid launch
		Click(L.btn[8]);
		Assert.Equal("200", Text(L.win, "AD_Reword_Headpiece/BTN_Launch/Label_Price"));
		OpenBox("BTN_Launch");
		Assert.Equal(3, acc.mHeadList.Count);
		// 250 - 200 leaves 50.
		Assert.Equal(50, acc.myCoin);
		Host.StepSeconds(0.5f);
		Assert.Equal("1/3", L.head.labelCnt.text);
		// After two claims the grid holds one slot per headpiece (3), and there is still exactly
		// one scroll.
		Assert.Equal(3, L.head.scrollView.transform.GetChild(0).childCount);
		Assert.Equal(1, L.head.scrollTran.transform.childCount);
	}

	[Fact]
	public void HeadpiecesMountAndSell()
	{
		Open(() => {
			// Adds headpieces with index 2 and 3: headId 7002 and 7003, 1 and 2 stars, damage 10
			// and 15. The default headpiece stays as grid child 0.
			for (int i = 2; i <= 3; i++)
			{
				Account.HeadPeace h = new Account.HeadPeace();
				h.index = i;
				h.headId = 7000 + i;
				h.starCount = i - 1;
				h.damage = 5 * i;
				acc.mHeadList.Add(h);
			}
		});
		Host.Step();
		Transform grid = L.head.scrollView.transform.GetChild(0);
		Assert.Equal(3, grid.childCount);
		// Grid child 1 is the index-2 headpiece, whose damage of 10 shows as "+10%".
		Assert.Equal("+10%", Text(grid.GetChild(1), "Default_info/UILabel_stat1"));
		Assert.True(On(grid.GetChild(0), "BTN_Mount_Complete"));

		// The first click taps the slot root, which shows its buttons; the second click mounts it.
		Click(grid.GetChild(1).GetComponent<UIButton>());
		Click(grid.GetChild(1), "BTN_Mount");
		Assert.Equal(2, acc.mHeadIndex);
		Assert.True(On(grid.GetChild(1), "BTN_Mount_Complete"));
		Assert.False(On(grid.GetChild(0), "BTN_Mount_Complete"));
		Assert.Equal(2, Saved().mHeadIndex);

		Click(grid.GetChild(2).GetComponent<UIButton>());
		Click(grid.GetChild(2), "BTN_Sell");
		// the pop-up's back sells nothing
		Click(L.popBtn[6]);
		Assert.False(L.pop.gameObject.activeSelf);
		Assert.Equal(3, acc.mHeadList.Count);
		Click(grid.GetChild(2), "BTN_Sell");
		// Sells the index-3 headpiece for 60. A new account starts with 0 rubies, so the total
		// becomes 60.
		Assert.Equal("60", Text(L.pop, "Sell_Headpiece/BTN_Yes/Price"));
		Click(L.pop, "Sell_Headpiece/BTN_Yes");
		Assert.Equal(2, acc.mHeadList.Count);
		Assert.Null(MonoSingleton<AccountManager>.instance.getMyHead(3));
		Assert.Equal(60, acc.myCoin);
		// The sold slot is hidden while the grid keeps its third child.
		Assert.False(grid.GetChild(2).gameObject.activeSelf);
		Host.StepSeconds(0.5f);
		Assert.Equal("2/2", L.head.labelCnt.text);
		Assert.Equal(60, Saved().myCoin);
	}

	[Fact]
	public void QuestMapStartsTheBattle()
	{
		// The loading scene gets only a loadingMgr with a splash, a loading object and a slider.
		Host.RegisterScene("loading", () => {
			GameObject go = new GameObject("loadingMgr");
			loadingMgr lm = go.AddComponent<loadingMgr>();
			lm._splash = LobbyScene.N(go, "Splash");
			lm._loading = LobbyScene.N(go, "Loading");
			lm._mainLoading = lm._loading.AddComponent<Loading>();
			lm._mainLoading.slider = LobbyScene.C<UISlider>(lm._loading, "Slider");
			lm._splashLoading = lm._mainLoading;
		});
		Open(() => { acc.questId = 10004; acc.warriorNumber = 3; GV.tempWarrior = 2; });
		Transform grid = L.next.scrollview.transform.GetChild(0);
		// Quest id 10004 is shown as quest 5.
		Assert.Equal("5", Text(L.next, "NextButton/Label"));
		Assert.Equal("01", grid.GetChild(1).name);
		Assert.True(On(grid.GetChild(1), "Slot_2/Select"));
		// Each camp holds three quests, so grid child 1 covers quests 4 to 6: slot 1 (4) is
		// cleared and slot 2 (5) is selected. Grid child 2 starts at 7.
		Assert.True(On(grid.GetChild(1), "Slot_1/Clear"));
		Assert.False(On(grid.GetChild(2), "Slot_1/Clear"));
		Assert.Equal("7", Text(grid.GetChild(2), "Slot_1/UILabel_Num"));
		Assert.True(GV.bTest);

		Host.Click(Get<UIButton>(L.next, "NextButton"));
		Assert.Equal(2, GV.gLoading);
		// 3 owned warriors plus 2 temporary ones make 5.
		Assert.Equal(5, GV.gMyWarriorCount);
		// The battle scene is registered after the click but before stepping. Loading has up to 5
		// seconds to reach it.
		Host.RegisterScene("battle", BattleScene.Build);
		Assert.True(Host.StepUntil(() => Application.loadedLevelName == "battle", 5f));
		// GameManager.Awake runs its setup (bTest is set) and the battle stays
		Host.Step();
		Assert.Equal("battle", Application.loadedLevelName);
		Assert.Equal(5, GameManager.instance.remainW_Count);
	}

	UIButton ShopItem(int n) { return Get<UIButton>(L.win, "ShopWindow/Scroll/" + n + "/BTN"); }

	void Buy(int n)
	{
		// bNet is already true before any step.
		Host.Click(ShopItem(n));
		Assert.True(GV.bNet);
		Host.Step(2);
		Assert.True(On(L.pop, "Default_Popup"));
	}

	/// <summary>
	/// Reads the localization key of the popup text rather than the shown string.
	/// </summary>
	string PopupKey() { return Get<UILocalize>(L.pop, "Default_Popup/BG_Group/Label_text").key; }

	[Fact]
	public void ShopThroughTheStore()
	{
		Open(() => acc.myCoin = 7);
		Click(L.btn[2]);
		Assert.True(On(L.win, "ShopWindow"));
		Assert.Equal("550", Text(L.win, "ShopWindow/Scroll/2/BTN/lbQuantity"));

		// unpaid by default
		Host.Click(ShopItem(1));
		// The loading bar appears on the click itself and is gone two steps later.
		Assert.NotNull(GameObject.Find("LoadingBar"));
		Host.Step(2);
		Assert.Null(GameObject.Find("LoadingBar"));
		// Key 31041 is the one shown as "Purchase failed.", and the rubies stay at 7.
		Assert.Equal("31041", PopupKey());
		Assert.Equal("Purchase failed.", Text(L.pop, "Default_Popup/BG_Group/Label_text"));
		Click(L.popBtn[2]);
		Assert.False(L.pop.gameObject.activeSelf);
		Assert.False(GV.bNet);
		Assert.Equal(7, acc.myCoin);
		Assert.True(On(L.win, "ShopWindow"));
		Buy(1);
		Assert.Equal("31041", PopupKey());
		Click(L.popBtn[2]);
		Assert.Equal(7, acc.myCoin);

		// paid only where the test set the store so
		Store.AnswerPaid = true;
		Buy(2);
		Assert.Equal("31040", PopupKey());
		Click(L.popBtn[2]);
		Assert.False(L.pop.gameObject.activeSelf);
		// Item 2 adds its 550 to the 7 already held, giving 557.
		Assert.Equal(557, acc.myCoin);
		Assert.Equal("557", L.info.lbLabes[1].text);
		Assert.False(GV.bNet);

		// The banner is shown first so the test can see that buying item 5 hides it.
		AdService.ShowBanner();
		Buy(5);
		Click(L.popBtn[2]);
		Assert.True(acc.bAd);
		Assert.False(AdService.BannerShown);
		Assert.True(Saved().bAd);
		GV.productId = null;
		// Once bAd is set, clicking item 5 starts no purchase: productId stays null and bNet stays
		// false.
		Click(ShopItem(5));
		Assert.Null(GV.productId);
		Assert.False(GV.bNet);

		// an iPhone player goes through the first commit's purchase path, which answers unpaid
		Host.Platform = RuntimePlatform.IPhonePlayer;
		// AnswerPaid is still true here, yet the rubies stay at 557.
		Buy(1);
		Assert.Equal("31041", PopupKey());
		Click(L.popBtn[2]);
		Assert.Equal(557, acc.myCoin);
		Assert.False(GV.bNet);
	}

	[Fact]
	public void Rewards()
	{
		// a wait that ended five minutes ago leaves the video reward open
		Open(() => acc.lastViewAdTime = DateTime.Now.AddMinutes(-5).Ticks);
		Assert.True(On(L.ad, "Info_AD/BTN_Ok"));
		// The video reward comes from the current quest row, so the test reads it instead of
		// fixing a number.
		int adRuby = MonoSingleton<AccountManager>.instance.QuestItem.AD_Ruby;
		Click(L.btn[1]);
		Assert.Equal(adRuby.ToString(), Text(L.win, "AD_Reward/Reward_info/Label_text"));
		// winBtn[5] is AD_Reward/BTN_Claim. Starting from 0 rubies, the total becomes exactly
		// adRuby.
		Click(L.winBtn[5]);
		Assert.Equal(adRuby, acc.myCoin);
		Assert.True(On(L.ad, "Info_AD/BTN_Time"));
		// The next video now waits about 100 to 120 seconds.
		Assert.InRange(new DateTime(acc.lastViewAdTime) - DateTime.Now, TimeSpan.FromSeconds(100), TimeSpan.FromMinutes(2));
		Assert.False(L.win.gameObject.activeSelf);

		Click(L.btn[4]);
		// winBtn[6] is AD_Reward_Warrior/BTN_Claim. Its one temporary warrior shows on both the
		// warrior panel and the main info.
		Click(L.winBtn[6]);
		Assert.Equal(1, GV.tempWarrior);
		Assert.Equal("1/" + GV.maxTempWarrior, Text(L.warrior, "Info/CH_3/Label"));
		Assert.Equal("1/" + GV.maxTempWarrior, Text(L.main.tempNum.transform, "UILabel_Num"));

		Click(L.btn[0]);
		// winBtn[7] is Like_Reward/BTN_Ok. It opens the home URL and adds likeRuby on top of the
		// earlier video reward.
		Click(L.winBtn[7]);
		Assert.Contains(GV.gInfo.HomeURL, Host.OpenedUrls);
		Assert.True(acc.bFbLike);
		Assert.Equal(adRuby + L.mm.likeRuby, acc.myCoin);
		Assert.True(On(L.ad, "Info_Like/BTN_Complete"));
		Assert.True(Saved().bFbLike);
	}

	[Fact]
	public void Settings()
	{
		Open();
		// One more step so the head grid and its "00" slot exist before the language changes.
		Host.Step();
		Transform name = Find(L.head.scrollView.transform, "Grid/00/Default_info/UILabel_name");
		// The first press lands on ENG and the second on KOR. Each press relabels the existing
		// slot's name in place.
		Click(L.btn[12]);
		Assert.Equal("ENG", Localization.language);
		Assert.Equal("Headband", name.GetComponent<UILabel>().text);
		Click(L.btn[12]);
		Assert.Equal("KOR", Localization.language);
		Assert.Equal("머리띠", name.GetComponent<UILabel>().text);
		Assert.Equal("Nflag_korea", Get<UISprite>(L.setting, "BTN_Language/icon_nation").spriteName);
		// The chosen language is stored in the prefs under gCountry.
		Assert.Equal("KOR", EncryptedPlayerPrefs.GetString("gCountry"));

		// a new account's sound is on, and the switch shows it
		Assert.True(On(L.setting, "BTN_Sound/Sound_On"));
		Assert.False(On(L.setting, "BTN_Sound/Sound_Off"));
		// btn[16] is Sound_On, so pressing it turns sound off and stores 0.
		Click(L.btn[16]);
		Assert.Equal(0f, EncryptedPlayerPrefs.GetFloat("mSound"));
		Assert.False(acc.opt.isSound);
		Assert.True(On(L.setting, "BTN_Sound/Sound_Off"));
		Assert.False(On(L.setting, "BTN_Sound/Sound_On"));
		Click(L.btn[15]);
		Assert.Equal(1f, EncryptedPlayerPrefs.GetFloat("mSound"));

		// btn[14] is the visible Low button. Pressing it sets high quality, quality level 5, and
		// shows High.
		Click(L.btn[14]);
		Assert.True(acc.opt.isHighQuality);
		Assert.Equal(5, QualitySettings.GetQualityLevel());
		Assert.True(On(L.setting, "BTN_Graphic/High"));
		Assert.True(Saved().opt.isHighQuality);

		Click(L.btn[10]);
		Click(L.btn[9]);
		// Home was pressed before Mail, so the URLs are expected in that order.
		Assert.Equal(new[] { GV.gInfo.HomeURL, "mailto:" + GV.gInfo.strEmail }, Host.OpenedUrls.ToArray());

		DateTime t = new DateTime(2026, 1, 2, 3, 4, 5);
		acc.lastSaveTime = t.Ticks;
		// Any fixed time works here. The label must show it formatted as MM/dd/yyyy HH:mm:ss.
		L.mm.SendMessage("OnSaveTimeChange");
		Assert.Equal(t.ToString("MM/dd/yyyy HH:mm:ss"), Text(L.setting, "BTN_Save/Label_Time"));

		// the next start: the saved graphics choice is in force and shown
		Host.Reset();
		myAccount.instance = null;
		Open();
		Assert.Equal(5, QualitySettings.GetQualityLevel());
		Assert.True(On(L.setting, "BTN_Graphic/High"));
		Assert.False(On(L.setting, "BTN_Graphic/Low"));
	}

	[Fact]
	public void CloudSaveAndLoad()
	{
		Open(() => acc.myCoin = 40);
		Click(L.btn[11]);
		// btn[11] is BTN_Save, which opens the CloudSave popup.
		Assert.True(On(L.pop, "CloudSave"));

		// nothing saved yet: load changes nothing
		Click(L.popBtn[4]);
		Host.Step(2);
		Assert.False(GV.bNet);
		Assert.Equal(40, acc.myCoin);
		// No scene has been loaded yet, so the level name is still empty.
		Assert.Equal("", Application.loadedLevelName);

		// A raw click with no step, so the waiting marker can be seen while the save is running.
		Host.Click(L.popBtn[3]);
		Assert.True(L.wait.transform.FindChild("CloudSave_Waiting").gameObject.activeSelf);
		Host.Step(2);
		Assert.False(L.wait.transform.FindChild("CloudSave_Waiting").gameObject.activeSelf);
		Assert.False(GV.bNet);
		// The save time is set and shown the same way in both the popup and the settings.
		Assert.NotEqual(0, acc.lastSaveTime);
		string shown = new DateTime(acc.lastSaveTime).ToString("MM/dd/yyyy HH:mm:ss");
		Assert.Equal(shown, Text(L.pop, "CloudSave/BG_Group/Label_time"));
		Assert.Equal(shown, Text(L.setting, "BTN_Save/Label_Time"));

		// Dropping to 3 rubies after the save shows that the load brings back the saved 40, writes
		// it to the prefs, and sends the game to the loading scene with gLoading 1.
		acc.myCoin = 3;
		Click(L.popBtn[4]);
		Host.Step(2);
		Assert.False(GV.bNet);
		Assert.Equal(40, myAccount.instance.account.myCoin);
		Assert.Equal(40, Saved().myCoin);
		Assert.Equal(1, GV.gLoading);
		Assert.Equal("loading", Application.loadedLevelName);
	}

	[Fact]
	public void ExitWithTheBackKey()
	{
		Open();
		// Escape is held for one step and then released, which opens the Exit_Game popup.
		Host.PressKey(KeyCode.Escape);
		Host.Step();
		Host.ReleaseKey(KeyCode.Escape);
		Assert.True(L.pop.gameObject.activeSelf);
		Assert.True(On(L.pop, "Exit_Game"));
		// popBtn[1] is Exit_Game/BTN_No and popBtn[0] is BTN_Yes; only Yes quits.
		Click(L.popBtn[1]);
		Assert.False(L.pop.gameObject.activeSelf);
		Assert.False(Host.QuitCalled);

		Host.PressKey(KeyCode.Escape);
		Host.Step();
		Click(L.popBtn[0]);
		Assert.True(Host.QuitCalled);
	}

	[Fact]
	public void DebugPanel()
	{
		Open();
		// OnSetInit fills the labels first, and the test then overwrites each one.
		L.debug.OnSetInit();
		L.debug.lbs[0].text = "24";
		L.debug.lbs[1].text = "12";
		L.debug.lbs[2].text = "777";
		L.debug.lbs[3].text = "0~25";
		Click(L.debug, "BTN_Yes");
		Account saved = Saved();
		// Quest "24" is saved as 10024, weapon "12" as 8012, rubies as 777, and "0~25" as one
		// warrior.
		Assert.Equal(10024, saved.questId);
		Assert.Equal(8012, saved.weaponID);
		Assert.Equal(777, saved.myCoin);
		Assert.Equal(1, saved.warriorNumber);
		Assert.Equal(1, GV.gLoading);
		Assert.Equal("loading", Application.loadedLevelName);

		// the lobby opened again (loading passes gLoading 1 straight to "main") shows the new quest's ad reward
		L = LobbyScene.Build();
		// The rebuilt lobby's video reward label reads 7.
		Assert.Equal("7", Text(L.ad, "Info_AD/Label_Price"));

		// quest 150 has no row: the quest stays
		L.debug.OnSetInit();
		L.debug.lbs[0].text = "150";
		Click(L.debug, "BTN_Yes");
		// Read from the prefs, so the rejected entry left the saved quest unchanged.
		Assert.Equal(10024, Saved().questId);
	}
}
