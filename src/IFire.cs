/// <summary>
/// A contract for things that take fire damage and expose a settable fire resistance.
/// </summary>
public interface IFire
{
	void DealFireDamage(float damage);
	float FireResistance { get; set; }
}
