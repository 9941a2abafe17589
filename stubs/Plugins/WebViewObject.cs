// Stands in for the WebView plug-in's WebViewObject; the host delivers a page's message with SendFromPage.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	Action<string> callback;
	bool visible;

	public void Init(Action<string> cb) { callback = cb; }

	public void LoadURL(string url) { Engine.Print("[webview] load " + url); }

	public void SetMargins(int left, int top, int right, int bottom)
	{
		Engine.Print("[webview] margins " + left + " " + top + " " + right + " " + bottom);
	}

	public void SetVisibility(bool v)
	{
		visible = v;
		Engine.Print("[webview] visible " + v);
	}

	public void EvaluateJS(string js) { Engine.Print("[webview] js " + js); }

	// The open (visible) pages send message to their callbacks; returns how many got it.
	public static int SendFromPage(string message)
	{
		int n = 0;
		foreach (WebViewObject w in (WebViewObject[])UnityEngine.Object.FindObjectsOfType(typeof(WebViewObject)))
		{
			if (w.visible && w.callback != null)
			{
				w.callback(message);
				n++;
			}
		}
		return n;
	}
}
