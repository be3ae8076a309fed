/// <summary>
/// Uses RangedWeapon behaviour unchanged.
/// </summary>
public class ShotGun : RangedWeapon
{
}
