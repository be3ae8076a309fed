/*
 * On spawn, damages each car and character within explosionRange once, scaled by inverse distance
 * from the centre.
 */
using UnityEngine;

public class ExplosionDamage : MonoBehaviour {
	public float explosionRange;
	public float explosionDamage;
	void Awake () {
		Collider[] list_col=Physics.OverlapSphere(transform.position,explosionRange);
		// Each CarLife and CharLife is damaged once, by its first collider found.
		var damaged=new System.Collections.Generic.HashSet<Component>();
		foreach (Collider item in list_col) {
			if(item.GetComponentInParent<CarLife>() && damaged.Add(item.GetComponentInParent<CarLife>())){
				// Cars take four times the character damage: damage 20 at distance 2 gives a car
				// 40 and a character 10.
				item.GetComponentInParent<CarLife>().SetDamage(explosionDamage*4/Vector3.Distance(item.transform.position,transform.position));
			}
			if(item.GetComponentInParent<CharLife>() && damaged.Add(item.GetComponentInParent<CharLife>())){
				item.GetComponentInParent<CharLife>().SetDamage(explosionDamage/Vector3.Distance(item.transform.position,transform.position));
			}
		}
	}
	void Update () {
	}
}
