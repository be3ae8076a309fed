/*
 * Acts as the race finish trigger: the player's car arriving wins the quest, and the rival car
 * from the start point arriving loses it.
 */
using UnityEngine;

public class QuestRaceFinishPoint : MonoBehaviour {

    public QuestRaceStartPoint start = null;
	// Use this for initialization
	void Start ()
    {
    }

    void OnTriggerEnter(Collider c)
    {
        // The player's car is the RCC_Camera's playerCar, compared with the root of whatever
        // entered.
        if (Camera.main.transform.root.GetComponent<RCC_Camera>() && Camera.main.transform.root.GetComponent<RCC_Camera>().enabled && Camera.main.transform.root.GetComponent<RCC_Camera>().playerCar.Equals(c.transform.root))
        {
            // FindObjectOfType takes whichever active BaseQuest it finds first.
            FindObjectOfType<BaseQuest>().Completed(true);
        }

        if(start.car_t != null && c.transform.root.Equals(start.car_t))
        {
            FindObjectOfType<BaseQuest>().Completed(false);
        }
    }
}
