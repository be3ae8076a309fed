// Stand-in for the standard assets' third-person character and its user control: it walks its
// Rigidbody at a steady speed, and a knock-down stops it for a second.
using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
	public class ThirdPersonCharacter : MonoBehaviour
	{
		public float walkSpeed = 2;
		bool standing = true;

		public void Move(Vector3 move, bool crouch, bool jump)
		{
			if (!standing)
				return;
			Rigidbody body = GetComponent<Rigidbody>();
			Vector3 flat = new Vector3(move.x, 0, move.z);
			body.velocity = flat * walkSpeed + Vector3.up * body.velocity.y;
			if (flat != Vector3.zero)
				transform.rotation = Quaternion.LookRotation(flat);
		}

		public void SetIsStandable(bool standable)
		{
			standing = standable;
			if (!standable)
				Invoke("StandUp", 1f);
		}

		void StandUp()
		{
			standing = true;
		}
	}

	public class ThirdPersonUserControl : MonoBehaviour
	{
	}
}
