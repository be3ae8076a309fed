/*
 * A two-button prompt wired in Start: the view button raises OnViewCinima and then destroys the
 * prompt, while the close button only destroys it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UICinimaMessage : MonoBehaviour {
	public UnityEvent OnViewCinima;
	public Button viewButton;
	public Button closeButton;

	void Start () {
		viewButton.onClick.AddListener(View);
		closeButton.onClick.AddListener(Close);
	}

	void View () {
		OnViewCinima.Invoke();
		Close();
	}

	void Close () {
		Destroy(gameObject);
	}
}
