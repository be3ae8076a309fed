/*
 * Counts down while a player character stands in this trigger and resets when the player leaves.
 * When the count drops below zero, the enclosing quest is marked as won. The remaining whole
 * seconds are shown on a TextMesh found under the parent, turned to face the camera.
 */
using UnityEngine;

public class HoldThePos : MonoBehaviour {

    public float time = 0;
    TextMesh tm;
    float maxTime = 0;
    bool stay = false;
	// Use this for initialization
	void Start () {
        maxTime = time;
        // The label is searched among the parent's children, not this object's own.
        tm = transform.parent.GetComponentInChildren<TextMesh>();
        if(tm)
        {
            tm.text = string.Empty;
        }
	}
	
	// Update is called once per frame
	void Update () {
	    if(stay)
        {
            time -= Time.deltaTime;
            if(time < 0)
            {
                // Completed destroys the quest object, along with this zone if it is a child of
                // it.
                GetComponentInParent<BaseQuest>().Completed(true);
            }
            if(tm)
            {
                // Truncated to whole seconds, so 4.7 shows "4".
                tm.text = string.Empty + (int)time;
                tm.transform.LookAt(Camera.main.transform);
                // LookAt aims the label's forward axis at the camera, and the 180 degree turn
                // flips it around.
                tm.transform.Rotate(transform.up, 180);
            }
        }
	}

    void OnTriggerEnter(Collider c)
    {
        if(c.GetComponent<CharParameters>())
        {
            stay = true;
        }
    }

    void OnTriggerExit(Collider c)
    {
        if (c.GetComponent<CharParameters>())
        {
            // Leaving restarts the full hold time rather than pausing it.
            time = maxTime;
            stay = false;
            if (tm)
            {
                tm.text = string.Empty;
            }
        }
    }
}
