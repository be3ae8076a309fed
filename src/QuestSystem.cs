/*
 * Drives a linear quest chain. Progress, loaded from PlayerPrefs, selects which cutscene prefab
 * Work spawns, and each finished step calls QuestComplite to increment it and spawn the next.
 * Cutscenes switch the player off and back on through these methods, and switching on itself
 * completes a step. Progress is saved only at 3 and at end_progress.
 */
using UnityEngine;

public partial class QuestSystem : MonoBehaviour {
	private IOneQuest curQuest;
	private GameObject userUI=null;
	public Transform[] catScene;
	public int End_progress {
		get { return end_progress; }
	}
	private int end_progress=9;
	public int progress;
	public Transform cameraMain;
	private Transform playerMain;
	public static QuestSystem inst;
	// Use this for initialization
	void Start () {
		progress = PlayerPrefs.GetInt("QuestSystemProgress");
		userUI = GameMenu.Instance.userPanel.transform.GetChild(0).gameObject;
		userUI.SetActive(false);
		inst = this;
		cameraMain = Camera.main.transform;
		playerMain = CharParameters.inst.transform;
		PlayerSwitchOff();

		Work();
	}

	public void PlayerSwitchOff()
	{
		playerMain.gameObject.SetActive(false);
		userUI.SetActive(false);
	}

	public void PlayerSwitchOn()
	{
		cameraMain.gameObject.SetActive(true);
		playerMain.gameObject.SetActive(true);
		userUI.SetActive(true);
		QuestComplite();
	}

	public void PlayerSwitchOnInPos(Transform pos)
	{
		PlayerSwitchOn();
		if(pos!=null)
		{
			playerMain.position = pos.position;
			playerMain.rotation = pos.rotation;
		}
	}

	public void QuestComplite()
	{
		// For example, progress 2 becomes 3: it is saved, then Work spawns catScene[2].
		progress++;
		AchievementsManager.AddProgress("1",progress);
		if( progress==3 || progress == end_progress )
		{
			PlayerPrefs.SetInt("QuestSystemProgress",progress);
			if( progress == end_progress )
			{
				// At end_progress the last cutscene is spawned and Work is skipped, which ends the
				// chain.
				Instantiate( catScene[catScene.Length-1] );
				return;
			}
		}
		Work();
	}
	
	void Work()
	{
		// Reached only when the saved progress is already end_progress at Start: the final
		// cutscene plays again.
		if(progress == end_progress)
		{
			Instantiate (catScene[catScene.Length-1]);
			return;
		}
		// Each value spawns one fixed catScene entry; progress 1 spawns nothing.
		if(progress == 0)
			Instantiate (catScene[0]);
		if(progress == 2)
			Instantiate (catScene[1]);
		if(progress == 4)
			Instantiate (catScene[3]);
		if(progress == 5)
			Instantiate (catScene[4]);
		if(progress == 6)
			Instantiate (catScene[5]);
		if(progress == 7)
			Instantiate (catScene[6]);
		if(progress == 8)
			Instantiate (catScene[7]);
		if(progress == 3)
			Instantiate (catScene[2]);
	}
}
