/*
 * Keeps gold, XP and other counters in PlayerPrefs; each add reads the stored value and writes
 * back the sum.
 */
using UnityEngine;

public static class AchievementsManager
{
	public static readonly int[] PlayerLevels = { 0, 500, 1500, 3000, 5000, 8000, 12000, 17000, 23000, 30000 };

	public static int CurrentXP
	{
		get { return PlayerPrefs.GetInt("xp"); }
	}

	/// <summary>
	/// Gives the index of the last threshold not above CurrentXP: 1499 XP gives 1 and 1500 gives 2,
	/// while anything from 30000 up stays 9.
	/// </summary>
	public static int CurrentLvl
	{
		get
		{
			int lvl = 0;
			for (int i = 0; i < PlayerLevels.Length; i++)
				if (CurrentXP >= PlayerLevels[i])
					lvl = i;
			return lvl;
		}
	}

	public static void AddGold(int gold)
	{
		PlayerPrefs.SetInt("gold", PlayerPrefs.GetInt("gold") + gold);
	}

	public static void AddXP(int xp)
	{
		PlayerPrefs.SetInt("xp", CurrentXP + xp);
	}

	public static void AddProgress(string id, int amount)
	{
		PlayerPrefs.SetInt(id, PlayerPrefs.GetInt(id) + amount);
	}
}
