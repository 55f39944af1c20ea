/*
 * Looks up shop packs and middle-base key items by ID, each from its own table name through
 * TableLoader.Find.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class ShopStorage
{
	[Serializable]
	public class Item
	{
		public int ID;
		public string Product_ID;
		/// <summary>
		/// Rubies that AccountManager.iosCashResult adds for a paid pack; pack 3004 removes ads
		/// instead and does not read this.
		/// </summary>
		public int Recharge_no;
	}

	// key items on the middle bases; Time in 1/100 seconds
	[Serializable]
	public class MiddleItem
	{
		public int ID;
		public int Status_Min;
		public int Status_Max;
		public int Time;
	}

	static Dictionary<int, Item> table;
	static Dictionary<int, MiddleItem> mTable;

	public static Item Get(int id)
	{
		return TableLoader.Find(ref table, "Shop", id);
	}

	public static MiddleItem mGet(int id)
	{
		return TableLoader.Find(ref mTable, "MiddleItem", id);
	}
}
