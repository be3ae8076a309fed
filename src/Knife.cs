/// <summary>
/// Melee weapon that uses MeeleeWeapon's raycast attack without changes.
/// </summary>
public class Knife : MeeleeWeapon
{
}
