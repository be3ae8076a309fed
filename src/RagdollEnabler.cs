using UnityEngine;

public class RagdollEnabler : MonoBehaviour {
	public void ActivateRagdoll () {
		foreach (Rigidbody body in GetComponentsInChildren<Rigidbody>()) {
			body.isKinematic = false;
			Collider c = body.GetComponent<Collider>();
			if (c)
				c.enabled = true;
		}
	}
}
