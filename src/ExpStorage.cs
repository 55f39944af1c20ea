/*
 * Looks up experience rows by ID, passing the cached table by reference and the name "Exp" to
 * TableLoader.Find.
 */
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
		return TableLoader.Find(ref table, "Exp", id);
	}
}
