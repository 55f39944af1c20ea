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
		public int Recharge_no;
		public float Price;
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
		if (table == null)
			table = TableLoader.Load<Item>("Shop");
		Item item;
		table.TryGetValue(id, out item);
		return item;
	}

	public static MiddleItem mGet(int id)
	{
		if (mTable == null)
			mTable = TableLoader.Load<MiddleItem>("MiddleItem");
		MiddleItem item;
		mTable.TryGetValue(id, out item);
		return item;
	}
}
