/*
 * Builds a quest offer dialog from the "GTADialogWindow" prefab in Resources, brings its canvas to
 * the front through UIManager, and fills in the title, description and rewards. Each call creates
 * a new window. A button is shown only when its handler is given. Either button first runs its
 * handler and then closes the window, which unregisters the canvas and destroys the window object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class GTADialogWindow : MonoBehaviour
{
    public delegate void AcceptHadler();
    public delegate void DiscardHandler();

    public Button acceptButton = null;
    public Button discardButton = null;
    public Text expText = null;
    public Text goldText = null;
    public Text titleText = null;
    public Text descrText = null;

    public static GTADialogWindow Show(string title, string descr, int goldAward, int xpAward, AcceptHadler OnAccept = null, DiscardHandler OnDiscard = null)
    {
        var window = Resources.Load<GTADialogWindow>("GTADialogWindow");
        var win = Instantiate(window);
        UIManager.SetToFront(win.GetComponent<Canvas>());
		win.transform.localScale = Vector3.one;
        win.transform.SetAsLastSibling();
        // A null handler hides its button, so a window with neither handler has no way to close
        // itself.
        win.discardButton.gameObject.SetActive(OnDiscard != null);
        win.acceptButton.gameObject.SetActive(OnAccept != null);
        win.acceptButton.onClick.AddListener(
            () => 
            {
                // The handler runs before Close, while the window still exists.
                if (OnAccept != null)
                    OnAccept();
                win.Close();
            }
        );
        win.discardButton.onClick.AddListener(
            () =>
            {
                if (OnDiscard != null)
                    OnDiscard();
                win.Close();
            }
        );
        win.descrText.text = descr;
        win.titleText.text = title;
        win.goldText.text = goldAward.ToString();
        win.expText.text = xpAward.ToString();

        return win;
    }

    void Close()
    {
        // The canvas is removed from UIManager before destroying, matching the SetToFront call
        // made in Show.
        UIManager.Remove(GetComponent<Canvas>());
        Destroy(gameObject);
    }
}
