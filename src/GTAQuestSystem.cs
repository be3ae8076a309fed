/*
 * Schedules quests through a static singleton. Every questInterval seconds without a pending
 * quest, PreperQuest picks the story quest at the saved "CurQuest" index, or a random quest once
 * the story list is used up. It copies that quest's data into static fields and raises
 * OnQuestAvailable, which OfferQuest shows as a dialog. Accepting spawns the quest prefab, while
 * declining clears it and restarts the timer. A finished BaseQuest reports to QuestCompletedInter,
 * which advances the index on success, restarts the timer and raises OnQuestCompleted.
 */
using System;
using UnityEngine;

public class GTAQuestSystem : MonoBehaviour
{
    /// <summary>
    /// These static copies of the offered or running quest's data are what the dialog reads; time
    /// and enemies are refreshed every frame.
    /// </summary>
    public static float curQuestTime = 0;
    public static int curQuestEnemies = 0;
    public static string curQuestName = string.Empty;
    public static string curQuestDescr = string.Empty;
    public static string curQuestEndingText = string.Empty;

    //quest cur add info
    public static int curGoldAd = 0;
    public static int curXPAd = 0;
    public static Sprite curQuestIcon;


    public static void AcceptQuest()
    {
        inst.AcceptIter();
    }

    public static void DeclineQuest()
    {
        // Clearing curQuest lets Update start counting toward the next offer.
        inst.curQuest = null;
        questTimeStamp = Time.time;
        questIsReady = false;
    }

	public BaseQuest[] quests = null;
    public BaseQuest[] randomQuests = null;
	/// <summary>
	/// Holds the prefab template from offer until accept, then the spawned instance.
	/// </summary>
	private BaseQuest curQuest = null;

    public static GTAQuestSystem inst = null;
    public static event Action OnQuestAvailable = null;
    public static event Action OnQuestStarted = null;
    public static event Action<bool> OnQuestCompleted = null;

    private static float questTimeStamp = 0;
    private static bool questIsReady = false;

    public float questInterval = 12;
	// Use this for initialization
	void Start ()
    {
        inst = this;
        questTimeStamp = Time.time;
        questIsReady = false;
        // Removing before adding keeps OfferQuest subscribed only once to the static event, even
        // if Start runs more than once.
        OnQuestAvailable -= OfferQuest;
        OnQuestAvailable += OfferQuest;
    }

    static void OfferQuest()
    {
        GTADialogWindow.Show(curQuestName, curQuestDescr, curGoldAd, curXPAd, AcceptQuest, DeclineQuest);
    }
	
    void Update()
    {
        // After a quest finishes, its destroyed instance tests false here, so scheduling resumes.
        if (curQuest)
        {
            curQuestTime = curQuest.time;
            curQuestEnemies = curQuest.enames;
        }
        else
        {
            // While an offer waits for an answer, questIsReady blocks a second one.
            if (!questIsReady && Time.time > questTimeStamp + questInterval)
            {
                PreperQuest();
            }
        }
    }
    void AcceptIter()
    {
        // The template is replaced by a live clone, so the quest runs on its own copy of the
        // prefab.
        curQuest = Instantiate(curQuest.gameObject, Vector3.zero, new Quaternion()).GetComponent<BaseQuest>();
        if (OnQuestStarted != null)
            OnQuestStarted();
    }

    public int GetProgress()
    {
        // This counts quests won, because only successes advance it; it is 0 when nothing has been
        // saved.
        return PlayerPrefs.GetInt("CurQuest");
    }

    public void QuestCompletedInter(bool result)
    {
        if (result)
        {
            // A failure leaves the index unchanged, so the same story quest is offered again.
            PlayerPrefs.SetInt("CurQuest", PlayerPrefs.GetInt("CurQuest") + 1);
            AchievementsManager.AddProgress("quests", 1);
        }

        questTimeStamp = Time.time;
        questIsReady = false;

        if (OnQuestCompleted != null)
            OnQuestCompleted(result);
    }

    void PreperQuest()
    {
        // The timer is reset first, so an early return below retries after another full interval.
        questTimeStamp = Time.time;

        var curQuestIndex = PlayerPrefs.GetInt("CurQuest");
        // With 3 story quests, index 3 is past the last one (2) and a random quest is chosen,
        // provided any random quests exist.
        if(curQuestIndex > quests.Length-1 && randomQuests != null && randomQuests.Length > 0)
        {
            curQuest = randomQuests[UnityEngine.Random.Range(0, randomQuests.Length)];
            curQuestName = curQuest.name;
            curQuestDescr = curQuest.descr;
            curQuestEndingText = curQuest.ending_text;
            curQuestTime = curQuest.time;
            curQuestEnemies = curQuest.enames;
            curQuestIcon = curQuest.icon;
            curGoldAd = curQuest.gold;
            curXPAd = curQuest.xp;

            questIsReady = true;


            if (OnQuestAvailable != null)
                OnQuestAvailable();

            return;
        }


        // When no quest can be chosen, questIsReady stays false and the check repeats every
        // interval.
        if (quests == null || curQuestIndex < 0 || curQuestIndex > quests.Length-1 || quests[curQuestIndex] == null)
        {
            return;
        }

		curQuest = quests[curQuestIndex];
        curQuestName = quests[curQuestIndex].name;
        curQuestDescr = quests[curQuestIndex].descr;
        curQuestEndingText = quests[curQuestIndex].ending_text;
        curQuestTime = quests[curQuestIndex].time;
        curQuestEnemies = quests[curQuestIndex].enames;
        curQuestIcon = quests[curQuestIndex].icon;
        curGoldAd = quests[curQuestIndex].gold;
        curXPAd = quests[curQuestIndex].xp;

        questIsReady = true;


        if (OnQuestAvailable != null)
            OnQuestAvailable();
    }
}
