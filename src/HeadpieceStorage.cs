/*
 * Looks up headpiece rows and the reference rows that new headpieces are rolled from. Each kind
 * has its own dictionary, which TableLoader.Find receives by reference under the name "Headpiece"
 * or "HeadpieceRef".
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class HeadpieceStorage
{
	[Serializable]
	public class Item
	{
		public int ID;
		public string Name;
		public string prefab;
	}

	// reference row: the stat ranges a new headpiece is rolled from
	[Serializable]
	public class proItem
	{
		public int ID;
		public int Percent_Damage;
		public int Damage_Max;
		public int Percent_Speed;
		public int Speed_Max;
		public int Percent_Warrior;
		public int Warrior_Max;
		public int Percent_Poison;
		public int Poison_Max;
		public int Warrior_Charge_Max;
		public int Warrior_MaxCount;
		public int Slot_Notice;
	}

	static Dictionary<int, Item> table;
	static Dictionary<int, proItem> proTable;

	// headpiece items are 7000 .. 7000 + Count - 1
	public static int Count
	{
		get
		{
			// This class writes table only through the ref in Get, so this call comes first to let
			// table be filled before Count is read.
			Get(7000);
			return table.Count;
		}
	}

	public static Item Get(int id)
	{
		return TableLoader.Find(ref table, "Headpiece", id);
	}

	public static proItem proGet(int id)
	{
		return TableLoader.Find(ref proTable, "HeadpieceRef", id);
	}
}
