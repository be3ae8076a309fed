/*
 * Spawns pedestrians at child marker points around the main camera and removes them when far.
 * Every 1.3 seconds it either spawns one character at the first free marker 25 to 50 units from
 * the camera, or, when none spawned, prunes destroyed and distant characters. At most 5 are kept.
 */
using UnityEngine;
using System.Collections.Generic;

public class Peshehod_mark : MonoBehaviour {
	
}
public class Peshehodes : MonoBehaviour {

	int limit = 5;
	float dist = 50;
	float intr = 1.3f;

	public Transform[] chars_prefs;
	Transform[] marks;
	List<Transform> chars;
	float t1;
	void Start () {
		// A random start offset staggers ticks between spawners.
		t1 = intr * Random.value;
		chars = new List<Transform> ();
		marks = new Transform[transform.childCount];
		for (int i=0; i<transform.childCount; i++) {
			marks [i] = transform.GetChild (i);
			Destroy (marks [i].GetComponent<Renderer> ());
		}
	}
	void Update () {
		t1 += Time.deltaTime;
		if (t1 < intr) {
			return;	
		}
		if (Camera.main == null) {
			return;	
		}
		t1 = 0;
		if (chars.Count < limit) {
			foreach (Transform item in marks) {
				if (Vector3.Distance (item.position, Camera.main.transform.position) < dist 
					&& Vector3.Distance (item.position, Camera.main.transform.position) > dist / 2) {
					bool busy=false;
					// A marker is busy when any collider within 3 units has a root Rigidbody.
					Collider[] list_col=Physics.OverlapSphere(item.position,3);
					foreach (var item2 in list_col) {
						if(item2.transform.root.GetComponent<Rigidbody>()){
							busy=true;
						}
					}
					RaycastHit hit;
					if(!busy){
						if (Physics.Raycast (item.position, Vector3.down, out hit, 3)) {
							chars.Add (Instantiate (chars_prefs [Random.Range (0, chars_prefs.Length)], hit.point, item.rotation));
							return;
						}
					}
				}
			}
		}
		for (int k = 0; k < chars.Count; k++) {
			if (chars [k] == null) {
				chars.RemoveAt (k);
				// Stepping k back after RemoveAt keeps the shifted next element from being
				// skipped.
				k--;
			} else {
				if (Vector3.Distance (chars [k].position, Camera.main.transform.position) > dist) {
					if (chars [k] != null) {
						Destroy (chars [k].gameObject);
					}
					chars.RemoveAt (k);
					k--;
				}
			}
		}
	}
}
