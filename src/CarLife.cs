using UnityEngine;

public class CarLife : MonoBehaviour {
	public float life = 100;
	public Transform explosion;
	bool exploded;

	public void SetDamage (float damage) {
		life -= damage;
		// Flagged before spawning, as the explosion's own damage lands on this car again.
		if (life <= 0 && !exploded) {
			exploded = true;
			if (explosion)
				Instantiate(explosion, transform.position, Quaternion.identity);
		}
	}
}
