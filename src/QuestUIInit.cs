using UnityEngine;

/// <summary>
/// Stretches an instantiated UI panel to fill its new parent, which can leave odd scale and
/// offsets.
/// </summary>
public class QuestUIInit : MonoBehaviour {

	// Use this for initialization
	void Start () {
		transform.localScale = Vector3.one;
		GetComponent<RectTransform>().offsetMax = Vector2.zero;
		GetComponent<RectTransform>().offsetMin = Vector2.zero;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
