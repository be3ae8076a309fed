using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

/// <summary>
/// Texts from Resources/localization.json, one table per language name as SystemLanguage spells
/// it. A key missing in the device language falls back to English, then to the key itself.
/// </summary>
public static class XLocalization
{
	static Dictionary<string, object> languages;

	public static string Get(string key)
	{
		if (languages == null)
			languages = Json.Deserialize((Resources.Load("localization") as TextAsset).text) as Dictionary<string, object>;
		string text = Find(Application.systemLanguage.ToString(), key);
		if (text == null)
			text = Find("English", key);
		return text ?? key;
	}

	static string Find(string language, string key)
	{
		object table;
		object text;
		if (languages.TryGetValue(language, out table) && (table as Dictionary<string, object>).TryGetValue(key, out text))
			return text as string;
		return null;
	}
}
