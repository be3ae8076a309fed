/*
 * The chosen hero lives in PlayerPrefs under the key character; if it was never set, it reads as
 * good.
 */
using UnityEngine;

public class SelectCharacter
{
	public static readonly SelectCharacter Instance = new SelectCharacter();

	public string CurrentCharacter
	{
		get { return PlayerPrefs.GetString("character", "good"); }
		set { PlayerPrefs.SetString("character", value); }
	}
}
