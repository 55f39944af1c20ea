/*
 * Builds the lobby's object tree in code and registers the loading bar, headpiece slot and
 * headpiece scroll as prefabs under fixed paths. N walks a slash-separated path under a parent and
 * creates any missing objects, and C then finds or adds one component on the last object; Stats
 * and Stars fill the repeated label, icon and star subtrees. Build registers the prefabs first,
 * then passes Host.Build a lambda that adds each panel's controller, wires its fields, hides every
 * panel of the two menus except their BG, and hands MainManager all controllers. Afterwards it
 * copies the menus' button arrays and steps twice.
 */
using UnityEngine;

// The lobby ("main") as the scene holds it: the objects the lobby's scripts look up, by name.
public class LobbyScene
{
	/// <summary>
	/// Every field is assigned inside the Host.Build lambda, so all stay null until that lambda has
	/// run.
	/// </summary>
	public MainManager mm;
	public mainWinMenu win;
	public mainPopMenu pop;
	public myInfoControl info;
	public SubWarriorControl warrior;
	public SubWeaponControl weapon;
	public SubHeadControl head;
	public SubAdControl ad;
	public SubSettingControl setting;
	public SubMainControl main;
	public SubNextControl next;
	public DebugPop debug;
	public waitLoading wait;
	/// <summary>
	/// Sized 17 for indices 0 to 16. Build fills the slots by fixed index, and this same array
	/// object becomes subWinMenu.buttons, so tests and that component reach each button at the same
	/// index.
	/// </summary>
	public UIButton[] btn = new UIButton[17];
	/// <summary>
	/// Copied from the menus after building, in the order of the path arrays in Build; for example,
	/// entry 5 is AD_Reward/BTN_Claim.
	/// </summary>
	public UIButton[] winBtn;
	public UIButton[] popBtn;

	// find or make each object on the path under parent
	public static GameObject N(GameObject parent, string path, bool active = true)
	{
		// cur starts at parent. A null parent makes the first segment a new root object, and later
		// segments are created under it.
		GameObject cur = parent;
		foreach (string part in path.Split('/'))
		{
			// Each segment is searched only among cur's direct children.
			Transform t = cur == null ? null : cur.transform.FindChild(part);
			if (t != null) { cur = t.gameObject; continue; }
			// Once a segment is missing, every later segment is also created, because the new
			// object has no children yet.
			GameObject g = new GameObject(part);
			if (cur != null) g.transform.parent = cur.transform;
			cur = g;
		}
		// Only the last object on the path is deactivated. An existing hidden object is not
		// activated again when active is true.
		if (!active) cur.SetActive(false);
		return cur;
	}

	public static T C<T>(GameObject parent, string path, bool active = true) where T : Component
	{
		GameObject g = N(parent, path, active);
		T c = g.GetComponent<T>();
		// Reusing the component means a second call with the same path and type returns the same
		// instance. For example, BTN_Gold/BTN_Add is first created as the parent of a Label, and a
		// later call adds the UIButton to that same object.
		return c != null ? c : g.AddComponent<T>();
	}

	static void Stats(GameObject g, string label)
	{
		// With label "UILabel_stat", this makes UILabel_stat1 to UILabel_stat4 and icon_1 to
		// icon_4, all directly under g.
		for (int i = 1; i <= 4; i++)
		{
			C<UILabel>(g, label + i);
			C<UISprite>(g, "icon_" + i);
		}
	}

	static void Stars(GameObject g)
	{
		// Makes stars 0 to 3, each with an On child created hidden and an Off child left visible.
		for (int i = 0; i < 4; i++)
		{
			N(g, "Star/" + i + "/On", false);
			N(g, "Star/" + i + "/Off");
		}
	}

	static GameObject Prefab(string path, GameObject go)
	{
		Host.RegisterPrefab(path, go);
		return go;
	}

	public static LobbyScene Build()
	{
		// These three templates are made before Host.Build, outside the scene lambda.
		GameObject bar = new GameObject("LoadingBar");
		C<UISprite>(bar, "icon");
		Prefab("prefab/etc/LoadingBar", bar);

		// The slot template is handed to SubHeadControl as slotPrefabs, and the tests then find
		// one copy of it per headpiece in the head grid.
		GameObject slot = new GameObject("HeadSlot");
		Stats(N(slot, "Default_info"), "UILabel_stat");
		N(slot, "Default_info/New_icon");
		C<UILabel>(slot, "Default_info/UILabel_name");
		N(slot, "Default_info/Mesh/M");
		C<UIButton>(slot, "BTN_Sell");
		C<UIButton>(slot, "BTN_Mount");
		N(slot, "BTN_Mount_Complete");
		Stars(slot);
		// a tap on the slot shows its mount and sell buttons
		EventDelegate show = new EventDelegate(slot.AddComponent<headItem>(), "setBTN");
		// The slot's tap calls setBTN with its single parameter set to true.
		show.parameters[0] = new EventDelegate.Parameter(true);
		// The UIButton sits on the slot root, separate from BTN_Sell and BTN_Mount. The tests tap
		// the root before clicking either of those.
		slot.AddComponent<UIButton>().onClick.Add(show);
		Prefab("test/HeadSlot", slot);

		// Grid is the scroll's only child, which is why the tests reach the head grid as
		// scrollView.transform.GetChild(0).
		GameObject scroll = new GameObject("HeadScroll");
		scroll.AddComponent<UIScrollView>();
		scroll.AddComponent<SpringPanel>();
		C<UIGrid>(scroll, "Grid");
		Prefab("test/HeadScroll", scroll);

		// The lambda captures L and fills its fields. The lines after Host.Build read L.win and
		// L.pop, so they depend on the lambda having run by then.
		LobbyScene L = new LobbyScene();
		Host.Build(() => {
			GameObject root = new GameObject("UI Root");
			N(root, "Center").tag = "centerTag";
			GameObject mmGo = new GameObject("MainManager");
			L.mm = mmGo.AddComponent<MainManager>();
			L.mm.localLanguage = mmGo.AddComponent<LocalLanguage>();

			L.info = C<myInfoControl>(root, "Info");
			// The order is Exp, Coin, Lv, so the tests read index 1 for rubies and index 2 for the
			// level.
			L.info.lbLabes = new UILabel[] { C<UILabel>(root, "Info/Exp"), C<UILabel>(root, "Info/Coin"), C<UILabel>(root, "Info/Lv") };
			L.info.lbSlider = C<UISlider>(root, "Info/Bar");

			GameObject w = N(root, "Warrior");
			L.warrior = w.AddComponent<SubWarriorControl>();
			C<UILabel>(w, "Info/CH_2/Label");
			C<UILabel>(w, "Info/CH_3/Label");
			C<UIButton>(w, "BTN_Gold/icon_Shop");
			N(w, "BTN_Gold/Off", false);
			C<UILabel>(w, "BTN_Gold/BTN_Add/Label");
			L.btn[6] = C<UIButton>(w, "BTN_Gold/BTN_Add");
			N(w, "BTN_Cash");
			C<UILabel>(w, "Warrior_Full/Info/Label");
			L.btn[4] = C<UIButton>(w, "BTN_AD/BTN_On");
			// The time label is created first, and then its parent BTN_Off is hidden, which leaves
			// BTN_On showing.
			C<UILabel>(w, "BTN_AD/BTN_Off/Label_Time").transform.parent.gameObject.SetActive(false);

			GameObject wp = N(root, "Weapon");
			L.weapon = wp.AddComponent<SubWeaponControl>();
			L.weapon.scrollView = N(wp, "Scroll");
			L.weapon.scrollView.AddComponent<SpringPanel>();
			L.weapon.scrollView.AddComponent<UIScrollBar>();
			// Weapon slots are named "1", "2" and "3" under Scroll/Grid. Status_Locked exists only
			// because a label path runs through it.
			for (int i = 1; i <= 3; i++)
			{
				GameObject s = N(wp, "Scroll/Grid/" + i);
				foreach (string p in new[] { "Info_Weapon/Label_DM", "Info_Weapon/Label_LV", "Info_Weapon/Label_Name", "Status_Locked/Label", "BTN_Upgrade/Info/UILabel_LV", "BTN_Upgrade/Info/Upgrade_Price" })
					C<UILabel>(s, p);
				N(s, "Info_Weapon/Mesh/Pos");
				N(s, "Status_Current_Slot");
				N(s, "Status_UpgradeComplete");
				C<UIButton>(s, "BTN_Upgrade");
			}
			// Created hidden. The upgrade test expects it to become active after a purchase.
			L.weapon.upgradeAni = N(wp, "UpgradeAni", false);
			L.weapon.upgradeAni.AddComponent<Animation>();

			GameObject h = N(root, "Head");
			L.head = h.AddComponent<SubHeadControl>();
			// ScrollTran is the parent for the HeadScroll copies. The box test expects exactly one
			// child under it even after two claims.
			L.head.scrollTran = N(h, "ScrollTran");
			L.head.scrollprefabs = scroll;
			L.head.slotPrefabs = slot;
			L.head.col = C<UIDragScrollView>(h, "Col").gameObject;
			L.head.dragBack = C<UIDragScrollView>(h, "DragBack").gameObject;
			L.head.labelCnt = C<UILabel>(h, "Count");
			L.head.labelCnt.gameObject.AddComponent<TweenColor>();
			L.btn[7] = C<UIButton>(h, "BTN_Free/BTN_AD");
			L.btn[8] = C<UIButton>(h, "BTN_Free/BTN_Launch");
			C<UILabel>(h, "BTN_Free/BTN_Wait/Label_Time");

			GameObject a = N(root, "AD");
			L.ad = a.AddComponent<SubAdControl>();
			L.btn[0] = C<UIButton>(a, "Info_Like/BTN_Ok");
			N(a, "Info_Like/BTN_Complete");
			L.btn[1] = C<UIButton>(a, "Info_AD/BTN_Ok");
			C<UILabel>(a, "Info_AD/BTN_Time/Label_Time");
			C<UILabel>(a, "Info_AD/Label_Price");

			GameObject st = N(root, "Setting");
			L.setting = st.AddComponent<SubSettingControl>();
			C<UILabel>(st, "BTN_Save/Label_Time");
			L.btn[11] = C<UIButton>(st, "BTN_Save");
			// the shown button switches to the other state
			L.btn[16] = C<UIButton>(st, "BTN_Sound/Sound_On");
			L.btn[15] = C<UIButton>(st, "BTN_Sound/Sound_Off");
			L.btn[12] = C<UIButton>(st, "BTN_Language");
			C<UISprite>(st, "BTN_Language/icon_nation");
			C<UILabel>(st, "Label_ID");
			L.btn[14] = C<UIButton>(st, "BTN_Graphic/Low");
			// High starts hidden and Low starts shown. Pressing Low is what switches to high
			// quality.
			L.btn[13] = C<UIButton>(st, "BTN_Graphic/High", false);
			L.btn[9] = C<UIButton>(st, "BTN_Mail");
			L.btn[10] = C<UIButton>(st, "BTN_Home");
			L.btn[2] = C<UIButton>(root, "BTN_Shop");

			L.main = C<SubMainControl>(root, "MainInfo");
			L.main.tempNum = N(root, "MainInfo/Temp");
			C<UILabel>(L.main.tempNum, "UILabel_Num");

			GameObject map = N(root, "QuestMap");
			map.AddComponent<Animation>();
			L.next = C<SubNextControl>(map, "Next");
			GameObject nx = L.next.gameObject;
			C<UIButton>(nx, "NextButton");
			C<UILabel>(nx, "NextButton/Label");
			// The unlimited-game button calls MainManager.OnUnLimitGame directly.
			C<UIButton>(nx, "UnLimitButton").onClick.Add(new EventDelegate(L.mm, "OnUnLimitGame"));
			Stats(N(nx, "BG_Group/Unlock_info/Info_Headpiece"), "UILabel_stat");
			C<UILabel>(nx, "BG_Group/Unlock_info/Info_Warrior/UILabel_W");
			L.next.scrollview = N(nx, "Scroll");
			L.next.scrollview.AddComponent<SpringPanel>();
			C<UIGrid>(nx, "Scroll/Grid");
			// Four camps, Camp0 to Camp3, each with Slot_1 to Slot_3. In each slot only Info is
			// created active, because the active flag is p == "Info".
			for (int i = 0; i < 4; i++)
				for (int k = 1; k <= 3; k++)
				{
					GameObject s = N(nx, "Scroll/Grid/Camp" + i + "/Slot_" + k);
					foreach (string p in new[] { "Info", "Select", "Clear", "Notice_Normal", "Notice_Warrior", "Label_Wait" })
						N(s, p, p == "Info");
					C<UILabel>(s, "UILabel_Num");
					C<UILabel>(s, "UILabel_Day");
				}

			GameObject wn = N(root, "WinMenu", false);
			wn.AddComponent<Animation>();
			L.win = wn.AddComponent<mainWinMenu>();
			N(wn, "BG");
			// The index of each path here becomes its index in win.buttons and in L.winBtn; the
			// tests click 5, 6 and 7 as the two claims and the like reward's OK.
			string[] wb = { "Like_Reward/Back", "AD_Reward/Back", "AD_Reward_Warrior/Back", "ShopWindow/Back", "X", "AD_Reward/BTN_Claim", "AD_Reward_Warrior/BTN_Claim", "Like_Reward/BTN_Ok", "AD_Reword_Headpiece/Back" };
			L.win.buttons = new UIButton[wb.Length];
			for (int i = 0; i < wb.Length; i++)
				L.win.buttons[i] = C<UIButton>(wn, wb[i]);
			C<UILabel>(wn, "AD_Reward/Reward_info/Label_text");
			GameObject box = N(wn, "AD_Reword_Headpiece");
			Stats(N(box, "Box_Ani/Info_Headpiece"), "UILabel_stat");
			GameObject op = N(box, "Box_Opened");
			Stats(op, "Stat_");
			C<UILabel>(op, "Label_Name");
			N(op, "Mesh/M");
			Stars(op);
			C<UIButton>(box, "BTN_OK").onClick.Add(new EventDelegate(L.win, "OnHeadOk"));
			C<UIButton>(box, "BTN_Claim");
			C<UIButton>(box, "BTN_Launch");
			C<UILabel>(box, "BTN_Launch/Label_Price");
			C<UILabel>(box, "Label_Time");
			GameObject shop = N(wn, "ShopWindow");
			shop.AddComponent<shopControl>().scrollView = N(shop, "Scroll");
			for (int i = 1; i <= 5; i++)
			{
				C<UIButton>(shop, "Scroll/" + i + "/BTN");
				C<UILabel>(shop, "Scroll/" + i + "/BTN/lbQuantity");
			}
			// The loop starts at 1 because BG was the first child created under WinMenu. BG stays
			// active while every later panel, including ones created after the button list, is
			// hidden.
			for (int i = 1; i < wn.transform.childCount; i++)
				wn.transform.GetChild(i).gameObject.SetActive(false);
			L.win.openAni = N(root, "BoxOpen", false);
			L.win.openAni.AddComponent<Animation>();
			// The box-open animation object is hidden at first and is given a link back to the win
			// menu.
			L.win.openAni.AddComponent<headresultAni>()._menu = L.win;

			GameObject pp = N(root, "PopMenu", false);
			pp.AddComponent<Animation>();
			L.pop = pp.AddComponent<mainPopMenu>();
			N(pp, "BG");
			// "BG/Back" lands under the BG created just before, so BG is still child 0 when the
			// hiding loop below runs.
			string[] pb = { "Exit_Game/BTN_Yes", "Exit_Game/BTN_No", "Default_Popup/BTN_OK", "CloudSave/BTN_Save", "CloudSave/BTN_Load", "Default_Popup/BTN_Close", "BG/Back" };
			L.pop.buttons = new UIButton[pb.Length];
			for (int i = 0; i < pb.Length; i++)
				L.pop.buttons[i] = C<UIButton>(pp, pb[i]);
			C<UILabel>(pp, "CloudSave/BG_Group/Label_time");
			C<UILabel>(pp, "Default_Popup/BG_Group/Label_text");
			N(pp, "Default_Popup/Back");
			foreach (string p in new[] { "Buy_Warrior", "Upgrade_Weapon", "Sell_Headpiece" })
			{
				C<UIButton>(pp, p + "/BTN_Yes");
				C<UILabel>(pp, p + "/BTN_Yes/Price");
				C<UIButton>(pp, p + "/BTN_No");
			}
			C<UILabel>(pp, "Upgrade_Weapon/BG_Group/Label_text");
			C<UILabel>(pp, "Upgrade_Weapon/BG_Group/Label_text_plus");
			L.pop.buyEffect = N(pp, "BuyEffect", false);
			L.pop.upEffect = N(pp, "UpEffect", false);
			L.pop.buyEffect.AddComponent<Animation>();
			L.pop.upEffect.AddComponent<Animation>();
			// As with WinMenu, child 0 (BG) stays active and every popup group is hidden,
			// including Exit_Game, CloudSave and Default_Popup.
			for (int i = 1; i < pp.transform.childCount; i++)
				pp.transform.GetChild(i).gameObject.SetActive(false);

			GameObject wt = N(root, "Wait");
			N(wt, "CloudSave_Waiting", false);
			L.wait = wt.AddComponent<waitLoading>();

			GameObject dp = N(root, "DebugPanel");
			L.debug = C<DebugPop>(dp, "Pop");
			// The order is Quest, Weapon, Ruby, Warrior, which the debug test relies on when it
			// fills lbs[0] to lbs[3].
			L.debug.lbs = new UILabel[] { C<UILabel>(dp, "Pop/Quest"), C<UILabel>(dp, "Pop/Weapon"), C<UILabel>(dp, "Pop/Ruby"), C<UILabel>(dp, "Pop/Warrior") };
			C<UIButton>(dp, "Pop/BTN_Yes").onClick.Add(new EventDelegate(L.debug, "OnYes"));

			subWinMenu sw = root.AddComponent<subWinMenu>();
			// This is the same array object as L.btn, not a copy of it.
			sw.buttons = L.btn;

			MainManager m = L.mm;
			m.winMenu = L.win; m.popMenu = L.pop; m.myInfo = L.info; m.subWarrior = L.warrior; m.subWeapon = L.weapon;
			m.subHead = L.head; m.subAd = L.ad; m.subSetting = L.setting; m.subMain = L.main; m.subNext = L.next; m.wait = L.wait;
		});
		// Read after Host.Build, so these are the arrays the lambda created.
		L.winBtn = L.win.buttons;
		L.popBtn = L.pop.buttons;
		Host.Step(2);
		return L;
	}
}
