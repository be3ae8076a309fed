/*
 * On start, sets up a web view with screen-scaled margins that logs JavaScript messages, then
 * loads a remote page with the bundle id and app URL as query values; the back button loads the
 * Menu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SOLDEDEXWebView : MonoBehaviour
{
    public WebViewObject wvo;

    void Start() {
		var margin_x = (int)(Screen.width * 0.01f);
		// Integer math gives 70 pixels per 720 of screen height, e.g. 105 on a 1080-pixel screen.
		var margin_y = Screen.height * 70 / 720;
		wvo.Init((msg) => { Debug.Log(string.Format("CallFromJS[{0}]", msg)); }, false);
		wvo.SetMargins(margin_x, margin_y, margin_x, margin_x + (int)(UIManager.Instance.bannerHeight / UIManager.Instance.ScreenSizeDelta));
		wvo.SetVisibility(true);
		reload();
	}

    void Update() {
    }

    public void reload()
    {
		wvo.LoadURL("http://lottery.example/lottery?app_key=" + Application.bundleIdentifier + "&self_url=" + GetAppUrl());
    }

	private string GetAppUrl()
	{
		return AppInfo.Instance.AppUrl;
	}

	public void BackButton_OnClick()
    {
		SceneManager.LoadScene("Menu");
    }
}
