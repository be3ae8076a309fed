using System.Collections.Generic;
using Multiplayer;
using UnityEngine;
using UnityEngine.UI;

public class MultiplayerPanel : MonoBehaviour {
	public GameObject panel;
	public Text listText;

	/// <summary>
	/// Lists the top best first, one line per entry: place, name, score and level. currentUsers is
	/// sorted ascending, so the list is read from its end; the real player takes the entry at
	/// their position.
	/// </summary>
	public static void ShowLeaderboard () {
		MultiplayerPanel view = FindObjectOfType<MultiplayerPanel>();
		List<User> users = Users.Instance.currentUsers;
		int playerPos = Users.Instance.GetCurrentPositionRealPlayer();
		List<string> lines = new List<string>();
		for (int i = users.Count - 1; i >= 0; i--) {
			if (i == playerPos)
				lines.Add(Line(users.Count - i, Users.NickNameRealUser, Users.ScoreRealUser, Users.LevelRealUser));
			else
				lines.Add(Line(users.Count - i, users[i].name, users[i].score, users[i].level));
		}
		view.listText.text = string.Join("\n", lines.ToArray());
		view.panel.SetActive(true);
	}

	public static void CloseLeaderBoard () {
		FindObjectOfType<MultiplayerPanel>().panel.SetActive(false);
	}

	static string Line (int place, string name, int score, int level) {
		return place + ". " + name + " " + score + " " + level;
	}
}
