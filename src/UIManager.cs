/*
 * Keeps a static stack of canvases that orders windows through sortingOrder, plus a scale factor
 * from a 720-pixel reference height.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIManager : MonoBehaviour {
	public static UIManager Instance;

	// Kept static so windows can be stacked with no UIManager in the scene.
	static List<Canvas> windows = new List<Canvas>();

	public float bannerHeight = 0;

	public float ScreenSizeDelta {
		// For example, a 1440-pixel-high screen gives 0.5.
		get { return 720f / Screen.height; }
	}

	void Awake () {
		Instance = this;
	}

	/// <summary>
	/// Moves the canvas to the end and renumbers the stack from 1. For example, with [A, B, C],
	/// fronting A gives B 1, C 2 and A 3.
	/// </summary>
	public static void SetToFront (Canvas canvas) {
		windows.Remove(canvas);
		windows.Add(canvas);
		for (int i = 0; i < windows.Count; i++)
			windows[i].sortingOrder = i + 1;
	}

	public static void Remove (Canvas canvas) {
		windows.Remove(canvas);
	}

	public static bool isTopWindow (Canvas canvas) {
		// An empty stack has no top window, so this returns false.
		return windows.Count > 0 && windows[windows.Count - 1] == canvas;
	}
}
