// Stand-in for the localization plug-in (Language, LanguageCode) and the Arabic text fixer
// (ArabicSupport.ArabicFixer). Tables ship as Resources/Languages/<code>.txt, one "key=text" a line.
using System.Collections.Generic;
using UnityEngine;

public enum LanguageCode
{
	EN,
	AR
}

public static class Language
{
	static LanguageCode current = LanguageCode.EN;
	static Dictionary<string, string> arabic;

	public static LanguageCode CurrentLanguage()
	{
		return current;
	}

	public static void SwitchLanguage(LanguageCode code)
	{
		current = code;
	}

	// The current language's text for the key, else the key itself (English texts are their keys).
	public static string Get(string key)
	{
		if (current != LanguageCode.AR || key == null)
		{
			return key;
		}
		if (arabic == null)
		{
			arabic = LoadTable("Languages/AR");
		}
		string text;
		return arabic != null && arabic.TryGetValue(key, out text) ? text : key;
	}

	static Dictionary<string, string> LoadTable(string path)
	{
		TextAsset asset = Resources.Load(path, typeof(TextAsset)) as TextAsset;
		if (asset == null)
		{
			return null;
		}
		Dictionary<string, string> table = new Dictionary<string, string>();
		foreach (string raw in asset.text.Split('\n'))
		{
			string line = raw.TrimEnd('\r');
			int split = line.IndexOf('=');
			if (split > 0 && !line.StartsWith("#"))
			{
				table[line.Substring(0, split)] = line.Substring(split + 1);
			}
		}
		return table;
	}
}

namespace ArabicSupport
{
	// Letter shaping is not done: Fix only turns ASCII digits into Arabic-Indic ones once asked to.
	public static class ArabicFixer
	{
		static bool hinduNumbers;

		public static void UseHinduNumbers()
		{
			hinduNumbers = true;
		}

		public static string Fix(string text)
		{
			if (!hinduNumbers || text == null)
			{
				return text;
			}
			char[] chars = text.ToCharArray();
			for (int i = 0; i < chars.Length; i++)
			{
				if (chars[i] >= '0' && chars[i] <= '9')
				{
					chars[i] = (char)('\u0660' + (chars[i] - '0'));
				}
			}
			return new string(chars);
		}
	}
}
