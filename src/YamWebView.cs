/*
 * Wraps WebViewManager in a MonoBehaviour that owns one web view. CreateWebView replaces any
 * previous instance with a new GameObject that holds the URL and bottom margin. On Start it queues
 * a job that Update steps once per frame, and the job's first step starts the web view. Destroying
 * the object ends the web view if that step has run.
 */
using UnityEngine;
using System.Collections.Generic;

public class YamWebView : MonoBehaviour
{
  private static GameObject sm_gameObject;
	private static YamWebView sm_instance;

  // フラグ
  private bool m_isStarted;

  // 実行中
  private System.Collections.IEnumerator m_exec;

  // 次の実行
	private System.Collections.IEnumerator m_execNext;

  // WebView存在フラグ
  private bool m_existWebView;

  // 引数
  private bool m_needBg;
  private int m_marginBottom;
  private string m_url;

  /// <summary>
  /// A second call first destroys the earlier instance and its web view. needBg is stored but
  /// the job below does not use it.
  /// </summary>
  public static void CreateWebView(string url, bool needBg = true, int marginBottom = 0)
  {
    DestroyWebView();
    sm_gameObject = new GameObject("YamWebView");
    sm_instance = sm_gameObject.AddComponent<YamWebView>();
    sm_instance.m_url = url;
    sm_instance.m_needBg = needBg;
    sm_instance.m_marginBottom = marginBottom;
  }

  public static void DestroyWebView()
  {
    Destroy(sm_gameObject);
    sm_gameObject = null;
    sm_instance = null;
  }

  public static bool IsStarted()
  {
    // Throws if CreateWebView has not been called, since sm_instance is then null; returns false
    // until Start has run.
    return sm_instance.m_isStarted;
  }

  private void Start()
  {
    Init();
  }

  private void Init()
  {
    m_execNext = WebViewJob();
    m_isStarted = true;
  }

  private void OnDestroy()
  {
    if (m_existWebView)
    {
      WebViewManager.EndWebView();
    }
  }

  private void Update()
  {
    // A queued job replaces the running one at the start of a frame, before it is stepped.
    if (m_execNext != null)
    {
      m_exec = m_execNext;
      m_execNext = null;
    }

    if (m_exec != null)
    {
      if (!m_exec.MoveNext())
      {
        m_exec = null;
      }
    }
  }

  private System.Collections.IEnumerator WebViewJob()
  {
    WebViewManager.StartWebView(m_url, 0, 0, 0, m_marginBottom);
    m_existWebView = true;

    while (true)
    {
      // Yields forever, so the job never ends and the web view lasts until this object is
      // destroyed.
      yield return null;
    }
  }
}
