using UnityEngine;

/// <summary>
/// Has no behaviour; it only marks an object.
/// </summary>
public class ShowLogotipCatScene : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
