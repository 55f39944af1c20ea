// Stand-in for part of the NGUI user-interface library: Localization (the text of a key in the language in force, from Resources/Localization.csv: KEY,ENG,KOR,JPN,CHN) and UILocalize, which keeps a UILabel in that text.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	static string mLanguage = "ENG";
	static string[] mHeader;
	static Dictionary<string, string[]> mRows;

	// Setting it refreshes every active UILocalize label.
	public static string language
	{
		get { return mLanguage; }
		set
		{
			mLanguage = value;
			UILocalize.RefreshAll();
		}
	}

	// The text for key in the language in force; the key itself when there is none.
	public static string Get(string key)
	{
		if (key == null || !Load())
			return key;
		string[] row;
		int col = System.Array.IndexOf(mHeader, mLanguage);
		if (col < 1 || !mRows.TryGetValue(key, out row) || col >= row.Length || row[col].Length == 0)
			return key;
		return row[col];
	}

	static bool Load()
	{
		if (mRows != null)
			return true;
		TextAsset ta = Resources.Load("Localization") as TextAsset;
		if (ta == null)
			return false;
		List<string[]> lines = ParseCsv(ta.text.TrimStart('\uFEFF'));
		if (lines.Count == 0)
			return false;
		mHeader = lines[0];
		mRows = new Dictionary<string, string[]>();
		for (int i = 1; i < lines.Count; i++)
			if (lines[i][0].Length > 0)
				mRows[lines[i][0]] = lines[i];
		return true;
	}

	// Rows of fields; a quoted field may hold commas, line breaks and doubled quotes.
	static List<string[]> ParseCsv(string s)
	{
		List<string[]> rows = new List<string[]>();
		List<string> row = new List<string>();
		StringBuilder f = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i <= s.Length; i++)
		{
			char c = i < s.Length ? s[i] : '\n';
			if (quoted)
			{
				if (c != '"')
					f.Append(c);
				else if (i + 1 < s.Length && s[i + 1] == '"')
					f.Append(s[++i]);
				else
					quoted = false;
			}
			else if (c == '"')
				quoted = true;
			else if (c == ',')
			{
				row.Add(f.ToString());
				f.Length = 0;
			}
			else if (c == '\n')
			{
				row.Add(f.ToString());
				f.Length = 0;
				if (row.Count > 1 || row[0].Length > 0)
					rows.Add(row.ToArray());
				row.Clear();
			}
			else if (c != '\r')
				f.Append(c);
		}
		return rows;
	}
}

public class UILocalize : MonoBehaviour
{
	static List<UILocalize> mAll = new List<UILocalize>();
	string mKey;

	// Setting the key shows its text at once.
	public string key
	{
		get { return mKey; }
		set
		{
			mKey = value;
			Refresh();
		}
	}

	void Awake()
	{
		if (!mAll.Contains(this))
			mAll.Add(this);
	}

	void OnEnable()
	{
		Refresh();
	}

	void Start()
	{
		Refresh();
	}

	void Refresh()
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null && !string.IsNullOrEmpty(mKey))
			label.text = Localization.Get(mKey);
	}

	internal static void RefreshAll()
	{
		mAll.RemoveAll(l => l == null);
		foreach (UILocalize l in mAll.ToArray())
			if (l.isActiveAndEnabled)
				l.Refresh();
	}
}
