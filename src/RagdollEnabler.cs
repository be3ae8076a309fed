using UnityEngine;

public class RagdollEnabler : MonoBehaviour {
	public void ActivateRagdoll () {
		foreach (Rigidbody body in GetComponentsInChildren<Rigidbody>()) {
			// The character's own body, the one with its CharLife, is not a bone: its collider stays off.
			if (body.GetComponent<CharLife>())
				continue;
			body.isKinematic = false;
			Collider c = body.GetComponent<Collider>();
			if (c)
				c.enabled = true;
		}
	}
}
