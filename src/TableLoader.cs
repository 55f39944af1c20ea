using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

/// <summary>
/// Reads a table from Resources/Data/<name> (csv text): the header row names the fields, the
/// first column is the id.
/// </summary>
public static class TableLoader
{
	/// <summary>
	/// The row of the id (null when absent); the table is read on the first call.
	/// </summary>
	public static T Find<T>(ref Dictionary<int, T> table, string name, int id) where T : class, new()
	{
		if (table == null)
			table = Load<T>(name);
		T row;
		table.TryGetValue(id, out row);
		return row;
	}

	public static Dictionary<int, T> Load<T>(string name) where T : new()
	{
		Dictionary<int, T> table = new Dictionary<int, T>();
		TextAsset asset = Resources.Load("Data/" + name) as TextAsset;
		if (asset == null)
		{
			Debug.LogWarning("table is null " + name);
			return table;
		}

		string[] lines = asset.text.Split('\n');
		string[] header = lines[0].Trim().Split(',');
		FieldInfo[] fields = new FieldInfo[header.Length];
		for (int i = 0; i < header.Length; i++)
			fields[i] = typeof(T).GetField(header[i].Trim());

		for (int n = 1; n < lines.Length; n++)
		{
			string line = lines[n].Trim();
			if (line.Length == 0)
				continue;

			string[] cols = line.Split(',');
			T row = new T();
			for (int i = 0; i < fields.Length && i < cols.Length; i++)
			{
				if (fields[i] == null || cols[i].Length == 0)
					continue;
				fields[i].SetValue(row, Convert.ChangeType(cols[i].Trim(), fields[i].FieldType, CultureInfo.InvariantCulture));
			}
			table[int.Parse(cols[0])] = row;
		}
		return table;
	}
}
