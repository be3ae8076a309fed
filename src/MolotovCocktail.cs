/// <summary>
/// Throwing weapon that takes all its behaviour from ThrowingWeapon unchanged.
/// </summary>
public class MolotovCocktail : ThrowingWeapon
{
}
