/*
 * Loads the battle scene, steers or mis-steers the squad through BattleScene, and checks how the
 * ground is built and reacts: tiles rising at the start, warriors falling on wrong taps, pickups
 * and their timed effects, and the next bridge and base laid as each middle base is reached.
 * Pickup tests pause the squad and keep re-laying a used key under a warrior with Relay until the
 * wanted effect appears, so a random item shows within a time limit. The instance field hidden
 * carries Relay's frame count from one call to the next within a test.
 */
using UnityEngine;
using Xunit;

// The battle ground, from the battle scene's load and the player's taps.
public class BattleGroundTests : GameTest
{
	/// <summary>
	/// Frames the used key has been seen hidden since the last relay; only Relay reads and resets
	/// it.
	/// </summary>
	int hidden;

	// lays the used key again under a warrior, a frame after it hid
	bool Relay(GameManager gm)
	{
		GameObject key = gm.mGoldObj[0];
		// hidden++ runs only when the key is hidden, by short-circuit: the first hidden frame
		// moves hidden from 0 to 1 and does nothing, the next relays and resets; Body on and
		// Gain_Key off give the key the look BattleScene.Pickup gives a fresh one.
		if (!key.activeSelf && hidden++ > 0)
		{
			hidden = 0;
			key.transform.position = BattleScene.Warrior(0).position;
			key.transform.FindChild("Gain_Key").gameObject.SetActive(false);
			key.transform.FindChild("Body").gameObject.SetActive(true);
			key.SetActive(true);
		}
		// Always false, so inside a StepUntil predicate it re-lays the key without ending the
		// wait.
		return false;
	}

	/// <summary>
	/// Build creates every middle base size inactive; this returns the first one switched on, or
	/// null if none is.
	/// </summary>
	static Transform FirstBase(BasePosition bp)
	{
		foreach (Transform t in bp.middleBase.transform) if (t.gameObject.activeSelf) return t;
		return null;
	}

	[Fact]
	public void Start_ReadyThenStart_TilesRiseInTurn_TapStartsSquadAndTimer_WrongFirstTurnFallsOffStartPlatform()
	{
		// Right after the load the state is IDLE, and one frame later READY.
		GameManager gm = BattleScene.Load();
		Assert.Equal(GameManager.GAMESTATE.IDLE, gm.mGameState);
		Host.Step();
		Assert.Equal(GameManager.GAMESTATE.READY, gm.mGameState);

		BasePosition bp = BattleScene.Ground;
		// The first bridge is the horizontal one when GV.startDir is set, else the vertical one,
		// in the group named for GV.gCubeSize, such as "04" for 4.
		Transform g = (GV.startDir ? bp.hBridge.transform : bp.vBridge.transform).FindChild(GV.gCubeSize.ToString("D2"));
		int[] up = new int[bp.bridgeCount];
		int frame = 0;
		// Records for each tile the first frame its local y reaches 0 from the -20 Build gives it
		// and stops once the last tile is up; the check after needs each tile to rise on a later
		// frame than the one before.
		Assert.True(Host.StepUntil(() =>
		{
			frame++;
			for (int i = 0; i < up.Length; i++)
				if (up[i] == 0 && g.GetChild(i).localPosition.y == 0f) up[i] = frame;
			return up[up.Length - 1] > 0;
		}, 5f));
		for (int i = 1; i < up.Length; i++) Assert.True(up[i] > up[i - 1]);

		// At START the tap prompt shows, and for one second neither the squad nor the timer label
		// moves.
		Assert.True(Host.StepUntil(() => gm.mGameState == GameManager.GAMESTATE.START, 5f));
		Assert.True(gm.tapLable.gameObject.activeSelf);
		Vector3 p = gm.warriors.transform.position;
		string time = gm.gameUI.lbTime.text;
		Host.StepSeconds(1f);
		Assert.Equal(p, gm.warriors.transform.position);
		Assert.Equal(time, gm.gameUI.lbTime.text);

		gm.OnLeftClick();
		Assert.Equal(GameManager.GAMESTATE.MOVE, gm.mGameState);
		Assert.False(gm.tapLable.gameObject.activeSelf);
		Host.StepSeconds(1f);
		// In one second the squad covers fSpeed_Warrior units, compared to one decimal place.
		Assert.Equal(gm.QuestItem.fSpeed_Warrior, (gm.warriors.transform.position - p).magnitude, 1);
		Assert.NotEqual(time, gm.gameUI.lbTime.text);

		// a wrong first turn walks the squad off the start platform before the first tile
		gm.OnLeftClick();
		Assert.True(Host.StepUntil(() => gm.remainW_Count < GV.gMyWarriorCount, 5f));
	}

	[Fact]
	public void Steering_RightTapsKeepTheSquad_WrongTapDropsWarriors_LeaderFallFailsRun()
	{
		GameManager gm = BattleScene.Walk();
		int turns = 0;
		// Steers until two correct taps, then leaves 20 frames unsteered; every warrior must still
		// be there and walking.
		Assert.True(Host.StepUntil(() => { if (BattleScene.Steer()) turns++; return turns == 2; }, 30f));
		Host.Step(20);
		Assert.Equal(GV.gMyWarriorCount, gm.remainW_Count);
		Assert.Equal(GameManager.GAMESTATE.MOVE, gm.mGameState);

		// One wrong tap must cost warriors and end the run with the boss-drop window; the boss
		// model's grandparent is then null, so the B_1000 object sits at the scene root.
		Assert.True(Host.StepUntil(() => BattleScene.Steer(true), 30f));
		GameObject bossDrop = gm.gameUI.menuObj.transform.FindChild("Mission_Fail/AD_BossDrop").gameObject;
		Assert.True(Host.StepUntil(() => bossDrop.activeSelf, 10f));
		Assert.True(gm.remainW_Count < GV.gMyWarriorCount);
		Assert.Equal(GameManager.GAMESTATE.FAILED, gm.mGameState);
		Assert.Null(Object.FindObjectOfType<bossAniControl>().transform.parent.parent);
	}

	[Fact]
	public void Pickups_RubyAddsGoldWithTextAndHudCount_KeySlowLowersSpeedUntilItsIconEmpties_BalloonsHoldSquadUntilTheyGo()
	{
		GameManager gm = BattleScene.Walk();
		// Steers until the first ruby adds run gold; the amount must lie within Gold_Min and
		// Gold_Max and show as "+amount" on the first pooled floating text.
		Assert.True(BattleScene.StepUntil(() => GV.gGameGold > 0, 30f));
		int gold = GV.gGameGold;
		Assert.InRange(gold, gm.QuestItem.Gold_Min, gm.QuestItem.Gold_Max);
		Assert.Equal("+" + gold, gm.gameUI.mObjPoll[0].GetComponentInChildren<UILabel>().text);
		GameObject ruby = gm.mGold2Obj.Find(o => o.transform.FindChild("Gain_Ruby").gameObject.activeSelf);
		// 1.6 s later the ruby and its text are hidden and the ruby's SilverCollider reports ready
		// again.
		BattleScene.StepUntil(() => false, 1.6f);
		Assert.False(ruby.activeSelf);
		Assert.False(gm.gameUI.mObjPoll[0].activeSelf);
		Assert.True(ruby.GetComponent<SilverCollider>().getReadyStatus);

		// the HUD shows the run's rubies
		Assert.True(BattleScene.StepUntil(() => GV.gGameGold > gold, 30f));
		Assert.Equal(GV.gGameGold.ToString(), gm.gameUI.myInfo.lbLabes[1].text);

		// the key on the first middle base; then, the squad paused, a used key is laid again under a
		// warrior until one gives the slow
		GameObject icon = gm.gameUI.ItemObj.transform.GetChild(0).gameObject;
		float speed = 0f;
		// speed is saved on each frame before the key sound, so it holds the speed from just
		// before the pickup.
		Assert.True(BattleScene.StepUntil(() =>
		{
			if (Host.PlayedSounds.Contains("Gain_Key")) return true;
			speed = gm.QuestItem.fSpeed_Warrior;
			return false;
		}, 30f));
		// GameExitButton pauses the squad here; the loop then re-lays the key until Item_0, the
		// slow icon, shows.
		gm.gameUI.GameExitButton();
		Assert.True(Host.StepUntil(() =>
		{
			if (icon.activeSelf) return true;
			speed = gm.QuestItem.fSpeed_Warrior;
			return Relay(gm);
		}, 60f));
		// The icon label reads like "-20%"; a 20 percent slow on speed 5 gives 5 - 5 x 0.01 x 20 =
		// 4, compared to four places.
		int slow = int.Parse(icon.transform.FindChild("Label").GetComponent<UILabel>().text.Trim('-', '%'));
		Assert.InRange(slow, 10, 30);
		Assert.Equal(speed - speed * 0.01f * slow, gm.QuestItem.fSpeed_Warrior, 4);
		Assert.Equal(Localization.Get("31402"), gm.gameUI.keyObj.GetComponentsInChildren<UILabel>(true)[0].text);
		// Once the icon clears, within 6 s, the speed must equal the saved value exactly.
		Assert.True(Host.StepUntil(() => !icon.activeSelf, 6f));
		Assert.Equal(speed, gm.QuestItem.fSpeed_Warrior);
		// a slow started during another, ending first or last, leaves the speed from before both
		gm.gameUI.startSpeedItem1(20, 500);
		gm.gameUI.startSpeedItem(20, 100);
		Host.StepSeconds(2f);
		gm.gameUI.startSpeedItem1(20, 500);
		gm.gameUI.startSpeedItem(20, 1000);
		// After 11 s the speed is checked against the value saved before the first key.
		Host.StepSeconds(11f);
		Assert.Equal(speed, gm.QuestItem.fSpeed_Warrior, 4);

		// keys again until one gives the balloons; resumed, the squad walks off the path on them and
		// falls when they go
		GameObject ballons = gm.gameUI.ItemObj.transform.GetChild(1).gameObject;
		// Item_1 is the balloons icon; it must first be off, then keys are re-laid until it shows.
		Assert.True(Host.StepUntil(() => !ballons.activeSelf, 7f));
		Assert.True(Host.StepUntil(() => ballons.activeSelf || Relay(gm), 60f));
		// A second GameExitButton resumes the squad, which must then stand over no tile or base
		// within 6 s.
		gm.gameUI.GameExitButton();
		Assert.True(Host.StepUntil(() => BattleScene.CellAt(gm.warriors.transform.position) == null, 6f));
		Assert.True(Host.StepUntil(() => !ballons.activeSelf, 7f));
		// While the balloons last the squad keeps every warrior; within a second of them going,
		// warriors are lost.
		Assert.Equal(GV.gMyWarriorCount, gm.remainW_Count);
		Assert.True(Host.StepUntil(() => gm.remainW_Count < GV.gMyWarriorCount, 1f));
	}

	[Fact]
	public void Levels_MiddleBaseLaysNextBridgeFromItsSpawnAndSpeedsUp_DragonBaseAfterM1Bases()
	{
		GameManager gm = BattleScene.Walk();
		BasePosition bp = BattleScene.Ground;
		// Baselines: the speed, the base counter GV.gDragonInit, the spawn point on the first base
		// (P_2, its +z edge, when the walk began on the horizontal bridge, else P_1, its +x edge)
		// and the bridge of the other direction.
		float speed = gm.QuestItem.fSpeed_Warrior;
		int init = GV.gDragonInit;
		Transform spawn = FirstBase(bp).FindChild(GV.startDir ? "P_2" : "P_1");
		Transform next = GV.startDir ? bp.vBridge.transform : bp.hBridge.transform;

		// When the counter rises the next bridge must start at that spawn point with its
		// GV.gCubeSize group on, and the speed must grow by Speed_Warrior_Add thousandths: 50 adds
		// 0.05.
		Assert.True(BattleScene.StepUntil(() => GV.gDragonInit > init, 30f));
		Assert.Equal(spawn.position, next.position);
		Assert.True(next.FindChild(GV.gCubeSize.ToString("D2")).gameObject.activeSelf);
		Assert.Equal(speed + gm.QuestItem.Speed_Warrior_Add * 0.001f, gm.QuestItem.fSpeed_Warrior, 4);
		// at the new bridge's "Next" tile the old platform sinks and the base moves to the bridge's end
		Assert.True(BattleScene.StepUntil(() => bp.middleBase.transform.position == next.position, 20f));

		// By the fight MidPan_M1_Num bases have been passed, the counter equals GV.gBaseCount, and
		// the dragon sits three levels below the base that holds the appear effect, with every
		// warrior left.
		Assert.True(BattleScene.StepUntil(() => GV.bAni, 90f));
		Assert.Equal(gm.QuestItem.MidPan_M1_Num, GV.gDragonInit - init);
		Assert.Equal(GV.gBaseCount, GV.gDragonInit);
		Transform dragonBase = gm.dragonEffect.transform.parent;
		Assert.Equal(dragonBase, Object.FindObjectOfType<DragonAnim>().transform.parent.parent.parent);
		Assert.Equal(GV.gMyWarriorCount, gm.remainW_Count);
	}
}
