/*
 * Turns the object about its own up axis at a random -10 to 10 degrees per second, re-rolled every
 * ten seconds.
 */
using UnityEngine;

public class CranRotate : MonoBehaviour {
	 
	float speed;
	void Start () {
		InvokeRepeating("Work",0,10);
	}
	void Work() {
		speed=Random.Range(-10f,10f);
	}
	 
	void FixedUpdate () {
		 
		
		transform.Rotate(Vector3.up,speed*Time.fixedDeltaTime);
		
		
	}
}
