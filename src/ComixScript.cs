/*
 * Shows a comic strip once, as recorded in PlayerPrefs. Start pauses time and stops the music,
 * then either ends at once if the flag is set or shows the first page. Each mouse click advances a
 * page, and past the last sprite EndComix saves the flag, resumes time and music and destroys the
 * object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComixScript : MonoBehaviour {
	public GameObject back;
	public Image comixImage;
	public Text comixText;
	public Sprite[] comixSprites;
	public string[] comixTexts;
	int currentComixID;

	AudioSource music;

	bool comixShown;

	// Use this for initialization
	void Start ()
	{
		music = GameObject.Find ("MMusic").GetComponent<AudioSource>();
		music.Stop();
		Time.timeScale = 0;
		LoadComix();
		if (comixShown)
		{
			EndComix();
		}
		// Starting at -1 lets the increment in NextComix show page 0.
		currentComixID = -1;
		NextComix();
	}

	// Update is called once per frame
	void Update () 
	{
		if (Input.GetMouseButtonDown(0))
		{
			NextComix();
		}
	}

	void SaveComix()
	{
		int savedInt = comixShown ? 1 : 0;
		PlayerPrefs.SetInt ("ComisShown", savedInt);
	}

	void LoadComix()
	{
		comixShown = PlayerPrefs.GetInt ("ComisShown", 0) == 1;
	}			


	void NextComix()
	{
		currentComixID ++;
		if (currentComixID >= comixSprites.Length)
		{
			EndComix();
			return;
		}
		comixImage.sprite = comixSprites [currentComixID];
		comixText.text = XLocalization.Get(comixTexts[currentComixID]);
	}

	void EndComix()
	{
		comixShown = true;
		SaveComix();
		Time.timeScale = 1;
		music.Play();
		Destroy (this.gameObject);
	}

	public void ShowComix()
	{
		back.SetActive (true);
	}
}
