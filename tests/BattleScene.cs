/*
 * Builds the battle scene and the prefabs the battle scripts load by path, and gives the tests
 * helpers that load the scene, play the player and find ground under a point. Load registers Build
 * for the "battle" scene and sets the GV flags, the warrior count and the account before loading,
 * because Build reads GV.gMyWarriorCount and the account's quest while it runs. N and C create or
 * reuse objects along slash paths, which is how Build lays out every named child the game and the
 * tests look up. Steer works on the squad's movement since its previous call, kept in a static
 * field, and StepUntil calls it once per stepped frame.
 */
using System;
using UnityEngine;

// The battle scene and its prefabs as the scene file and the prefabs would hold them: the objects
// the battle's scripts look up, by name. Load() registers and loads it as the lobby would.
public static class BattleScene
{
	/// <summary>
	/// Resource paths under which Build registers the ruby and key pickups.
	/// </summary>
	public const string Ruby = "prefab/Item/Ruby", Key = "prefab/Item/Key";

	/// <summary>
	/// warriors defaults to 4; GV.bTest and GV.bFirstBattle are set on every load, and the
	/// GameManager instance is returned after it.
	/// </summary>
	public static GameManager Load(int warriors = 4)
	{
		Host.RegisterScene("battle", Build);
		GV.bTest = true;
		GV.bFirstBattle = true;
		GV.gMyWarriorCount = warriors;
		AccountManager.instance.setInit();
		Application.LoadLevel("battle");
		return GameManager.instance;
	}

	// Loads, waits for the camera's START and taps: the squad walks.
	public static GameManager Walk(int warriors = 4)
	{
		GameManager gm = Load(warriors);
		// A missing START throws instead of returning a scene that never walks.
		if (!Host.StepUntil(() => gm.mGameState == GameManager.GAMESTATE.START, 10f)) throw new Exception("no START");
		gm.OnLeftClick();
		return gm;
	}

	/// <summary>
	/// The BasePosition on GameManager's setMiddleBaseTr, looked up again on each use.
	/// </summary>
	public static BasePosition Ground { get { return GameManager.instance.setMiddleBaseTr.GetComponent<BasePosition>(); } }

	// The warrior model in slot i (the slot's first child).
	public static Transform Warrior(int i) { return GameManager.instance.warriors.transform.GetChild(i).GetChild(0); }

	/// <summary>
	/// Squad position at the previous Steer call, kept across calls and across tests.
	/// </summary>
	static Vector3 last;

	// Plays the player: at the middle of a tile where the path turns (to the bridge's next tile, or
	// after its last to the middle base), taps toward it (or, wrong, the other way). True when it tapped.
	public static bool Steer(bool wrong = false)
	{
		GameManager gm = GameManager.instance;
		// d is the movement since the previous call; last is updated before any early return, so
		// the next call always measures a single step.
		Vector3 c = gm.warriors.transform.position, d = c - last;
		last = c;
		// No tap outside MOVE, while standing (under 1e-4), or after a jump of more than one unit,
		// such as the first call after a load.
		if (gm.mGameState != GameManager.GAMESTATE.MOVE || d.magnitude < 1e-4f || d.magnitude > 1f) return false;
		// The larger of the x and z moves names the axis; dir points positive along it and side is
		// the other axis.
		bool alongX = Math.Abs(d.x) > Math.Abs(d.z);
		Vector3 dir = alongX ? Vector3.right : Vector3.forward, side = alongX ? Vector3.forward : Vector3.right;
		BoxCollider cell = CellAt(c);
		if (cell == null) return false;
		Transform t = cell.transform;
		// h is half the tile's width and along how far the squad centre is past the tile centre
		// along dir: a 4-wide tile with the centre 0.5 ahead gives h 2 and along 0.5.
		float h = cell.size.x * 0.5f, along = Vector3.Dot(c - t.position, dir);
		int next = t.GetSiblingIndex() + 1;
		// On a bridge tile other than the last, the path turns only if the next tile does not lie
		// ahead along dir; anywhere else it turns only if nothing lies just past the far edge
		// ahead and something lies just past the edge to the side.
		if (t.GetComponent<cubeCollider>() != null && next < Ground.bridgeCount)
		{
			if (Vector3.Dot(t.parent.GetChild(next).position - t.position, dir) > 0.1f) return false;
		}
		else if (CellAt(c + dir * (h - along + 0.1f)) != null || CellAt(t.position + side * (h + 0.1f)) == null) return false;
		// Waits until the centre reaches the tile middle, within half a step: with a 0.05 step,
		// along must be at least -0.025.
		if (along < -d.magnitude * 0.5f) return false;
		// Moving along x the correct tap is OnLeftClick, along z OnRightClick; wrong swaps them.
		if (alongX != wrong) gm.OnLeftClick(); else gm.OnRightClick();
		return true;
	}

	// Steps, steering, until done.
	public static bool StepUntil(Func<bool> done, float maxSeconds)
	{
		// Steer runs before done on every step, and its result is dropped.
		return Host.StepUntil(() => { Steer(); return done(); }, maxSeconds);
	}

	// The tile or middle base under a point, by x and z (tiles still rising count).
	public static BoxCollider CellAt(Vector3 p)
	{
		// Only tile and middle-base colliders count; y is ignored so tiles still down at -20
		// match, and the first hit in hierarchy order is returned.
		foreach (BoxCollider b in Ground.gameObject.GetComponentsInChildren<BoxCollider>())
		{
			if (b.GetComponent<cubeCollider>() == null && b.GetComponent<MiddleCollider>() == null) continue;
			Vector3 q = b.transform.position;
			if (Math.Abs(p.x - q.x) < b.size.x * 0.5f && Math.Abs(p.z - q.z) < b.size.z * 0.5f) return b;
		}
		return null;
	}

	/// <summary>
	/// Walks a slash path from parent, reusing children found by name and creating missing ones at
	/// local zero, so N(m, "Mission_Fail/AD_Timeout/Info") makes whichever of the three are absent.
	/// With a null parent the first part is always created new at the root. active false
	/// deactivates only the last object, and true never reactivates one.
	/// </summary>
	public static GameObject N(Transform parent, string path, bool active = true)
	{
		Transform cur = parent;
		foreach (string part in path.Split('/'))
		{
			Transform t = cur == null ? null : cur.FindChild(part);
			if (t == null)
			{
				t = new GameObject(part).transform;
				t.parent = cur;
				t.localPosition = Vector3.zero;
			}
			cur = t;
		}
		if (!active) cur.gameObject.SetActive(false);
		return cur.gameObject;
	}

	/// <summary>
	/// The object at path, through N, with its T component, added only if none is there, so
	/// repeated calls share one component.
	/// </summary>
	public static T C<T>(Transform parent, string path, bool active = true) where T : Component
	{
		GameObject go = N(parent, path, active);
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	/// <summary>
	/// Trigger box one unit high and x by z wide.
	/// </summary>
	static BoxCollider Box(GameObject go, float x, float z)
	{
		BoxCollider b = go.AddComponent<BoxCollider>();
		b.isTrigger = true;
		b.size = new Vector3(x, 1f, z);
		return b;
	}

	/// <summary>
	/// A 1 by 1 trigger with SilverCollider, a visible Body and the gain effect child hidden, the
	/// state Relay in the ground tests restores.
	/// </summary>
	static GameObject Pickup(string name, string gain)
	{
		GameObject go = new GameObject(name);
		Box(go, 1f, 1f);
		go.AddComponent<SilverCollider>();
		N(go.transform, "Body");
		N(go.transform, gain, false);
		return go;
	}

	// tile groups "02".."11", each with 11 tiles (a mesh child and the pickup's Pos_1)
	static T Bridge<T>(Transform env, string name) where T : Component
	{
		GameObject b = N(env, name);
		for (int size = 2; size <= 11; size++)
		{
			Transform g = N(b.transform, size.ToString("D2"), false).transform;
			for (int i = 0; i <= 10; i++)
			{
				GameObject tile = N(g, i.ToString("D2"));
				// Tiles start 20 below their group; the start test waits for each to reach y 0.
				tile.transform.localPosition = new Vector3(0f, -20f, 0f);
				Box(tile, size, size);
				N(tile.transform, "Cube").transform.localScale = new Vector3(size, 1f, size);
				N(tile.transform, "Pos_1");
			}
		}
		return b.AddComponent<T>();
	}

	/// <summary>
	/// Registered by Load as the builder of the "battle" scene.
	/// </summary>
	public static void Build()
	{
		GameObject ruby = Pickup("Ruby", "Gain_Ruby"), key = Pickup("Key", "Gain_Key");
		Host.RegisterPrefab(Ruby, ruby);
		Host.RegisterPrefab(Key, key);

		// the environment: bridges, and the middle bases "MiddleBase_5".."MiddleBase_15"
		GameObject env = new GameObject("Env_01_NBP");
		BasePosition bp = env.AddComponent<BasePosition>();
		bp.hBridge = Bridge<HorizontalBridge>(env.transform, "HorizontalBridge");
		bp.vBridge = Bridge<VerticalBridge>(env.transform, "VerticalBridge");
		// Both bridges drop the ruby pickup, and the middle base below drops the key.
		bp.hBridge.goldPrefab = bp.vBridge.goldPrefab = ruby;
		GameObject mb = N(env.transform, "MiddleBase");
		for (int size = 5; size <= 15; size++)
		{
			GameObject g = N(mb.transform, "MiddleBase_" + size, false);
			g.transform.localPosition = new Vector3(0f, -20f, 0f);
			Box(g, size, size);
			g.AddComponent<MiddleCollider>();
			// P_1 to P_4 sit on the base's edges at half its size, so a 6-wide base has P_1 at (3,
			// 0, 0); the GoldPos points are the corners of a unit square round the centre, G_01 at
			// (-0.5, 0, -0.5) through G_04 at (0.5, 0, 0.5).
			float h = size * 0.5f;
			// P_1 ahead on x, P_2 ahead on z, P_3 and P_4 behind
			Vector3[] p = { new Vector3(h, 0f, 0f), new Vector3(0f, 0f, h), new Vector3(-h, 0f, 0f), new Vector3(0f, 0f, -h) };
			for (int i = 0; i < 4; i++)
			{
				N(g.transform, "P_" + (i + 1)).transform.localPosition = p[i];
				N(g.transform, "GoldPos/G_0" + (i + 1)).transform.localPosition = new Vector3(i % 2 == 0 ? -0.5f : 0.5f, 0f, i < 2 ? -0.5f : 0.5f);
			}
		}
		bp.middleBase = mb.AddComponent<MiddleBase>();
		bp.middleBase.GOLD_PREFAB = key;
		// The environment and the start platform are registered under a path built from the
		// current quest's R_Late, so the account must be set up before Build runs.
		Host.RegisterPrefab("prefab/ENV/" + QuestStorage.Get(myAccount.instance.account.questId).R_Late + "/Env_01_NBP", env);

		// the start platform under the squad's start, reaching the first tile either way
		GameObject start = new GameObject("BaseStart");
		Box(start, 20f, 20f);
		start.AddComponent<cubeCollider>();
		Host.RegisterPrefab("prefab/ENV/" + QuestStorage.Get(myAccount.instance.account.questId).R_Late + "/BaseStart", start);

		GameObject boss = new GameObject("B_1000");
		Box(boss, 0.5f, 0.5f);
		// The boss's animation and bossAniControl sit on its Model child, so the ground test
		// reaches the boss root through transform.parent.
		C<Animation>(boss.transform, "Model").gameObject.AddComponent<bossAniControl>();
		Host.RegisterPrefab("prefab/Warrior/B_1000", boss);

		GameObject dragon = new GameObject("D_3000");
		// The dragon's Animator starts in the "appear" state.
		C<Animator>(dragon.transform, "Model").defaultState = "appear";
		Host.RegisterPrefab("prefab/Dragon/D_3000", dragon);

		// the scene
		GameObject uiRoot = new GameObject("UI Root");
		Camera uiCam = C<Camera>(uiRoot.transform, "Camera");
		uiCam.gameObject.layer = 5;
		uiCam.orthographic = true;

		GameObject gmGo = new GameObject("GameManager");
		GameManager gm = gmGo.AddComponent<GameManager>();
		gm.StartPos = N(null, "StartPos").transform;
		// The squad is later moved to StartPos at (-10, 0, -10).
		gm.StartPos.position = new Vector3(-10f, 0f, -10f);

		// the squad: a square of slots round its centre, each holding a warrior model; "Weapons" with 121 slots;
		// the balloons with a box round the squad
		GameObject w = gm.warriors = N(null, "Warriors");
		// side is the square's width, at least 2: 4 warriors give side 2 and slots at plus or
		// minus 0.5, 9 give side 3 and offsets -1, 0 and 1 on each axis.
		int n = GV.gMyWarriorCount, side = Math.Max(2, (int)Math.Ceiling(Math.Sqrt(n)));
		for (int i = 0; i < n; i++)
		{
			GameObject slot = N(w.transform, "W_" + i);
			slot.transform.localPosition = new Vector3(i % side - (side - 1) * 0.5f, 0f, i / side - (side - 1) * 0.5f);
			WarriorPos wp = slot.AddComponent<WarriorPos>();
			GameObject model = wp.mObj = N(slot.transform, "Warrior");
			Box(model, 0.5f, 0.5f);
			C<Animation>(model.transform, "Model").gameObject.AddComponent<warriorAniControl>();
			N(model.transform, "Revive", false);
			N(model.transform, "Shadow");
		}
		for (int i = 0; i < 121; i++)
			N(w.transform, "Weapons/" + i + "/Weapon_Pos");
		gm.ballonObj = N(w.transform, "Ballon", false);
		// The balloon box is side by side, covering the square of slots.
		Box(gm.ballonObj, side, side);
		// The slots are laid out relative to the squad, so moving the squad here carries them to
		// StartPos.
		w.transform.position = gm.StartPos.position;

		// the camera follows the squad, looking down
		GameObject rig = N(w.transform, "CamTarget");
		gm.cam = rig.AddComponent<camTargetMove>();
		Camera cam = C<Camera>(rig.transform, "Main Camera");
		// 30 units above the squad, turned 90 degrees about x to look straight down.
		cam.transform.localPosition = new Vector3(0f, 30f, 0f);
		cam.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
		cam.gameObject.AddComponent<TweenFOV>();
		N(null, "CameraManager").AddComponent<CameraManager>().arrayCamera = new Camera[] { cam };

		gm.tapLable = C<UILabel>(uiRoot.transform, "Label_Tap");
		gm.dragonEffect = C<Animation>(null, "Dragon_Appear_Effect", false).gameObject;

		// the HUD
		GameUIManager ui = gm.gameUI = C<GameUIManager>(uiRoot.transform, "GameUI");
		Transform u = ui.transform;
		GameObject ft = N(u, "FloatingText", false);
		C<FloatingText>(ft.transform, "Text").guiCamera = uiCam;
		ft.transform.GetChild(0).gameObject.AddComponent<HudTextFloating>();
		C<UILabel>(ft.transform, "Text/Label");
		ui.floatingTextPrefab = ft;
		ui.myInfo = C<myInfoControl>(u, "Info");
		// lbLabes index 1 is the Ruby label, which the ground test compares with the run's gold.
		ui.myInfo.lbLabes = new UILabel[] { C<UILabel>(u, "Info/Exp"), C<UILabel>(u, "Info/Ruby"), C<UILabel>(u, "Info/Lv") };
		ui.lbTime = C<UILabel>(u, "Label_Time");
		ui.lbHp = C<UILabel>(u, "Label_HP");
		ui.lbSlider = C<UISlider>(u, "Slider_HP");
		C<TweenColor>(ui.lbSlider.transform, "Foreground").enabled = false;
		ui.lbTimeCount = C<UILabel>(u, "Label_TimeCount", false);
		ui._timeSprite = N(u, "Time");
		ui._limitSprite = N(u, "Limit", false);
		ui.lbSkill = N(u, "Label_Skill");
		ui.bgMat = new Material();
		ui.headItem = N(u, "HeadItem");
		for (int i = 1; i <= 4; i++) C<UISprite>(ui.headItem.transform, "Stat_0" + i).alpha = 0.5f;
		ui.ItemObj = N(u, "Items");
		// Item_0 to Item_3 start hidden; the tests read Item_0 as the slow, Item_1 as the balloons
		// and Item_2 as the damage bonus.
		for (int i = 0; i < 4; i++)
		{
			N(ui.ItemObj.transform, "Item_" + i, false);
			C<UILabel>(ui.ItemObj.transform, "Item_" + i + "/Label");
			C<UISprite>(ui.ItemObj.transform, "Item_" + i + "/icon");
		}
		ui.bollonEffect = N(u, "BallonEffect", false);
		C<Animation>(u, "Ballon");
		ui.ballonAni = N(u, "Ballon/Moon", false);
		ui.addWarrior = C<Animation>(u, "ChargeWarrior", false).gameObject;
		C<UILabel>(ui.addWarrior.transform, "BTN_ChargeWarrior/Label_Warrior");
		C<UILabel>(ui.addWarrior.transform, "BTN_ChargeWarrior/Label_Ruby");
		ui.addTime = C<Animation>(u, "ChargeTime", false).gameObject;
		C<UILabel>(ui.addTime.transform, "BTN_Time_1/Label_Ruby");
		C<UILabel>(ui.addTime.transform, "BTN_Time_2/Label_Ruby");

		// the result and pause windows
		battleMenu menu = C<battleMenu>(u, "BattleMenu", false);
		ui.menuObj = menu.gameObject;
		Transform m = menu.transform;
		menu.gameObject.AddComponent<Animation>();
		menu.successEffec = C<Animation>(m, "SuccessEffect", false).gameObject;
		N(m, "Back", false);
		N(m, "AD_Popup", false);
		// Each failure panel gets its gold label and OK button and is then hidden, with
		// Mission_Fail hidden after both.
		foreach (string s in new[] { "AD_Timeout", "AD_BossDrop" })
		{
			C<UILabel>(m, "Mission_Fail/" + s + "/Info/Label_Num");
			N(m, "Mission_Fail/" + s + "/BTN_OK");
			N(m, "Mission_Fail/" + s).SetActive(false);
		}
		N(m, "Mission_Fail").SetActive(false);
		// Mission_Success is hidden straight after RewardInfo is made; the children added below
		// sit under the hidden window.
		Transform r = N(m, "Mission_Success/RewardInfo").transform;
		N(m, "Mission_Success").SetActive(false);
		C<UILabel>(r, "Gold/Label_Num");
		N(r, "Dragon");
		for (int i = 1; i <= 4; i++)
		{
			C<UILabel>(r, "Headpiece/Label_Stat_" + i);
			C<UISprite>(r, "Headpiece/icon_" + i);
		}
		N(r, "Headpiece/Mesh/Pos");
		C<UILabel>(r, "Headpiece/Label_Name");
		// Five stars, each with an On child hidden and an Off child shown.
		for (int i = 0; i < 5; i++)
		{
			N(r, "Headpiece/Star/" + i + "/On", false);
			N(r, "Headpiece/Star/" + i + "/Off");
		}
	}
}
