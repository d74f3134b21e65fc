// Stand-in for NGUI's Localization, as far as the vendored LanguageSelection uses it: the chosen language, kept in
// PlayerPrefs ("Language", "English" until one is chosen). The game ships no localization table, so there are no
// known languages (null).
using UnityEngine;

public static class Localization
{
	public static string[] knownLanguages
	{
		get { return null; }
	}

	public static string language
	{
		get { return PlayerPrefs.GetString("Language", "English"); }
		set { PlayerPrefs.SetString("Language", value); }
	}
}
