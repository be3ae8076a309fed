/*
 * On button click, activates one panel and deactivates another, each only if assigned, then sets
 * the global Time.timeScale.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowPanel : MonoBehaviour {
	public GameObject showPanel;
	public GameObject hidePanel;
	public float timeScaleTarget = 1;

	// Use this for initialization
	void Start () {
        GetComponent<Button>().onClick.AddListener(Click);
	}

    private void Click()
    {
		if (showPanel)
		{
			showPanel.SetActive(true);
		}
		if (hidePanel)
		{
			hidePanel.SetActive(false);
		}
		Time.timeScale = timeScaleTarget;
    }

}
