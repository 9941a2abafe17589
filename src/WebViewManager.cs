/*
 * Static holder for at most one web view. StartWebView creates a GameObject carrying a
 * WebViewObject, loads the URL and shows it; EndWebView destroys it so another can start. Messages
 * the page sends back are kept in one field, each replacing the last, and GetMessage and
 * ClearMessage read and reset it. While no web view exists, the other calls log an error and do
 * nothing.
 */
using UnityEngine;
using System;

public class WebViewManager
{
  // ゲームオブジェクト
  private static GameObject sm_gameObject;

  // WebViewObject
  private static WebViewObject sm_webviewObject;

  // メッセージ
  private static string sm_message;

  /// <summary>
  /// 起動
  /// </summary>
  public static void StartWebView(string url, int margin_left=0, int margin_top=0, int margin_right=0, int margin_bottom=0)
  {
    // A second start while one exists logs an error and keeps the existing web view.
    if (sm_gameObject != null)
    {
      Debug.LogError("WebView Confliction!");
      return;
    }

    // Windowsでは起動しない
    if (SystemInfo.operatingSystem.StartsWith("Windows"))
    {
      // On Windows no object is created, so later calls report that no web view has started.
      return;
    }

    // WebViewObjectはGameObjectに生えている
    sm_gameObject = new GameObject("WebViewObject");
    sm_webviewObject = sm_gameObject.AddComponent<WebViewObject>();

    // 初期化
    sm_webviewObject.Init((msg) =>
    {
      Debug.Log(string.Format("CallFromJS[{0}]", msg));
      // Only the latest message is kept; an earlier unread one is overwritten.
      sm_message = msg;
    });

    // オブジェクト登録
    switch (Application.platform)
    {
      case RuntimePlatform.OSXEditor:
      case RuntimePlatform.OSXPlayer:
      case RuntimePlatform.IPhonePlayer:
        // On macOS and iOS, a load handler defines window.Unity.call, which passes a message by
        // briefly adding an iframe whose source starts with unity:.
        sm_webviewObject.EvaluateJS("window.addEventListener('load', function() {"+
            "\twindow.Unity = {"+
                "\t\tcall:function(msg) {"+
                    "\t\t\tvar iframe = document.createElement('IFRAME');"+
                    "\t\t\tiframe.setAttribute('src', 'unity:' + msg);"+
                    "\t\t\tdocument.documentElement.appendChild(iframe);"+
                    "\t\t\tiframe.parentNode.removeChild(iframe);"+
                    "\t\t\tiframe = null;"+
                    // 長押しメニューをなくす
                    "\t\t\tdocument.documentElement.style.webkitTouchCallout = 'none';"+
                "\t\t}"+
            "\t}"+
        "}, false);");
        break;
    }

    // メッセージクリア
    sm_message = null;

    // ロード
    sm_webviewObject.LoadURL(url);

    // 余白セット
    sm_webviewObject.SetMargins(margin_left, margin_top, margin_right, margin_bottom);

    // 表示化
    sm_webviewObject.SetVisibility(true);
	}

  /// <summary>
  /// 終了
  /// </summary>
  public static void EndWebView()
  {
		if (sm_gameObject != null)
    {
			// Both fields are cleared so that the next StartWebView is not refused.
			GameObject.DestroyImmediate(sm_gameObject);
			sm_webviewObject = null;
			sm_gameObject = null;
		}
	}

  /// <summary>
  /// ゲット
  /// </summary>
  public static string GetMessage()
  {
		// Null comes back both when nothing has started and when no message has arrived yet; only
		// the logged error tells these apart.
		if (sm_gameObject == null)
		{
			Debug.LogError("WebView is not started!");
      return null;
    }

    return sm_message;
	}

  /// <summary>
  /// クリア
  /// </summary>
  public static void ClearMessage()
  {
		if (sm_gameObject == null)
		{
			Debug.LogError("WebView is not started!");
      return;
    }

    sm_message = null;
	}

  /// <summary>
  /// JS
  /// </summary>
  public static void EvaluateJS(string js)
  {
		if (sm_gameObject == null)
    {
			Debug.LogError("WebView is not started!");
      return;
    }

    sm_webviewObject.EvaluateJS(js);
	}

  /// <summary>
  /// 可視化
  /// </summary>
  public static void SetVisibility(bool visible)
  {
		if (sm_gameObject == null)
		{
			Debug.LogError("WebView is not started!");
      return;
    }

    sm_webviewObject.SetVisibility(visible);
	}
}
