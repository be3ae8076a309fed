/*
 * Each physics step, while fighting is on and a target exists, walks the character straight at the
 * target on the ground plane; SetAttakedTarged sets both.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class AIChar : MonoBehaviour {
	public Transform target;
	public bool fighting;

	public void SetAttakedTarged (Transform t) {
		target = t;
		FightingOn();
	}

	public void FightingOn () {
		fighting = true;
	}

	void FixedUpdate () {
		if (fighting && target) {
			Vector3 move = target.position - transform.position;
			move.y = 0;
			GetComponent<ThirdPersonCharacter>().Move(move.normalized, false, false);
		}
	}
}
