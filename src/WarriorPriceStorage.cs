using UnityEngine;
using System;
using System.Collections.Generic;

public static class WarriorPriceStorage
{
	[Serializable]
	public class Item
	{
		public int ID;
		public int Gold;
	}

	static Dictionary<int, Item> table;

	// number of warriors that can be bought: prices 9000 .. 9000 + Count - 1
	public static int Count
	{
		get
		{
			Get(9000);
			return table.Count;
		}
	}

	public static Item Get(int id)
	{
		return TableLoader.Find(ref table, "WarriorPrice", id);
	}
}
