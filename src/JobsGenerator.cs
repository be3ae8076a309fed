/*
 * Published as inst; Complete marks as a success the first BaseQuest that FindObjectOfType
 * returns.
 */
using UnityEngine;

public class JobsGenerator : MonoBehaviour {
	public static JobsGenerator inst;

	void Awake () {
		inst = this;
	}

	public void Complete () {
		FindObjectOfType<BaseQuest>().Completed(true);
	}
}
