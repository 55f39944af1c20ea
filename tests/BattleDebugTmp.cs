using System;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class BattleDebugTmp : GameTest
{
	ITestOutputHelper o;
	public BattleDebugTmp(ITestOutputHelper o) { this.o = o; }

	[Fact]
	public void Runs()
	{
		for (int run = 0; run < 25; run++)
		{
			Host.Reset(); GV.GVInitialize(); myAccount.instance = null;
			GameManager gm = BattleScene.Walk();
			string log = "";
			Vector3 prev = gm.warriors.transform.position;
			bool ok = Host.StepUntil(() => {
				bool t = BattleScene.Steer();
				Vector3 c = gm.warriors.transform.position;
				if (t) log += $"tap at {c} cell {BattleScene.CellAt(c)?.name} t={Time.time}\n";
				for (int i = 0; i < 4; i++) { Transform s = gm.warriors.transform.GetChild(i); if (s.childCount == 0) continue; Vector3 wp = s.GetChild(0).position; if (BattleScene.CellAt(wp) == null && BattleScene.CellAt(c) != null) log += $"  w{i} off at {wp} c {c} t={Time.time}\n"; }
				return gm.remainW_Count < 4 || GV.bAni;
			}, 60f);
			o.WriteLine($"run {run} startDir {GV.startDir} remain {gm.remainW_Count} bAni {GV.bAni} pos {gm.warriors.transform.position} cell {BattleScene.CellAt(gm.warriors.transform.position)?.name} state {gm.mGameState}");
			if (gm.remainW_Count < 4) {
				o.WriteLine(log);
				BasePosition bp = BattleScene.Ground;
				foreach (BoxCollider b in bp.gameObject.GetComponentsInChildren<BoxCollider>())
					if (b.GetComponent<cubeCollider>() != null || b.GetComponent<MiddleCollider>() != null)
						o.WriteLine($"  {b.transform.parent.parent.name}/{b.transform.parent.name}/{b.name} {b.transform.position}");
			}
		}
	}
}
