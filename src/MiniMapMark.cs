using UnityEngine;

/// <summary>
/// Pooled minimap marker: it stands above its target for the minimap camera and shows only while
/// it has one.
/// </summary>
public class MiniMapMark : MonoBehaviour {
	public Transform target;
	public float height = 50;

	void LateUpdate () {
		if (target)
			transform.position = target.position + Vector3.up * height;
		Renderer r = GetComponent<Renderer>();
		if (r)
			r.enabled = target != null;
	}
}
