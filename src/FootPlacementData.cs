using UnityEngine;

public class FootPlacementData : MonoBehaviour {
	/// <summary>
	/// 0: no ground in reach, 1: on the ground, 2: the ground is above the foot.
	/// </summary>
	public int onGraund;
	public float footWeight = 1;
	public float offset = 0.2f;

	void FixedUpdate () {
		// Cast from offset above the foot down to offset below it.
		RaycastHit hit;
		if (Physics.Raycast(transform.position + Vector3.up * offset, Vector3.down, out hit, offset * 2))
			onGraund = hit.point.y > transform.position.y ? 2 : 1;
		else
			onGraund = 0;
	}

	public float GetCurrentFootWeight () {
		return footWeight;
	}
}
