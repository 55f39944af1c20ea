/*
 * Looks up quest rows by ID through TableLoader.Find under the name "Quest".
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class QuestStorage
{
	[Serializable]
	public class Item
	{
		public int ID;
		public int User_Level;
		public string R_Late;
		public string Dragon_Name;
		public int MidPan_M1_Num;
		public int Time_limit;
		public int Dragon_HP_Max;
		public float fSpeed_Warrior;
		public int Speed_Warrior_Add;
		public int Speed_Warrior_Limit;
		public float fSpeed_Rate;
		public int Speed_Rate_Add;
		public float fBridge_Interval;
		public float fBridge_Speed;
		public int MB_SizeUp;
		public int Gold_Min;
		public int Gold_Max;
		public int Time_Ruby;
		public int Rebirth_Ruby;
		public int RW_Gold;
		/// <summary>
		/// Rubies paid for a watched rewarded ad in the lobby (MainManager.btnAd).
		/// </summary>
		public int AD_Ruby;
		public int AddColor_R;
		public int AddColor_G;
		public int AddColor_B;
		/// <summary>
		/// The HeadpieceRef row this quest brings in; getRefHead keeps the largest value reached,
		/// so a lower one later never lowers the row in force.
		/// </summary>
		public int Quest_Ref;
	}

	static Dictionary<int, Item> table;

	public static Item Get(int id)
	{
		return TableLoader.Find(ref table, "Quest", id);
	}
}
