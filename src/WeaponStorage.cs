/*
 * Holds weapon rows from the Weapon table. Get loads the whole table on its first call and gives
 * null for an id that is not in it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class WeaponStorage
{
	[Serializable]
	public class Item
	{
		public int ID;
		public int Weapon;
		public int Level;
		public int Damage;
		public int Gold;
		public int Unlock_Day;
		public string prefab;
		public string Name;
	}

	static Dictionary<int, Item> table;

	public static Item Get(int id)
	{
		return TableLoader.Find(ref table, "Weapon", id);
	}
}
