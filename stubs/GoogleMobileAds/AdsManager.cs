// Stand-in for the game's ad service: it shows no ad and only counts the interstitials asked for.
using UnityEngine;

public class AdsManager : MonoBehaviour
{
	public static AdsManager Instance;
	public int InterstitialsShown;

	void Awake()
	{
		Instance = this;
	}

	public void ShowInterstitial()
	{
		InterstitialsShown++;
	}
}
