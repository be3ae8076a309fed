/*
 * A single shared instance of app-wide settings: Pause stops or restores game time through
 * Time.timeScale, and PlayerName reads PlayerPrefs with a fallback.
 */
using UnityEngine;

public class AppInfo
{
	public static readonly AppInfo Instance = new AppInfo();

	public string AppUrl = "https://store.example/city-game";

	public bool Pause
	{
		get { return Time.timeScale == 0; }
		set { Time.timeScale = value ? 0 : 1; }
	}

	public string PlayerName
	{
		get { return PlayerPrefs.GetString("PlayerName", "Player"); }
	}
}
