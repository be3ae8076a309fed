/*
 * Completes the quest on this object, or else on its parent, when a CinimaTrigger registered at
 * enable time fires OnShowCinima; triggers enabled later are not subscribed.
 */
using UnityEngine;

public class CinimaJob : MonoBehaviour {

	void OnEnable()
	{
		foreach (CinimaTrigger cinima in CinimaTrigger.listCinimas)
		{
			cinima.OnShowCinima.AddListener(OnShowCinima);
		}
	}

	void OnDisable()
	{
		foreach (CinimaTrigger cinima in CinimaTrigger.listCinimas)
		{
			cinima.OnShowCinima.RemoveListener(OnShowCinima);
		}
	}

	void OnShowCinima()
	{
		if (GetComponent<BaseQuest>())
		{
			GetComponent<BaseQuest>().Completed(true);
		}
		else 
		{
			GetComponentInParent<BaseQuest>().Completed(true);
		}
	}
}
