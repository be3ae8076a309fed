/// <summary>
/// Ranged weapon that fires exactly as RangedWeapon does, adding nothing.
/// </summary>
public class Pistol : RangedWeapon
{
}
