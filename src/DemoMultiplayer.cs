/*
 * Draws four debug buttons each GUI pass: one asks the Users singleton to update the fake top for
 * the DAY period, two open and close the leaderboard panel, and one fetches a random name and logs
 * it.
 */
using Multiplayer;
using UnityEngine;

public class DemoMultiplayer : MonoBehaviour {
	public Users.Period periodTop = Users.Period.DEBUG;
	public int countTop = 10;
	private string username = string.Empty;
	private void Start () {
		
	}
	
	private void Update () {
		
	}

	void OnGUI () {
		if (GUILayout.Button("Change Top"))
		{
			Users.Instance.ChangeTop (Users.Period.DAY);
		}
		if (GUILayout.Button("Show Leaderboard"))
		{
			MultiplayerPanel.ShowLeaderboard();
		}
		if (GUILayout.Button("Close Leaderboard"))
		{
			MultiplayerPanel.CloseLeaderBoard();
		}
		if (GUILayout.Button("Get Random name"))
		{
			username = Users.Instance.GetPlayer();
			Debug.Log(username);
		}
	}
}
