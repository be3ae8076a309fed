/*
 * Holds per-hero inventory. Both heroes carry this component, and in Awake each registers as
 * instGood or instEvil, loads its counts from PlayerPrefs, then either becomes inst, the hero in
 * play, or switches its own object off. Counts are stored under the hero name plus the field name,
 * so the two heroes keep separate stock, while experience goes to the shared store in
 * AchievementsManager.
 */
using UnityEngine;

public class CharParameters : MonoBehaviour {
	/// <summary>
	/// This is the hero whose name matches SelectCharacter; if neither hero matches, it keeps its
	/// previous value.
	/// </summary>
	public static CharParameters inst;
	public static CharParameters instGood;
	public static CharParameters instEvil;

	public string hero = "good";
	// 1 is 100 life.
	public float Max_health = 1;

	public int InventarKnife;
	public int InventarDEgal;
	public int InventarAk47;
	public int InventarShotgun;
	public int InventarRPG;
	public int InventarPatronsPistol;
	public int InventarPatronsVintovka;
	public int InventarPatronsShotgun;
	public int InventarPatronsRockets;
	public int InventarMolotov;
	public int InventarGrenades;

	void Awake () {
		if (hero == "good")
			instGood = this;
		if (hero == "evil")
			instEvil = this;
		LoadParams();
		// This runs after LoadParams, so even the hero that is switched off has loaded its saved
		// counts.
		if (hero == SelectCharacter.Instance.CurrentCharacter)
			inst = this;
		else
			gameObject.SetActive(false);
	}

	// Values never saved keep the ones set on the object.
	void LoadParams () {
		// For example, the evil hero reads the key evilInventarMolotov.
		InventarKnife = PlayerPrefs.GetInt(hero + "InventarKnife", InventarKnife);
		InventarDEgal = PlayerPrefs.GetInt(hero + "InventarDEgal", InventarDEgal);
		InventarAk47 = PlayerPrefs.GetInt(hero + "InventarAk47", InventarAk47);
		InventarShotgun = PlayerPrefs.GetInt(hero + "InventarShotgun", InventarShotgun);
		InventarRPG = PlayerPrefs.GetInt(hero + "InventarRPG", InventarRPG);
		InventarPatronsPistol = PlayerPrefs.GetInt(hero + "InventarPatronsPistol", InventarPatronsPistol);
		InventarPatronsVintovka = PlayerPrefs.GetInt(hero + "InventarPatronsVintovka", InventarPatronsVintovka);
		InventarPatronsShotgun = PlayerPrefs.GetInt(hero + "InventarPatronsShotgun", InventarPatronsShotgun);
		InventarPatronsRockets = PlayerPrefs.GetInt(hero + "InventarPatronsRockets", InventarPatronsRockets);
		InventarMolotov = PlayerPrefs.GetInt(hero + "InventarMolotov", InventarMolotov);
		InventarGrenades = PlayerPrefs.GetInt(hero + "InventarGrenades", InventarGrenades);
	}

	/// <summary>
	/// Writes all eleven counts, then flushes PlayerPrefs to storage.
	/// </summary>
	public void ForceToSaveParams () {
		PlayerPrefs.SetInt(hero + "InventarKnife", InventarKnife);
		PlayerPrefs.SetInt(hero + "InventarDEgal", InventarDEgal);
		PlayerPrefs.SetInt(hero + "InventarAk47", InventarAk47);
		PlayerPrefs.SetInt(hero + "InventarShotgun", InventarShotgun);
		PlayerPrefs.SetInt(hero + "InventarRPG", InventarRPG);
		PlayerPrefs.SetInt(hero + "InventarPatronsPistol", InventarPatronsPistol);
		PlayerPrefs.SetInt(hero + "InventarPatronsVintovka", InventarPatronsVintovka);
		PlayerPrefs.SetInt(hero + "InventarPatronsShotgun", InventarPatronsShotgun);
		PlayerPrefs.SetInt(hero + "InventarPatronsRockets", InventarPatronsRockets);
		PlayerPrefs.SetInt(hero + "InventarMolotov", InventarMolotov);
		PlayerPrefs.SetInt(hero + "InventarGrenades", InventarGrenades);
		PlayerPrefs.Save();
	}

	// Saving on destroy keeps what AddBullets gave either hero across a scene change or quitting.
	void OnDestroy () {
		ForceToSaveParams();
	}

	/// <summary>
	/// XP is not kept per hero: it goes to the shared xp key.
	/// </summary>
	public void AddExp (int exp) {
		AchievementsManager.AddXP(exp);
	}
}
