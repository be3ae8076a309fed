/// <summary>
/// Ranged weapon that adds nothing to RangedWeapon's firing.
/// </summary>
public class Automatic : RangedWeapon
{
}
