/*
 * Runs one live quest: a countdown that reports failure when it runs out, and a Completed call
 * that other scripts make to report the result. Both paths hand the result to GTAQuestSystem and
 * destroy the quest object. On success it pays out gold and XP and overlays an optional ending
 * comic on the game menu's user panel.
 */
using UnityEngine;
using System.Xml.Serialization;
using UnityEngine.UI;

public class BaseQuest : MonoBehaviour
{
    public int enames;
    public string name = "test";
    public string descr = "test";
    public string ending_text = "test";
    public int gold;
    public int xp;
    public Sprite icon;
    public float time = 100;
    public Transform endingComix = null;

    float startTime;
	// Use this for initialization
	void Start ()
    {
        // The starting time is captured once, so a quest whose time is 0 or less never times out;
        // with time = 100 it fails about 100 seconds after it spawns.
        startTime = time;
    }
	
	// Update is called once per frame
	void Update ()
    {
	    if(startTime > 0)
	    {
	        time -= Time.deltaTime;
            if(time < 0)
            {
                GTAQuestSystem.inst.QuestCompletedInter(false);
                Destroy(gameObject);
            }
	    }
	}

    public void Completed(bool vol)
    {
        GTAQuestSystem.inst.QuestCompletedInter(vol);
        Destroy(gameObject);
        // Destroy is deferred until the end of the frame, so the rewards below are still paid
        // after the result has been reported.
        if (vol)
        {
            AchievementsManager.AddGold(gold);
            if(xp > 0)
                AchievementsManager.AddXP(xp);

            if (endingComix)
            {
                var endingComix_inst = Instantiate(endingComix);
                endingComix_inst.SetParent(GameMenu.Instance.userPanel.transform);
				endingComix_inst.GetComponent<RectTransform>().localScale = Vector3.one;
                var rect = endingComix_inst.GetComponent<RectTransform>();
                // Zero offsets stretch the comic to fill its parent panel.
                rect.offsetMax = Vector2.zero;
                rect.offsetMin = Vector2.zero;
            }
        }
    }

    void Work()
    {
    }
}
