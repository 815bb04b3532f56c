// Stand-in for NGUI's Localization: a key-to-text table per language, read from the TextAsset
// "Localization" (Resources/Localization.txt) as CSV: a first line "KEY,English,German,...", then
// one key per line with its texts in the same column order ("..." quotes a text holding commas,
// \n stands for a line break). Get returns the key where the current language has no text.
// Setting language runs onLocalize and sends OnLocalize to the UILocalize components.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	public delegate void OnLocalizeNotification();

	public static OnLocalizeNotification onLocalize;

	static Dictionary<string, string[]> mDictionary;
	static string[] mLanguages = new string[0];
	static string mLanguage;
	static int mColumn = -1;

	public static string language
	{
		get { Load(); return mLanguage; }
		set
		{
			Load();
			mLanguage = value;
			mColumn = System.Array.IndexOf(mLanguages, value);
			if (onLocalize != null) onLocalize();
			foreach (UILocalize loc in Object.FindObjectsOfType<UILocalize>()) loc.gameObject.SendMessage("OnLocalize");
		}
	}

	public static string Get(string key)
	{
		Load();
		string[] texts;
		if (key != null && mColumn >= 0 && mDictionary.TryGetValue(key, out texts) && mColumn < texts.Length && texts[mColumn].Length > 0)
			return texts[mColumn];
		return key;
	}

	static void Load()
	{
		if (mDictionary != null) return;
		mDictionary = new Dictionary<string, string[]>();
		TextAsset asset = Resources.Load<TextAsset>("Localization");
		if (asset == null) return;
		bool header = true;
		foreach (string line in asset.text.Split('\n'))
		{
			List<string> cells = SplitCsv(line.TrimEnd('\r'));
			if (cells.Count == 0 || cells[0].Length == 0) continue;
			if (header)
			{
				header = false;
				mLanguages = cells.GetRange(1, cells.Count - 1).ToArray();
				if (mLanguages.Length > 0) { mLanguage = mLanguages[0]; mColumn = 0; }
				continue;
			}
			mDictionary[cells[0]] = cells.GetRange(1, cells.Count - 1).ToArray();
		}
	}

	static List<string> SplitCsv(string line)
	{
		List<string> cells = new List<string>();
		if (line.Length == 0) return cells;
		StringBuilder sb = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < line.Length; i++)
		{
			char c = line[i];
			if (quoted)
			{
				if (c == '"' && i + 1 < line.Length && line[i + 1] == '"') { sb.Append('"'); i++; }
				else if (c == '"') quoted = false;
				else sb.Append(c);
			}
			else if (c == '"') quoted = true;
			else if (c == ',') { cells.Add(sb.ToString().Replace("\\n", "\n")); sb.Clear(); }
			else sb.Append(c);
		}
		cells.Add(sb.ToString().Replace("\\n", "\n"));
		return cells;
	}
}
