/*
 * Once its FixedJoint is gone, spawns the fountain prefab and removes this script.
 */
using UnityEngine;

public class Gidrant : MonoBehaviour {
	public Transform fontan;
	void Start () {
	
	}
	void Update () {
		if(GetComponent<FixedJoint>()==null){
			Instantiate(fontan,transform.position,fontan.rotation);
			Destroy(this);
		}
	}
}
