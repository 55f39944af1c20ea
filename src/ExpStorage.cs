using UnityEngine;
using System;
using System.Collections.Generic;

public static class ExpStorage
{
	[Serializable]
	public class Item
	{
		public int ID;
		public int Level;
		public int Exp;
	}

	static Dictionary<int, Item> table;

	public static Item Get(int id)
	{
		if (table == null)
			table = TableLoader.Load<Item>("Exp");
		Item item;
		table.TryGetValue(id, out item);
		return item;
	}
}
