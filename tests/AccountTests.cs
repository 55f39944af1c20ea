// The start, the account and the account manager's rules: battle purchases, the reference row, rolled headpieces, the sound option.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class AccountTests : GameTest
{
	/// <summary>
	/// StartGame filters this array, so the flags it returns come in this order.
	/// </summary>
	static readonly string[] flags = { "KOR", "ENG", "JPN", "CHN" };

	/// <summary>
	/// Builds a Loading object under the parent with a slider child and a Title_Group holding one
	/// inactive child per flag, and StartGame later reads these children back by path to see which
	/// flag was switched on.
	/// </summary>
	static Loading MakeLoading(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		Loading loading = go.AddComponent<Loading>();
		loading.slider = new GameObject("Slider").AddComponent<UISlider>();
		loading.slider.transform.parent = go.transform;
		GameObject group = new GameObject("Title_Group");
		group.transform.parent = go.transform;
		foreach (string f in flags)
		{
			GameObject g = new GameObject(f);
			g.transform.parent = group.transform;
			g.SetActive(false);
		}
		return loading;
	}

	// The "loading" scene on an Android phone, run until the game loads "main"; returns the flags shown and the bar's last value.
	static (string[] shown, float bar) StartGame()
	{
		// The platform is set before LoadLevel so that the scene's start-up code already sees it.
		Host.Platform = RuntimePlatform.Android;
		Loading splash = null;
		Host.RegisterScene("loading", () => {
			loadingMgr mgr = new GameObject("loadingMgr").AddComponent<loadingMgr>();
			mgr._splash = new GameObject("Splash");
			mgr._splash.transform.parent = mgr.transform;
			mgr._loading = new GameObject("Loading");
			mgr._loading.transform.parent = mgr.transform;
			splash = MakeLoading("SplashLoading", mgr._splash.transform);
			mgr._splashLoading = splash;
			mgr._mainLoading = MakeLoading("MainLoading", mgr._loading.transform);
		});
		Application.LoadLevel("loading");
		// This is read right after LoadLevel, before any step, so it records the flags active as
		// soon as the scene has loaded.
		string[] shown = flags.Where(f => splash.transform.FindChild("Title_Group/" + f).gameObject.activeSelf).ToArray();
		float bar = 0f;
		// The bar is sampled on each step only while splash still exists, and the null check uses
		// the engine's overloaded ==, so a destroyed splash counts as null, and StepUntil must
		// report success within its 30f limit or the assert fails.
		Assert.True(Host.StepUntil(() => {
			if (splash != null) bar = splash.slider.value;
			return Application.loadedLevelName == "main";
		}, 30f));
		return (shown, bar);
	}

	[Fact]
	public void StartShowsSavedFlagOrEnglishAndReachesMain()
	{
		// With no saved country, only the English flag shows, gCountry is saved as USA, and the
		// last sampled bar value must lie between 0.89 and 1.
		var first = StartGame();
		Assert.Equal(new[] { "ENG" }, first.shown);
		Assert.Equal("USA", EncryptedPlayerPrefs.GetString("gCountry"));
		Assert.InRange(first.bar, 0.89f, 1f);
		Assert.Equal("http://www.example.com", GV.gInfo.HomeURL);

		// After a reset, a saved KOR makes the next start show only the Korean flag and set the
		// language to KOR.
		Host.Reset();
		EncryptedPlayerPrefs.SetString("gCountry", "KOR");
		Assert.Equal(new[] { "KOR" }, StartGame().shown);
		Assert.Equal("KOR", Localization.language);
	}

	[Fact]
	public void AccountIsMadeOnFirstStartKeptEncryptedAndReadBack()
	{
		StartGame();
		Account a = myAccount.instance.account;
		// The generated user ID is S- followed by ten capitals or digits, as in S-A1B2C3D4E5.
		Assert.Matches("^S-[A-Z0-9]{10}$", a.opt.userID);
		Assert.Equal((0, 10000, 1, 8000, 1), (a.myCoin, a.questId, a.warriorNumber, a.weaponID, a.mHeadList.Count));
		Assert.Equal(20, GV.maxWarrior);
		Assert.Equal(WarriorPriceStorage.Count, GV.maxBuyWarrior);

		// The prefs file must hold neither the user ID nor the word Account in plain text, so the
		// account is not stored readably.
		string raw = File.ReadAllText(Path.Combine(prefsFolder, "playerprefs.json"));
		Assert.DoesNotContain(a.opt.userID, raw);
		Assert.DoesNotContain("Account", raw);

		// the next start: a new process reading the same file
		string next = Path.Combine(prefsFolder, "next");
		Directory.CreateDirectory(next);
		File.Copy(Path.Combine(prefsFolder, "playerprefs.json"), Path.Combine(next, "playerprefs.json"));
		Host.Reset();
		Host.PlayerPrefsFolder = next;
		// Clearing the instance makes the second start rebuild the account from the copied file
		// instead of reusing the one in memory.
		myAccount.instance = null;
		StartGame();
		// A different object with the same user ID and creation time shows that the account was
		// read back from the file, not kept.
		Assert.NotSame(a, myAccount.instance.account);
		Assert.Equal((a.opt.userID, a.creationTime), (myAccount.instance.account.opt.userID, myAccount.instance.account.creationTime));

		// a reset head list holds the 51 heads alone
		a.resetHead();
		Assert.Equal(Enumerable.Range(1, 51), a.mHeadList.Select(h => h.index));
	}

	[Fact]
	public void BattlePurchaseTakesRubiesFirstThenRunGold()
	{
		GameManager gm = BattleScene.Load();
		Account a = myAccount.instance.account;
		// Worked cases below, with P as the price: P+2 rubies pays all of it in rubies and leaves
		// 2; 3 rubies and 20 gold spend the 3 rubies plus P-3 gold, leaving 23-P; 3 rubies and P-4
		// gold make only P-1 together, so nothing is taken.
		int price = gm.QuestItem.Time_Ruby * 5;

		(a.myCoin, GV.gGameGold) = (price + 2, 20);
		gm.gameUI.addTime_1();
		Assert.Equal((2, 20), (a.myCoin, GV.gGameGold));

		(a.myCoin, GV.gGameGold) = (3, 20);
		gm.gameUI.addTime_1();
		Assert.Equal((0, 23 - price), (a.myCoin, GV.gGameGold));

		(a.myCoin, GV.gGameGold) = (3, price - 4);
		gm.gameUI.addTime_1();
		Assert.Equal((3, price - 4), (a.myCoin, GV.gGameGold));
	}

	/// <summary>
	/// Gives a fresh account at the given quest and sound option, then runs setInit so that the
	/// manager's reference row and warrior cap follow that quest.
	/// </summary>
	static AccountManager StartAt(int questId, bool sound = true)
	{
		myAccount.instance = new myAccount();
		myAccount.instance.GetAccountInfo();
		myAccount.instance.account.questId = questId;
		myAccount.instance.account.opt.isSound = sound;
		AccountManager am = AccountManager.instance;
		am.setInit();
		return am;
	}

	[Fact]
	public void ReferenceRowFollowsTheQuestReached()
	{
		// Quest 10000 maps to row 7500 with a cap of 20 warriors, and quest 10024 maps to row 7503
		// with 25, its quest item being 10024 itself.
		AccountManager am = StartAt(10000);
		Assert.Equal(7500, am.getRefHead().ID);
		Assert.Equal(20, GV.maxWarrior);

		am = StartAt(10024);
		Assert.Equal(7503, am.getRefHead().ID);
		Assert.Equal(25, GV.maxWarrior);
		Assert.Equal(10024, am.QuestItem.ID);
	}

	[Fact]
	public void RolledHeadpiecesStayWithinTheReferenceRow()
	{
		AccountManager am = StartAt(10149);
		HeadpieceStorage.proItem pro = am.getRefHead();
		var list = myAccount.instance.account.mHeadList;
		// Over two hundred rolls, each must append exactly one head at the end, whose index is the
		// one returned and appears only once in the list.
		for (int i = 0; i < 200; i++)
		{
			int before = list.Count;
			int index = new ProbabilityClass().getHeadTablepieace(0);
			Account.HeadPeace h = list[list.Count - 1];
			Assert.Equal(before + 1, list.Count);
			Assert.Equal(index, h.index);
			Assert.Equal(1, list.Count(x => x.index == index));
			// Each stat stays between 0 and the row's maximum, and starCount counts the stats
			// above zero, so damage 3, speed 0, warriorCount 1 and posion 0 give 2 stars.
			Assert.InRange(h.damage, 0, pro.Damage_Max);
			Assert.InRange(h.speed, 0, pro.Speed_Max);
			Assert.InRange(h.warriorCount, 0, pro.Warrior_Max);
			Assert.InRange(h.posion, 0, pro.Poison_Max);
			Assert.Equal(new[] { h.damage, h.speed, h.warriorCount, h.posion }.Count(s => s > 0), h.starCount);
			Assert.NotNull(HeadpieceStorage.Get(h.headId));
			Assert.True(h.bNew);
		}
	}

	[Fact]
	public void NoSoundPlaysWithTheSoundOptionOff()
	{
		StartAt(10000, false);
		BattleScene.Walk();
		// Three seconds of battle must pass with nothing recorded in PlayedSounds while the sound
		// option is off.
		Host.StepSeconds(3f);
		Assert.Empty(Host.PlayedSounds);

		// the option back on (as battleMenu does after an ad): the battle music plays again
		AccountManager.instance._audio.setOptSound(true);
		Assert.Equal(new[] { "BGM_Battle" }, Host.PlayedSounds);
	}
}
