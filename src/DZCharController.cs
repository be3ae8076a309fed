/*
 * Drives a root-motion character whose rigidbody gravity depends on the onGraund values of its
 * first two FootPlacementData children. Gravity is off while both values are nonzero and on
 * otherwise.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]

[RequireComponent(typeof(CapsuleCollider))]
public class DZCharController : MonoBehaviour {

	Animator m_Animator; 
	Rigidbody m_Rigidbody;
	FootPlacementData[] foots;
	bool bothLegOnGrTrigger;
	float graunDetectOffset = 1.0f;
	
	// Use this for initialization
	void Start () {

	
		// FixedUpdate reads the first two entries, so at least two must exist among the children.
		foots = this.GetComponentsInChildren<FootPlacementData>();
		m_Animator = GetComponentInChildren<Animator>();
		m_Rigidbody = GetComponent<Rigidbody>();

		m_Animator.applyRootMotion = true;
	}

	void FixedUpdate(){
		if (foots[0].onGraund != 0 && foots[1].onGraund != 0){
			// When both values are 2, the body rises at 0.1 units per second. Any other nonzero
			// pair holds it still.
			if (foots[0].onGraund == 2 && foots[1].onGraund == 2)
			{
				m_Rigidbody.velocity = Vector3.up * 0.1f;
			}
			else{
				m_Rigidbody.velocity = Vector3.zero;
			}

			m_Rigidbody.useGravity = false;
		}else
		if (foots[0].onGraund == 0 || foots[1].onGraund == 0 ){
			m_Rigidbody.useGravity = true;
		}
			
	}

	void FixedUpdate1 () {
		print(foots.Length);
		print(foots[0].GetCurrentFootWeight());
		print(foots[1].GetCurrentFootWeight());

		Debug.DrawLine(transform.position+transform.up*graunDetectOffset, transform.position+transform.up*graunDetectOffset-transform.up*graunDetectOffset);

		RaycastHit hit;
		if (Physics.Raycast(transform.position+transform.up*graunDetectOffset, (-transform.up), out hit,graunDetectOffset+0.05f, 1<<0)){
			Vector3 point = hit.point;

			Vector3 velocity = -transform.position + point;
			float correctionScale = 3;

			if (velocity.magnitude * correctionScale > Time.fixedDeltaTime){
				m_Rigidbody.velocity = (velocity * correctionScale);
			}
			else {
				transform.position = point;
				m_Rigidbody.velocity = Vector3.zero;
			}
			m_Rigidbody.useGravity = false;
		}
		else{
			m_Rigidbody.useGravity = true;
		}
		
	}
	/// <summary>
	/// Applies the animator's per-frame movement and turn to this object's transform.
	/// </summary>
	public void OnAnimatorMove () {
		transform.position += m_Animator.deltaPosition;
		transform.rotation *= m_Animator.deltaRotation;
	}
}
