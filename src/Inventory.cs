/*
 * Tracks weapons and ammunition for two character parameter sets, instEvil and instGood, chosen by
 * the selected character's name. NextWeapon cycles through WeaponAsset's list and skips weapons
 * that Switcher reports as not owned. AddBullets credits both sets, TakeBullets reports how many
 * rounds a request can get, and GiveWeapon fetches a weapon by ID.
 */
using UnityEngine;

public class Inventory : MonoBehaviour {

	public Weapon NextWeapon(Weapon.WeaponID currentWeaponID)
	{	
		// The next entry is found by position: the current ID plus one, wrapped by the list count.
		// With 7 entries and molotov (6), (6+1) % 7 = 0 picks the first entry.
		Weapon.WeaponID nextWeaponID = WeaponAsset.Instance.weapons [((int)(currentWeaponID + 1)) % WeaponAsset.Instance.weapons.Count].weaponID;
		// An unowned entry restarts the search from that entry's ID, so stepping continues until
		// Switcher accepts an entry.
		if (Switcher (nextWeaponID))
			return WeaponAsset.Instance.GetWeapon (nextWeaponID);
		else
			return NextWeapon (nextWeaponID);
	}

	void Start()
	{
	}

    public void AddBullets(Weapon.WeaponID weaponID, int amount)
    {
        // Stock is added to both characters no matter which one is selected. Knife and noWeapon
        // fall outside the switch and change nothing.
        switch (weaponID)
        {
            case Weapon.WeaponID.pistol:
			CharParameters.instEvil.InventarPatronsPistol += amount;
			CharParameters.instGood.InventarPatronsPistol += amount;
                break;
            case Weapon.WeaponID.automatic:
			CharParameters.instEvil.InventarPatronsVintovka += amount;
			CharParameters.instGood.InventarPatronsVintovka += amount;

                break;
            case Weapon.WeaponID.shotgun:
			CharParameters.instGood.InventarPatronsShotgun += amount;
			CharParameters.instEvil.InventarPatronsShotgun += amount;
                break;
            case Weapon.WeaponID.rocketgun:
			CharParameters.instGood.InventarPatronsRockets += amount;
			CharParameters.instEvil.InventarPatronsRockets += amount;
                break;
            case Weapon.WeaponID.molotov:
			CharParameters.instEvil.InventarMolotov += amount;
			CharParameters.instGood.InventarMolotov += amount;
                break;
        }
        
    }

    public int TakeBullets(Weapon.WeaponID weaponID, int amountNeeded)
    {
        // AI characters are always granted the full request without any stock being read.
        if (GetComponent<AIChar>() != null) return amountNeeded;
        // Stock is only read here and never deducted: with 3 pistol rounds and 10 needed, the
        // result is 3 and the stock stays 3.
        switch (weaponID)
        {
            case Weapon.WeaponID.pistol:
            // Any character name other than "evil" uses the good character's stock.
            if (SelectCharacter.Instance.CurrentCharacter == "evil")
            {
                return Mathf.Min(CharParameters.instEvil.InventarPatronsPistol, amountNeeded);
            }
            else
            {
                return Mathf.Min(CharParameters.instGood.InventarPatronsPistol, amountNeeded);
            }
            case Weapon.WeaponID.automatic:
            if (SelectCharacter.Instance.CurrentCharacter == "evil")
            {
                return Mathf.Min(CharParameters.instEvil.InventarPatronsVintovka, amountNeeded);
            }
            else
            {
                return Mathf.Min(CharParameters.instGood.InventarPatronsVintovka, amountNeeded);
            }
            case Weapon.WeaponID.shotgun:
            if (SelectCharacter.Instance.CurrentCharacter == "evil")
            {
                return Mathf.Min(CharParameters.instEvil.InventarPatronsShotgun, amountNeeded);
            }
            else
            {
                return Mathf.Min(CharParameters.instGood.InventarPatronsShotgun, amountNeeded);
            }
            case Weapon.WeaponID.rocketgun:
                if (SelectCharacter.Instance.CurrentCharacter == "evil")
            {
                return Mathf.Min(CharParameters.instEvil.InventarPatronsRockets, amountNeeded);
            }
            else
            {
                return Mathf.Min(CharParameters.instGood.InventarPatronsRockets, amountNeeded);
            }
            case Weapon.WeaponID.molotov:
            if (SelectCharacter.Instance.CurrentCharacter == "evil")
            {
                return Mathf.Min(CharParameters.instEvil.InventarMolotov, amountNeeded);
            }
            else
            {
                return Mathf.Min(CharParameters.instGood.InventarMolotov, amountNeeded);
            }
        }
        // Knife and noWeapon have no ammunition counter and yield 0.
        return 0;
    }

    public Weapon GiveWeapon(Weapon.WeaponID weaponID)
    {

        // List.Find returns null when no entry has this ID.
        return WeaponAsset.Instance.GetWeapon(weaponID);
    }

	/// <summary>
	/// True when the selected character owns the weapon: its ownership flag equals 1, or for
	/// molotovs, some are left.
	/// </summary>
	private bool Switcher(Weapon.WeaponID weaponID)
	{
		// noWeapon always counts as owned, and any ID without a case counts as not owned.
		switch (weaponID) {
		case Weapon.WeaponID.noWeapon:
			return true;
		case Weapon.WeaponID.knife:
			// Knife, pistol, automatic, shotgun and rocketgun require the flag to be exactly 1;
			// any other value reads as not owned.
			if (SelectCharacter.Instance.CurrentCharacter == "evil")
				return CharParameters.instEvil.InventarKnife==1;
			else 
				return CharParameters.instGood.InventarKnife==1;
		case Weapon.WeaponID.pistol:
			if (SelectCharacter.Instance.CurrentCharacter == "evil")
			return CharParameters.instEvil.InventarDEgal==1;
			else 
				return CharParameters.instGood.InventarDEgal==1;
		case Weapon.WeaponID.automatic:
			if (SelectCharacter.Instance.CurrentCharacter == "evil")
			return CharParameters.instEvil.InventarAk47==1;
			else 
				return CharParameters.instGood.InventarAk47==1;
		case Weapon.WeaponID.shotgun:
			if (SelectCharacter.Instance.CurrentCharacter == "evil")
			return CharParameters.instEvil.InventarShotgun==1;
			else 
				return CharParameters.instGood.InventarShotgun==1;
		case Weapon.WeaponID.rocketgun:
			if (SelectCharacter.Instance.CurrentCharacter == "evil")
			return CharParameters.instEvil.InventarRPG==1;
			else 
				return CharParameters.instGood.InventarRPG==1;
		case Weapon.WeaponID.molotov:
			if (SelectCharacter.Instance.CurrentCharacter == "evil")
			return CharParameters.instEvil.InventarMolotov>0;
			else 
				return CharParameters.instGood.InventarMolotov>0;
		default:
			return false;
		}
	}
}
