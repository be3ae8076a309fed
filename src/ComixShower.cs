using UnityEngine;

/// <summary>
/// Shows the comic object on start; Instance points to the latest ComixShower woken.
/// </summary>
public class ComixShower : MonoBehaviour {
	public GameObject comix;
	public static ComixShower Instance;

	void Awake()
	{
		Instance = this;
	}

	// Use this for initialization
	void Start () 
	{
		ShowComix();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	void ShowComix()
	{
		comix.SetActive(true);
	}
}
