using UnityEngine;

public static class GTAUtility
{
	/// <summary>
	/// True when the point is in front of the camera and inside its viewport.
	/// </summary>
	public static bool TransformInViewport(Transform t, Camera cam)
	{
		Vector3 p = cam.WorldToViewportPoint(t.position);
		return p.z > 0 && p.x >= 0 && p.x <= 1 && p.y >= 0 && p.y <= 1;
	}
}
