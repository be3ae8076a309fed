/*
 * Controls a character-selection UI that is created on first use. ShowStatic and CloseStatic first
 * find an instance already in the scene or clone one from a Resources prefab. Show brings the
 * canvas to the front, pauses the app and opens the selection window. Close hides all three
 * windows and removes the canvas from UIManager. After each Show* method exactly one of the three
 * windows is active. Escape closes the menu, but only while UIManager reports its canvas as the
 * top window.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;



/// <summary>
/// Managers select character.
/// </summary>
public class ManagerSelectCharacter : MonoBehaviour
{
#region static

	/// <summary>
	/// Joined with PREFAB_NAME by Path.Combine to form the Resources path Init loads when no
	/// instance exists in the scene.
	/// </summary>
	private const string PATH_TO_PREFAB = "ManagerSelectCharacter";
	private const string PREFAB_NAME = "ManagerSelectCharacter";
	/// <summary>
	/// Assigned only by Init, so it stays null until ShowStatic or CloseStatic first runs.
	/// </summary>
	private static ManagerSelectCharacter instance;

#endregion

#region public

	/// <summary>
	/// Tracks the last ChangeState call; NOVIS is the hidden state that Close sets.
	/// </summary>
	public ManagerSelectCharacterState state = ManagerSelectCharacterState.NOVIS;
	public RectTransform SelectCharWindow;
	public RectTransform CharacterStatsWindow;
	public RectTransform CharacterShopWindow;
	
	// for debug	
	public Text debugLog;

#endregion

#region priavate

	private Canvas canvas;

#endregion

	/// <summary>
	/// The canvas must sit on the same GameObject; Show, Close and Update all hand it to UIManager.
	/// </summary>
	private void Awake() {
		canvas = GetComponent<Canvas>();
	}

	public void Show() {
		UIManager.SetToFront(canvas);
		ChangeState(ManagerSelectCharacterState.MAIN);
		AppInfo.Instance.Pause = true;
		// ChangeState(MAIN) already activated the selection window; this call also hides the stats
		// and shop windows.
		ShowSelectCharacter();
	}

	public void Login_OnbuttonClick() {
		
	}
	
	public void Close() {
		SelectCharWindow.gameObject.SetActive(false);
		CharacterStatsWindow.gameObject.SetActive(false);
		CharacterShopWindow.gameObject.SetActive(false);
		UIManager.Remove(canvas);
		ChangeState(ManagerSelectCharacterState.NOVIS);
	}

	public void StartGame(){
		// Close runs first, so the menu is hidden and off UIManager before MainMenu starts play.
		Close();
		MainMenu.Instance.PlayGame();
	}

#region windows

	/// <summary>
	/// Stores the chosen id on SelectCharacter, then shows the stats window rather than the
	/// selection window.
	/// </summary>
	public void ShowSelectCharacter(string id) {
		SelectCharacter.Instance.CurrentCharacter = id;
		SelectCharWindow.gameObject.SetActive(false);
		CharacterStatsWindow.gameObject.SetActive(true);
		CharacterShopWindow.gameObject.SetActive(false);
	}

	public void ShowSelectCharacter() {
		SelectCharWindow.gameObject.SetActive(true);
		CharacterStatsWindow.gameObject.SetActive(false);
		CharacterShopWindow.gameObject.SetActive(false);
	}

	public void ShowCharacterStats() {
		SelectCharWindow.gameObject.SetActive(false);
		CharacterStatsWindow.gameObject.SetActive(true);
		CharacterShopWindow.gameObject.SetActive(false);
	}

	public void ShowCharacterShop() {
		SelectCharWindow.gameObject.SetActive(false);
		CharacterStatsWindow.gameObject.SetActive(false);
		CharacterShopWindow.gameObject.SetActive(true);
	}

#endregion

	public void LogoutAndShowLoginWindow(){
	}

	private void UpdateCollectionUI() {
		
	}

	public bool isAccessOpen(string id) {
		return false;
	}

	private int GetIndexItem(string id) {
		return 0;
	}

	public static ManagerSelectCharacter Instance { get { return instance; } }
	public static void ShowStatic() {
		if (Instance == null) {
			Init();
		}
		Instance.Show();
	}

	public static void CloseStatic() {
		if (Instance == null) {
			Init();
		}
		Instance.Close();
	}

	/// <summary>
	/// Prefers an object already in the scene; otherwise loads the prefab and clones it, and the
	/// clone becomes the instance.
	/// </summary>
	private static void Init() {
		ManagerSelectCharacter menu = FindObjectOfType<ManagerSelectCharacter>();
		if (menu != null) {
			ManagerSelectCharacter.instance = menu;
		} else {
			menu = Resources.Load<ManagerSelectCharacter>(Path.Combine(PATH_TO_PREFAB, PREFAB_NAME));
			instance = Instantiate(menu);
		}
	}

	private void Update() {
		// Both conditions are needed, so Escape is ignored while another UIManager window is on
		// top.
		if (UIManager.isTopWindow(canvas) && Input.GetKeyDown (KeyCode.Escape)) {
			Close ();
		}
	}

	private void Start()
	{
	}

    private void ChangeState(ManagerSelectCharacterState state)
    {
        this.state = state;
        // Only the selection window follows the state: it is visible in MAIN and hidden otherwise,
        // while the other two windows keep their current visibility.
        SelectCharWindow.gameObject.SetActive(state == ManagerSelectCharacterState.MAIN);
        switch (state)
        {
            case ManagerSelectCharacterState.NOVIS:
                break;
            case ManagerSelectCharacterState.MAIN:
                UpdateCollectionUI();
                break;
        }
    }

	 public enum ManagerSelectCharacterState
    {
        NOVIS,
        MAIN
    }
}
