/*
 * The end-of-round screen, published as Instance. OnEnd hides the user panel, shows the end panel
 * and fills whichever result texts are set. Replay, wired to replayButton in Start, swaps the
 * panels back and raises OnReplaySuccess.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameMenu : MonoBehaviour {
	public static GameMenu Instance;

	public GameObject userPanel;
	public GameObject endPanel;
	public Text resultText;
	public Text goldText;
	public Text xpText;
	public Text placeText;
	public Button replayButton;

	public event System.Action OnReplaySuccess;

	void Awake () {
		Instance = this;
	}

	/// <summary>
	/// replayButton must be assigned before Start runs, or this throws.
	/// </summary>
	void Start () {
		replayButton.onClick.AddListener(Replay);
	}

	public void OnEnd (bool success, int gold, int xp, int place) {
		userPanel.SetActive(false);
		endPanel.SetActive(true);
		if (resultText)
			resultText.text = success ? "Success" : "Failed";
		if (goldText)
			goldText.text = gold.ToString();
		if (xpText)
			xpText.text = xp.ToString();
		if (placeText)
			placeText.text = place.ToString();
	}

	void Replay () {
		endPanel.SetActive(false);
		userPanel.SetActive(true);
		if (OnReplaySuccess != null)
			OnReplaySuccess();
	}
}
