/*
 * Quit confirmation: releasing Escape toggles the window open or closed with a button sound.
 * CloseEvent closes it, and QuitEvent exits the application.
 */
using UnityEngine;
using Core;
using App.Data;

namespace App.Window
{
  public class QuitWindow : WindowBase<QuitWindow>
  {
    [SerializeField]
    private TextData textData;
    [SerializeField]
    private UILabel msg;

    // メソッド

    /// <summary>
    /// 初期化
    /// </summary>
    private void Start()
    {
      msg.text = textData.GetText("Window_Quit");
    }

    /// <summary>
    /// 更新
    /// </summary>
    private new void Update()
    {
      // The base update keeps the timer, collider and depth in step; since this Update hides it
      // with new, this call is required.
      base.Update();

      if (Input.GetKeyUp(KeyCode.Escape))
      {
        if (!Singleton<QuitWindow>.Instance.open)
        {
          Open();
        }
        else
        {
          CloseEvent();
        }

				Singleton<AudioManager>.Instance.se.Button();
      }
    }

    /// <summary>
    /// 閉じるイベント
    /// </summary>
    public void CloseEvent()
    {
      Close();
    }

    /// <summary>
    /// 終了イベント
    /// </summary>
    public void QuitEvent()
    {
      Application.Quit();
    }
  }
}
