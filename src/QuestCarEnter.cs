/*
 * Points the first minimap mark that has no target at this object. Once the main camera has an
 * enabled CameraFollowCar, it frees the mark, advances QuestSystem and removes itself.
 */
using UnityEngine;

public class QuestCarEnter : MonoBehaviour {
	MiniMapMark mark;
	// Use this for initialization
	void Start () {
		foreach(MiniMapMark m in GameObject.FindObjectsOfType<MiniMapMark>())
			if(m.target == null)
			{
				m.target = transform;
				mark = m;
				break;
			}
	}
	
	// Update is called once per frame
	void Update () {
		if(Camera.main&&Camera.main.GetComponent<CameraFollowCar>()&&Camera.main.GetComponent<CameraFollowCar>().enabled)
		{
			mark.target = null;
			QuestSystem.inst.QuestComplite();
			Destroy(this);
		}
	}
}
