/*
 * Snaps onto the ground below on start, then each physics step launches any body within 2 units
 * above with an upward 1000 impulse.
 */
using UnityEngine;

public class FontanForce : MonoBehaviour {
	void Start () {
		RaycastHit hit;
		if(Physics.Raycast(transform.position,Vector3.down,out hit,1)){
			transform.position=hit.point;
		}
	}
	void FixedUpdate () {
		RaycastHit hit;
		if(Physics.Raycast(transform.position,Vector3.up,out hit,2)){
			if(hit.collider.transform.root.GetComponent<Rigidbody>()){
				hit.collider.transform.root.GetComponent<Rigidbody>().AddForceAtPosition(Vector3.up*1000,hit.point,ForceMode.Impulse);
			}
		}
	}
}
