/*
 * Builds a waypoint graph: each waypoint keeps outgoing links and draws them as gizmos outside
 * play mode, and at runtime GetNext picks one link at random.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class CarWayPoint : MonoBehaviour {
	public List<CarWayPoint> list_otm = new List<CarWayPoint>();
	[ContextMenu("Clone")]
	void CloneWaypoint () {
		// Instantiate copies the link list too, so the copy's list is cleared and only this
		// waypoint links to the new sibling.
		CarWayPoint g=Instantiate (this, transform.position, transform.rotation);
		g.list_otm.Clear ();
		list_otm.Add (g);
		g.transform.SetParent (transform.parent);
		g.gameObject.name="Waypoint";
	}
	void OnDrawGizmos () {
        if (Application.isPlaying) return;

        Gizmos.color = new Color (1, 1, 1, 0.5f);
        Gizmos.DrawCube (transform.position, Vector3.one * 5f);
		if (list_otm.Count>0) {
			for (int i=0; i<list_otm.Count; i++) {
				if (list_otm [i] == null) {
					return;
				}
				Gizmos.color=Color.green;

				Vector3 a = transform.position + Vector3.up;
				Vector3 b = list_otm [i].transform.position + Vector3.up;
				Gizmos.DrawLine(a,b);
				Gizmos.color=Color.blue;
				Vector3 A = b - a;
				float m = A.magnitude;
				Vector3 n = A / m;
				// The blue cube sits 3 units short of the target and marks the link's direction.
				Gizmos.DrawCube (b - n * 3, Vector3.one);
			}
		}
	}
	public CarWayPoint GetNext () {
        // Random.Range with ints excludes the upper bound, so every link can be picked.
        return this.list_otm[Random.Range(0, this.list_otm.Count)];
	}
}
