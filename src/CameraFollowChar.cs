/*
 * Each LateUpdate places the camera distance behind and height above the hero in play,
 * CharParameters.inst, facing it; Awake publishes the camera as inst.
 */
using UnityEngine;

public class CameraFollowChar : MonoBehaviour {
	public static CameraFollowChar inst;
	public float distance = 5;
	public float height = 2;

	void Awake () {
		inst = this;
	}

	void LateUpdate () {
		Transform hero = CharParameters.inst.transform;
		transform.position = hero.position - hero.forward * distance + Vector3.up * height;
		transform.LookAt(hero.position);
	}
}
