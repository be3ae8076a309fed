/*
 * Runs a timed cutscene: Start hides the user panel, switches the player off, mutes the music and
 * parents an optional quest UI copy under the quest panel. Stop undoes this, hands the player back
 * through QuestSystem and destroys the cutscene.
 */
using UnityEngine;

public class CatSceneLife : MonoBehaviour {

	public float timeLife = 28;
	float startTime;
	public static CatSceneLife inst;

	public GameObject QuestUI=null;
	GameObject curUi=null;

	// Use this for initialization
	void Start ()
	{
		// A negative time skips all setup, and Stop then also skips the restore step.
		if(timeLife<0)
		{
			Stop();
			return;
		}
		startTime = Time.time;
		if(GameMenu.Instance)
		{
			GameMenu.Instance.userPanel.SetActive(false);
		}
		if( QuestSystem.inst )
		{
			QuestSystem.inst.PlayerSwitchOff();
		}
		
		GameObject uiF=GameObject.Find("QuestPanel");
		GameObject.Find("MMusic").GetComponent<AudioSource>().enabled=false;
		if(QuestUI)
			curUi=GameObject.Instantiate(QuestUI);
		if(curUi)
			curUi.transform.SetParent(uiF.transform);
		inst=this;
	}
	public void Stop()
	{
		if(timeLife>=0)
		{
			GameMenu.Instance.userPanel.gameObject.SetActive(true);
			GameObject.Find("MMusic").GetComponent<AudioSource>().enabled=true;
			if( GetComponentInChildren<PlayerPosMarker>() )
				QuestSystem.inst.PlayerSwitchOnInPos(GetComponentInChildren<PlayerPosMarker>().transform);
			else
				QuestSystem.inst.PlayerSwitchOnInPos(null);
		}
		// Children marked to survive are detached first, so the Destroy below leaves them in the
		// scene.
		foreach(DontDestroyCatSceneObject o in GetComponentsInChildren<DontDestroyCatSceneObject>())
		{
			o.transform.SetParent(null);
		}
		Destroy(gameObject);
		if(curUi)
			Destroy(curUi);
	}
	// Update is called once per frame
	void Update ()
	{
		if(Time.time>startTime+timeLife)
			Stop ();
	}
}
