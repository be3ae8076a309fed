// Stand-in for the native web view: nothing is fetched or shown; each call keeps what it is given
// so it can be read back.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public Action<string> Callback { get; private set; }
	public bool Transparent { get; private set; }
	public int MarginLeft { get; private set; }
	public int MarginTop { get; private set; }
	public int MarginRight { get; private set; }
	public int MarginBottom { get; private set; }
	public bool Visible { get; private set; }
	public string Url { get; private set; }

	public void Init(Action<string> callback, bool transparent)
	{
		Callback = callback;
		Transparent = transparent;
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
		MarginLeft = left;
		MarginTop = top;
		MarginRight = right;
		MarginBottom = bottom;
	}

	public void SetVisibility(bool visible)
	{
		Visible = visible;
	}

	public void LoadURL(string url)
	{
		Url = url;
	}
}
