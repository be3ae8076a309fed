/*
 * Publishes itself as inst; KilledPeople reads and writes its PlayerPrefs key directly, with no
 * cached copy.
 */
using UnityEngine;

public class Dostizhenia : MonoBehaviour {
	public static Dostizhenia inst;

	public int KilledPeople {
		get { return PlayerPrefs.GetInt("KilledPeople"); }
		set { PlayerPrefs.SetInt("KilledPeople", value); }
	}

	void Awake () {
		inst = this;
	}
}
