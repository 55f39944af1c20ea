/*
 * Drives the battle scene through BattleScene's builder and the Host's simulated frames, then
 * checks the outcome in game state, HUD labels, account values and played sounds. Most tests start
 * from Acc, which reinitialises the account and returns it, so a test can seed coins or headpiece
 * stats before BattleScene.Walk or ToDragon loads the scene. Values read before an action, such as
 * coin and head counts or the squad's position, are the baselines the expected numbers are built
 * from. Waits go through Host.StepUntil, or through BattleScene.StepUntil, which also steers the
 * squad each frame so it stays on the path.
 */
using UnityEngine;
using Xunit;

// The dragon fight, the timer, the results, pause, and endless mode, from the battle
// scene's load and the player's taps.
public class BattleFightTests : GameTest
{
	/// <summary>
	/// Calls setInit on the account manager and hands back myAccount's account, the object the
	/// coin, quest and headpiece assertions later read.
	/// </summary>
	static Account Acc()
	{
		AccountManager.instance.setInit();
		return myAccount.instance.account;
	}

	/// <summary>
	/// Loads and starts the walk, then steers until GV.bAni is set, which these tests treat as the
	/// start of the dragon fight; the test fails if that takes more than 90 simulated seconds.
	/// </summary>
	static GameManager ToDragon()
	{
		GameManager gm = BattleScene.Walk();
		Assert.True(BattleScene.StepUntil(() => GV.bAni, 90f));
		return gm;
	}

	/// <summary>
	/// Finds a window or panel under the battle menu by slash path, such as
	/// "Mission_Fail/AD_Timeout", as BattleScene.Build lays it out.
	/// </summary>
	static Transform Menu(GameManager gm, string path) { return gm.gameUI.menuObj.transform.FindChild(path); }

	static string Label(Transform t, string path) { return t.FindChild(path).GetComponent<UILabel>().text; }

	/// <summary>
	/// Holds Escape for exactly one stepped frame, so the game sees one press and one release; the
	/// tests below call it both to pause and to resume.
	/// </summary>
	static void Back()
	{
		Host.PressKey(KeyCode.Escape);
		Host.Step();
		Host.ReleaseKey(KeyCode.Escape);
	}

	[Fact]
	public void Fight_DamageReachesHp_DragonDies_SuccessCreditsRewardRunGoldAndBonus_NextQuest_NewHeadpiece()
	{
		Account a = Acc();
		a.mHeadList[0].warriorCount = 20;
		// Baselines: the reward is checked as a rise over coin, and the new headpiece as one more
		// entry than heads.
		int coin = a.myCoin, heads = a.mHeadList.Count;
		GameManager gm = ToDragon();
		DragonAnim da = Object.FindObjectOfType<DragonAnim>();
		Vector3 p = gm.warriors.transform.position;
		// Two frames into the fight the squad must stand where the fight began, so the walk has
		// stopped.
		Host.Step(2);
		Assert.Equal(GameManager.GAMESTATE.DRAGONFIGHT, gm.mGameState);
		Assert.Equal(p, gm.warriors.transform.position);

		// a damage key in the fight: its bonus counts once, however often the squad attacks
		Transform item = gm.gameUI.ItemObj.transform.GetChild(2);
		while (!item.gameObject.activeSelf) gm.FloatingGold(gm.warriors.transform);
		// Item_2 is the damage bonus icon, shown once FloatingGold has been called often enough;
		// its label reads like "+20%" and is trimmed to 20.
		int up = int.Parse(item.GetComponentInChildren<UILabel>().text.Trim('+', '%')), w = WeaponStorage.Get(a.weaponID).Damage;
		gm.warriorAttackAnimation();
		gm.warriorAttackAnimation();
		int hp = int.Parse(gm.gameUI.lbHp.text.Split('/')[0]);
		gm.HitDragonArrow();
		// One arrow takes the weapon damage plus the bonus share, truncated: damage 10 with +25%
		// gives 10 + (int)2.5 = 12 off the HP.
		Assert.Equal(hp - w - (int)((float)up * 0.01f * w), int.Parse(gm.gameUI.lbHp.text.Split('/')[0]));
		// Run gold is read right after the hit; the reward below is built from this value.
		int gold = GV.gGameGold;

		Transform win = Menu(gm, "Mission_Success");
		// Waits up to 30 s for the success window.
		Assert.True(Host.StepUntil(() => win.gameObject.activeInHierarchy, 30f));
		Assert.Contains("Dragon_Attack_4", Host.PlayedSounds);
		Assert.Equal("0/" + gm.QuestItem.Dragon_HP_Max, gm.gameUI.lbHp.text);
		Assert.True(da.getAnimator.GetCurrentAnimatorStateInfo(0).IsName("death_1"));
		Assert.False(da.gameObject.activeInHierarchy);
		Assert.Equal(GameManager.GAMESTATE.COMPLETE, gm.mGameState);
		// Quest reward plus run gold plus a fifth of the run gold, truncated: RW_Gold 100 and 37
		// run gold give 100 + 37 + 7 = 144.
		int reward = gm.QuestItem.RW_Gold + gold + (int)(0.2 * gold);
		Assert.Equal(coin + reward, a.myCoin);
		Assert.Equal(reward.ToString(), Label(win, "RewardInfo/Gold/Label_Num"));
		// The account moves on to quest 10001 and gains exactly one headpiece.
		Assert.Equal(10001, a.questId);
		Assert.Equal(heads + 1, a.mHeadList.Count);
	}

	[Fact]
	public void Fight_HpLeft_DragonFliesAway_BuyBackAtRebirthRuby_WarriorBackInSlot_NextRound()
	{
		Account a = Acc();
		// Ten coins, so the rebuy is checked as 10 minus Rebirth_Ruby.
		a.myCoin = 10;
		// two shots a warrior land in the fight: 3 warriors x 2 x 10 (or a little more with a damage key) of 100
		Host.DefineClip("attack", 4f);
		GameManager gm = BattleScene.Walk();
		// Picks a slot holding a plain warrior rather than the boss model; with several, the last
		// one found is kept.
		Transform slot = null;
		foreach (Transform t in gm.warriors.transform)
			if (t.GetComponent<WarriorPos>() != null && t.GetComponentInChildren<bossAniControl>() == null) slot = t;
		Transform w = slot.GetChild(0);
		// Waits, steering, until the chosen model stands over a tile or base, then 0.2 s more so
		// the walk is under way.
		Assert.True(BattleScene.StepUntil(() => BattleScene.CellAt(w.position) != null, 10f));
		BattleScene.StepUntil(() => false, 0.2f);
		// Lifting the model five units is expected to lose that warrior within a second, leaving 3
		// of the 4.
		w.position += Vector3.up * 5f;
		Assert.True(Host.StepUntil(() => gm.remainW_Count == 3, 1f));
		Assert.True(BattleScene.StepUntil(() => GV.bAni, 90f));
		DragonAnim da = Object.FindObjectOfType<DragonAnim>();

		GameObject offer = gm.gameUI.addWarrior;
		Assert.True(Host.StepUntil(() => offer.activeSelf, 30f));
		// more than half of the HP gone (the offer's condition), not all of it
		Assert.InRange(int.Parse(gm.gameUI.lbHp.text.Split('/')[0]), 1, 49);
		Assert.Equal(GameManager.GAMESTATE.ADDBUY, gm.mGameState);
		Assert.True(da.getAnimator.GetCurrentAnimatorStateInfo(0).IsName("back"));
		Assert.Equal("+1", Label(offer.transform, "BTN_ChargeWarrior/Label_Warrior"));
		Assert.Equal(gm.QuestItem.Rebirth_Ruby.ToString(), Label(offer.transform, "BTN_ChargeWarrior/Label_Ruby"));

		// Buying takes the price from the account, brings the count back to 4, and reactivates the
		// same model object in its old slot instead of adding a new one.
		gm.gameUI.addWarriorBtn();
		Assert.Equal(10 - gm.QuestItem.Rebirth_Ruby, a.myCoin);
		Assert.Equal(4, gm.remainW_Count);
		Assert.Same(w, slot.GetChild(0));
		Assert.True(w.gameObject.activeSelf);
		Assert.True(slot.GetComponent<WarriorPos>().wPos);
		// After the purchase the game returns to START, closes the offer and hides the dragon; a
		// tap then resumes the walk with all 4 warriors.
		Assert.True(Host.StepUntil(() => gm.mGameState == GameManager.GAMESTATE.START && !offer.activeSelf, 10f));
		Assert.False(da.gameObject.activeInHierarchy);
		Vector3 p = gm.warriors.transform.position;
		gm.OnLeftClick();
		BattleScene.StepUntil(() => false, 1f);
		Assert.Equal(GameManager.GAMESTATE.MOVE, gm.mGameState);
		Assert.NotEqual(p, gm.warriors.transform.position);
		Assert.Equal(4, gm.remainW_Count);
	}

	[Fact]
	public void Poison_StopsBeforeEightyPercentOfHp()
	{
		// Sets the first headpiece's posion to 15 so poison ticks run in the fight.
		Acc().mHeadList[0].posion = 15;
		// no arrow lands within the fight: the poison alone
		Host.DefineClip("attack", 20f);
		GameManager gm = ToDragon();
		Assert.True(Host.StepUntil(() => gm.IsInvoking("poisonStart"), 5f));
		Assert.True(gm.gameUI.lbSlider.transform.FindChild("Foreground").GetComponent<TweenColor>().enabled);
		// poisonStart must stop within 8 s, with the HP at 25/100 and held there 3 s more: 75 of
		// 100 gone, five times the posion value of 15, under the eighty percent the test name
		// sets.
		Assert.True(Host.StepUntil(() => !gm.IsInvoking("poisonStart"), 8f));
		Assert.Equal("25/100", gm.gameUI.lbHp.text);
		Host.StepSeconds(3f);
		Assert.Equal("25/100", gm.gameUI.lbHp.text);
	}

	[Fact]
	public void Timer_AtZero_OffersTime_BoughtResumesWithTime_NoFailsWithTimeOutPanelAndGold()
	{
		Account a = Acc();
		a.myCoin = 100;
		GameManager gm = BattleScene.Walk();
		GameUIManager ui = gm.gameUI;
		// Cutting DragonTime to one second runs the timer out during the walk, and the game waits
		// on the time offer.
		ui.DragonTime = 1f;
		Assert.True(BattleScene.StepUntil(() => ui.addTime.activeSelf, 3f));
		Assert.Equal(GameManager.GAMESTATE.WAIT, gm.mGameState);
		int ruby = gm.QuestItem.Time_Ruby;
		// The two offers cost 5 and 10 times Time_Ruby: a Time_Ruby of 2 shows 10 and 20.
		Assert.Equal((ruby * 5).ToString(), Label(ui.addTime.transform, "BTN_Time_1/Label_Ruby"));
		Assert.Equal((ruby * 10).ToString(), Label(ui.addTime.transform, "BTN_Time_2/Label_Ruby"));

		ui.addTime_1();
		Assert.True(Host.StepUntil(() => gm.mGameState == GameManager.GAMESTATE.START, 3f));
		Assert.False(ui.addTime.activeSelf);
		Assert.Equal(100 - ruby * 5, a.myCoin);
		// The first offer sets DragonTime to 300 s; after a tap and one second of walking the
		// label reads 04:59, minutes and seconds.
		Assert.Equal(300f, ui.DragonTime);
		gm.OnLeftClick();
		BattleScene.StepUntil(() => false, 1f);
		Assert.Equal("04:59", ui.lbTime.text);

		ui.DragonTime = 1f;
		Assert.True(BattleScene.StepUntil(() => ui.addTime.activeSelf, 3f));
		int gold = GV.gGameGold;
		// Refusing fails the run with the time-out panel; the account gains the run gold as it
		// stood, with no quest reward or bonus, unlike the success path.
		ui.addTime_No();
		Transform panel = Menu(gm, "Mission_Fail/AD_Timeout");
		Assert.True(Host.StepUntil(() => panel.gameObject.activeInHierarchy, 5f));
		Assert.Equal(GameManager.GAMESTATE.FAILED, gm.mGameState);
		Assert.Equal(100 - ruby * 5 + gold, a.myCoin);
		Assert.Equal(gold.ToString(), Label(panel, "Info/Label_Num"));
	}

	[Fact]
	public void Timer_AtZeroDuringTheFight_BoughtTimeResumesTheFightNotTheWalk()
	{
		// The timer runs out mid-fight once the dragon plays fly_fire; after the bought time and a
		// tap the state must be DRAGONFIGHT again, and when the fight ends it must not turn into a
		// walk, with the squad still in place.
		Acc().myCoin = 100;
		GameManager gm = ToDragon();
		Animator dragon = Object.FindObjectOfType<DragonAnim>().getAnimator;
		Assert.True(Host.StepUntil(() => dragon.GetCurrentAnimatorStateInfo(0).IsName("fly_fire"), 5f));
		Vector3 p = gm.warriors.transform.position;
		gm.gameUI.DragonTime = 0.5f;
		Assert.True(Host.StepUntil(() => gm.gameUI.addTime.activeSelf, 3f));
		gm.gameUI.addTime_1();
		Assert.True(Host.StepUntil(() => gm.mGameState == GameManager.GAMESTATE.START, 3f));
		gm.OnLeftClick();
		Host.Step();
		Assert.Equal(GameManager.GAMESTATE.DRAGONFIGHT, gm.mGameState);
		Assert.True(Host.StepUntil(() => gm.mGameState != GameManager.GAMESTATE.DRAGONFIGHT, 20f));
		Assert.NotEqual(GameManager.GAMESTATE.MOVE, gm.mGameState);
		Assert.Equal(p, gm.warriors.transform.position);
	}

	[Fact]
	public void Results_ReplayNextLobby_LoadTheLoadingSceneWithGLoading()
	{
		Account a = Acc();
		// GV.tempWarrior of 1 is expected to be added to the account's warriorNumber for the
		// replayed run.
		GV.tempWarrior = 1;
		// Each button is pressed on a freshly loaded scene: replay and next load "loading" with
		// gLoading 2, lobby with gLoading 1.
		BattleScene.Load().gameUI.OnReplay();
		Assert.Equal("loading", Application.loadedLevelName);
		Assert.Equal(2, GV.gLoading);
		Assert.Equal(a.warriorNumber + 1, GV.gMyWarriorCount);

		BattleScene.Load().gameUI.menuObj.GetComponent<battleMenu>().OnNext();
		Assert.Equal("loading", Application.loadedLevelName);
		Assert.Equal(2, GV.gLoading);

		BattleScene.Load().gameUI.menuObj.GetComponent<battleMenu>().OnLobby();
		Assert.Equal("loading", Application.loadedLevelName);
		Assert.Equal(1, GV.gLoading);
	}

	[Fact]
	public void Pause_BackKeyPausesAndResumes_AppPauseResumesAtStart_FightStandsStill_Exit()
	{
		// Poison is seeded so that the frozen HP during the paused fight also shows the poison
		// stopped.
		Acc().mHeadList[0].posion = 15;
		GameManager gm = BattleScene.Walk();
		// Half a second of walking, then Escape: PAUSE and the Back window, and for 2 s neither
		// the timer label nor the squad may change.
		BattleScene.StepUntil(() => false, 0.5f);
		Back();
		Assert.Equal(GameManager.GAMESTATE.PAUSE, gm.mGameState);
		Assert.True(Menu(gm, "Back").gameObject.activeInHierarchy);
		string time = gm.gameUI.lbTime.text;
		Vector3 p = gm.warriors.transform.position;
		Host.StepSeconds(2f);
		Assert.Equal(time, gm.gameUI.lbTime.text);
		Assert.Equal(p, gm.warriors.transform.position);

		// Escape again closes the menu within 2 s and resumes MOVE; 1.5 s later the timer label
		// has moved on.
		Back();
		Assert.True(Host.StepUntil(() => !gm.gameUI.menuObj.activeSelf, 2f));
		Assert.Equal(GameManager.GAMESTATE.MOVE, gm.mGameState);
		BattleScene.StepUntil(() => false, 1.5f);
		Assert.NotEqual(time, gm.gameUI.lbTime.text);

		// The application pausing drops to WAIT with the tap prompt, and resuming leaves START, so
		// play continues only after a tap.
		Host.ApplicationPause(true);
		Assert.Equal(GameManager.GAMESTATE.WAIT, gm.mGameState);
		Assert.True(gm.tapLable.gameObject.activeSelf);
		Host.ApplicationPause(false);
		Assert.Equal(GameManager.GAMESTATE.START, gm.mGameState);

		// paused in the fight: no hits, no poison, no new attack; resumed, the fight goes on
		gm.OnLeftClick();
		Assert.True(BattleScene.StepUntil(() => GV.bAni, 90f));
		string hp = gm.gameUI.lbHp.text;
		Assert.True(Host.StepUntil(() => gm.gameUI.lbHp.text != hp, 5f));
		// Paused after the HP has changed at least once: for 3 s the HP must hold and the dragon's
		// current clip must have run to its end, normalizedTime at or past 1.
		Back();
		hp = gm.gameUI.lbHp.text;
		Animator dragon = Object.FindObjectOfType<DragonAnim>().getAnimator;
		Host.StepSeconds(3f);
		Assert.Equal(hp, gm.gameUI.lbHp.text);
		Assert.True(dragon.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f);
		Back();
		Assert.True(Host.StepUntil(() => gm.gameUI.lbHp.text != hp, 3f));
		Assert.Equal(GameManager.GAMESTATE.DRAGONFIGHT, gm.mGameState);

		// Exit loads the loading scene with gLoading 1, the same value as the result menu's lobby
		// button.
		gm.gameUI.OnExit();
		Assert.Equal("loading", Application.loadedLevelName);
		Assert.Equal(1, GV.gLoading);
	}

	[Fact]
	public void Endless_FromTheLobby_NoTimerNoHpBar_FailureReportsDistance_QuestAfterIsAQuest()
	{
		// Starts endless mode from the lobby's UnLimitButton.
		Host.Click(LobbyScene.Build().next.transform.FindChild("UnLimitButton").GetComponent<UIButton>());
		GameManager gm = BattleScene.Walk();
		// The endless run shows an empty timer label and hides the HP slider.
		Assert.Equal("", gm.gameUI.lbTime.text);
		Assert.False(gm.gameUI.lbSlider.gameObject.activeSelf);
		Transform fail = Menu(gm, "Mission_Fail/AD_BossDrop");
		// Waits with Host.StepUntil, not BattleScene's, so nothing steers and the squad is
		// expected to end in the boss-drop failure.
		Assert.True(Host.StepUntil(() => fail.gameObject.activeInHierarchy, 30f));
		Vector3 c = gm.warriors.transform.localPosition;
		// The reported distance is the squad's local x plus z, each truncated to int: x 12.7 and z
		// 3.9 give 15.
		Assert.Contains(("leaderboard_distance", (long)((int)c.x + (int)c.z)), Social.ReportedScores);

		gm.gameUI.menuObj.GetComponent<battleMenu>().OnLobby();
		// Back in the lobby, NextButton must set gGameMode to 1, which the test name reads as a
		// quest.
		Host.Click(LobbyScene.Build().next.transform.FindChild("NextButton").GetComponent<UIButton>());
		Assert.Equal(1, GV.gGameMode);
	}
}
