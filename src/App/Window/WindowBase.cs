/*
 * Base for singleton popup windows that open by scaling the wrap object from zero to one and close
 * by scaling it back. Whether a window is open is read from that scale, and Update keeps the
 * collider and sort depth in step with it each frame. Each Open and Close overload lands in its
 * (time, callback) form, which starts the tween, fades the shadow and plays a sound. When the
 * tween ends, the caller's callback runs, then openAction or closeAction. Subclasses that define
 * Update must call this one.
 */
using UnityEngine;
using Core;
using App.Utility;

namespace App.Window
{
  public abstract class WindowBase<T> : Singleton<T> where T : MonoBehaviour
  {
    [SerializeField]
    private GameObject shadow;
    [SerializeField]
    private GameObject wrap;

    // ポップアップ速度
    private static readonly float PopUpSpeed = 0.2f;

    // Transform
    private Transform wrapTrans;

    // EventDelegate
    private EventDelegate windowCallback;

    /// <summary>
    /// Subclass click handlers close only when timer exceeds this value, and Open resets timer, so
    /// a click within half a second of opening is ignored.
    /// </summary>
    protected static readonly float ClickWait = 0.5f;

    // 時間
    protected float timer;

    private SetDepth colliderDepth;
    private int depth;

    // プロパティ
    public System.Action openAction { get; set; }
    public System.Action closeAction { get; set; }

    /// <summary>
    /// True for any nonzero scale, including the in-between sizes during both opening and closing.
    /// </summary>
    public bool open { get { return !(wrapTrans.localScale == Vector3.zero); } }

    // メソッド

    /// <summary>
    /// 初期化
    /// </summary>
    private new void Awake()
    {
      base.Awake();
      collider.enabled = false;

      // Transform（GameObject生成につきAwakeにて行う）
      wrapTrans = wrap.transform;
      // Starting at zero scale keeps open false until the first Open.
      wrapTrans.localScale = Vector3.zero;

      openAction = null;
      closeAction = null;

      colliderDepth = GetComponent<SetDepth>();

      // Remembered base depth; Update adds 100 to it while a tween runs.
      depth = colliderDepth.depth;
    }

    /// <summary>
    /// 更新
    /// </summary>
    protected void Update()
    {
      timer += Time.deltaTime;
      collider.enabled = open;

      // Depth is raised only while the scale is neither zero nor one: a base depth of 10 becomes
      // 110 during a tween and returns to 10 at rest.
      colliderDepth.depth = (wrapTrans.localScale != Vector3.zero && wrapTrans.localScale != Vector3.one) ? depth + 100 : depth;
    }

    /// <summary>
    /// TweenScaleセット
    /// </summary>
    /// <param name="from">from値</param>
    /// <param name="to">to値</param>
    /// <param name="time">時間</param>
    /// <param name="callback">コールバック</param>
    private void SetTweenScale(Vector3 from, Vector3 to, float time, System.Action callback)
    {
      wrapTrans.localScale = from;
      var tween = TweenScale.Begin(wrap, time, to);

      // コールバック
      tween.onFinished.Clear();
      if (callback != null)
      {
        tween.onFinished.Add(new EventDelegate(() =>
        {
          // The callback is passed to Tools.Coroutine.Delay with 0.01 and run as a coroutine on
          // this window.
          StartCoroutine(Tools.Coroutine.Delay(0.01f, callback));
        }));
      }
    }

		/// <summary>
		/// 影
		/// </summary>
		/// <param name="set">セット</param>
		/// <param name="time">時間</param>
		private void Shadow(bool set, float time)
    {
			if (shadow != null)
			{
				// The shadow fades to half alpha on open and to zero on close, over the same time
				// as the scale tween.
				TweenAlpha.Begin(shadow, time, set ? 0.5f : 0f);
			}
		}

    /// <summary>
    /// 開く
    /// </summary>
    public void Open()
    {
      Open(PopUpSpeed, null);
    }

    /// <summary>
    /// 開く
    /// </summary>
    /// <param name="time">時間</param>
    public void Open(float time)
    {
      Open(time, null);
    }

    /// <summary>
    /// 開く
    /// </summary>
    /// <param name="callback">コールバック</param>
    public void Open(System.Action callback)
    {
      Open(PopUpSpeed, callback);
    }

    /// <summary>
    /// 開く
    /// </summary>
    /// <param name="time">時間</param>
    /// <param name="callback">コールバック</param>
    public void Open(float time, System.Action callback)
    {
      timer = 0f;

      SetTweenScale(Vector3.zero, Vector3.one, time, () =>
      {
        if (callback != null)
        {
          callback();
        }

        if (openAction != null)
        {
          openAction();
        }
      });

      Shadow(true, time);
			Singleton<AudioManager>.Instance.se.WindowOpen();
		}

    /// <summary>
    /// 閉じる
    /// </summary>
    public void Close()
    {
      Close(PopUpSpeed, null);
    }

    /// <summary>
    /// 閉じる
    /// </summary>
    /// <param name="time">時間</param>
    public void Close(float time)
    {
      Close(time, null);
    }

    /// <summary>
    /// 閉じる
    /// </summary>
    /// <param name="callback">コールバック</param>
    public void Close(System.Action callback)
    {
      Close(PopUpSpeed, callback);
    }

    /// <summary>
    /// 閉じる
    /// </summary>
    /// <param name="time">時間</param>
    /// <param name="callback">コールバック</param>
    public void Close(float time, System.Action callback)
    {
      SetTweenScale(Vector3.one, Vector3.zero, time, () =>
      {
        if (callback != null)
        {
          callback();
        }

        if (closeAction != null)
        {
          closeAction();
        }
      });

			Shadow(false, time);
			Singleton<AudioManager>.Instance.se.WindowClose();
		}
  }
}
