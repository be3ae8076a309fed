/*
 * Start shows an optional quest UI under the quest panel and points the first free minimap mark
 * here. When something with CharParameters enters the trigger, it frees the mark, removes the UI,
 * advances QuestSystem and destroys itself.
 */
using UnityEngine;

public class QuestMoveToPoint : MonoBehaviour {
	MiniMapMark mark;
	public GameObject QuestUI=null;
	GameObject curUi=null;
	// Use this for initialization
	void Start () {
		GameObject uiF=GameObject.Find("QuestPanel");
		if(QuestUI)
			curUi=GameObject.Instantiate(QuestUI);
		if(curUi)
			curUi.transform.SetParent(uiF.transform);
		foreach(MiniMapMark m in GameObject.FindObjectsOfType<MiniMapMark>())
			if(m.target == null)
			{
				m.target = transform;
				mark = m;
				break;
			}
	}

	void OnTriggerEnter(Collider c)
	{
		if(c.GetComponent<CharParameters>())
		{
			mark.target = null;
			if(curUi)
				Destroy(curUi);
			QuestSystem.inst.QuestComplite();
			Destroy(gameObject);
		}
	}
}
