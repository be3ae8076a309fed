/*
 * Singleton weapon list, loaded on first use from a Resources asset named WeaponAsset. When no
 * such asset exists, an empty in-memory instance is created, so GetWeapon then returns null for
 * every ID.
 */
using UnityEngine;
using System.Collections.Generic;
public class WeaponAsset : ScriptableObject
{

    private const string WeaponAssetPath = "Resources";

    private const string WeaponAssetName = "WeaponAsset";

    private const string WeaponAssetExtension = ".asset";

    private static WeaponAsset instance;

    public static WeaponAsset Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Resources.Load<WeaponAsset>(WeaponAssetName);
                if (instance == null)
                {
                    instance = ScriptableObject.CreateInstance<WeaponAsset>();
                }
            }
            return instance;
        }
    }

    public List<Weapon> weapons = new List<Weapon>();

    public Weapon GetWeapon(Weapon.WeaponID weaponID)
    {
        // Find returns the first weapon with this ID, or null.
        return weapons.Find(x => x.weaponID == weaponID);
    }

}
