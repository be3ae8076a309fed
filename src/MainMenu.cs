/*
 * PlayGame unpauses time before loading gameScene, so the game does not start frozen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour {
	public static MainMenu Instance;
	public string gameScene = "Game";

	void Awake () {
		Instance = this;
	}

	public void PlayGame () {
		AppInfo.Instance.Pause = false;
		SceneManager.LoadScene(gameScene);
	}
}
