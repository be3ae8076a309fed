/*
 * IFire target. Fire damage first wears down fireResistance, which Start resets to its maximum.
 * After that, each hit lowers health and reports Completed(true) to the nearest BaseQuest, and the
 * object is destroyed once health drops below zero.
 */
using UnityEngine;

public class FlameObject : MonoBehaviour, IFire {

	[SerializeField]
	private float health;

	private float fireResistance;
	public float MaxFireResistance {
		get { return maxFireResistance; }
	}

	[SerializeField]
	private float maxFireResistance;
	public float FireResistance
	{
		get
		{
			return fireResistance;
		}
		set
		{
			fireResistance = value;
		}
	}

	// Use this for initialization
	void Start () {
		RenewFireResistance();
	}

	public void DealFireDamage(float damage)
	{
		if (fireResistance > 0)
		{
			fireResistance -= damage;
			
		}
		else
		{
			health -= damage;
			GetComponentInParent<BaseQuest>().Completed(true);
			if (health < 0)
				Destroy(gameObject);
		}
	}

	public void RenewFireResistance()
	{
		fireResistance = maxFireResistance;
	}
}
