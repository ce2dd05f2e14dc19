// Stand-in for NGUI's Localization: texts by key from the CSV TextAsset "Localization" (KEY,<language>,...).
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	static string[] mLanguages;
	static Dictionary<string, string[]> mDictionary;
	static string mLanguage;

	static Localization()
	{
		Engine.onReset += Reset;
	}

	public static string[] knownLanguages
	{
		get
		{
			Load();
			return mLanguages;
		}
	}

	// Kept in PlayerPrefs "Language"; defaults to the first known language.
	public static string language
	{
		get
		{
			Load();
			if (mLanguage == null)
			{
				string saved = PlayerPrefs.GetString("Language", "");
				mLanguage = Array.IndexOf(mLanguages, saved) >= 0 ? saved : (mLanguages.Length > 0 ? mLanguages[0] : "");
			}
			return mLanguage;
		}
		set
		{
			Load();
			if (Array.IndexOf(mLanguages, value) < 0)
			{
				return;
			}
			mLanguage = value;
			PlayerPrefs.SetString("Language", value);
		}
	}

	public static string Get(string key)
	{
		string lang = language;
		int column = Array.IndexOf(mLanguages, lang);
		string[] texts;
		// An empty or missing cell gives the key back here; NGUI instead falls back to the first
		// language's text.
		if (column >= 0 && key != null && mDictionary.TryGetValue(key, out texts) && column < texts.Length && texts[column] != "")
		{
			return texts[column];
		}
		return key;
	}

	// Forgets the loaded table and language; it is read again on next use.
	public static void Reset()
	{
		mLanguages = null;
		mDictionary = null;
		mLanguage = null;
	}

	static void Load()
	{
		if (mDictionary != null)
		{
			return;
		}
		mDictionary = new Dictionary<string, string[]>();
		mLanguages = new string[0];
		TextAsset asset = Resources.Load<TextAsset>("Localization");
		if (asset == null)
		{
			return;
		}
		List<List<string>> rows = ParseCsv(asset.text);
		if (rows.Count == 0)
		{
			return;
		}
		mLanguages = rows[0].GetRange(1, rows[0].Count - 1).ToArray();
		for (int i = 1; i < rows.Count; ++i)
		{
			List<string> row = rows[i];
			if (row[0] != "")
			{
				mDictionary[row[0]] = row.GetRange(1, row.Count - 1).ToArray();
			}
		}
	}

	// Fields may be quoted ("a, b" and "" for a quote inside); quoted fields may span lines.
	static List<List<string>> ParseCsv(string text)
	{
		List<List<string>> rows = new List<List<string>>();
		List<string> row = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < text.Length; ++i)
		{
			char c = text[i];
			if (quoted)
			{
				if (c == '"' && i + 1 < text.Length && text[i + 1] == '"')
				{
					field.Append('"');
					++i;
				}
				else if (c == '"')
				{
					quoted = false;
				}
				else
				{
					field.Append(c);
				}
			}
			else if (c == '"')
			{
				quoted = true;
			}
			else if (c == ',')
			{
				row.Add(field.ToString());
				field.Clear();
			}
			else if (c == '\n' || c == '\r')
			{
				if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
				{
					++i;
				}
				EndRow(rows, row, field);
				row = new List<string>();
			}
			else
			{
				field.Append(c);
			}
		}
		EndRow(rows, row, field);
		return rows;
	}

	static void EndRow(List<List<string>> rows, List<string> row, StringBuilder field)
	{
		row.Add(field.ToString());
		field.Clear();
		if (row.Count > 1 || row[0] != "")
		{
			rows.Add(row);
		}
	}
}
