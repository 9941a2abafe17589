/*
 * Popup that shows either a plain message or a message with two buttons. Set hides every label and
 * button, then shows msgA alone for Type.None, or msgB with both buttons otherwise. It picks the
 * button sprites by key and replaces each button's click list with the given event followed by the
 * button sound. A click on the window closes it only when at least one button has no handler, so a
 * dialog with both events stays open until a handler acts.
 */
using UnityEngine;
using System.Collections.Generic;
using Core;

namespace App.Window
{
  public class MessageWindow : WindowBase<MessageWindow>
  {
    public enum Type
    {
      None,
      YesNo,
			NextPrev
    }

    /// <summary>
    /// Key and sprite-name pair; the keys looked up are Yes, No, Next and Prev.
    /// </summary>
    [System.Serializable]
    public class SpriteName
    {
      [SerializeField]
      private string _key;
      [SerializeField]
      private string _value;

      // メソッド

      public string key { get { return _key; } }
      public string value { get { return _value; } }
    }

    [SerializeField]
    private UILabel msgA;
    [SerializeField]
    private UILabel msgB;
    [SerializeField]
    private UIEventTrigger yesButton;
    [SerializeField]
    private UIEventTrigger noButton;
    [SerializeField]
    private List<SpriteName> spriteName;

    /// <summary>
    /// クリック
    /// </summary>
    private void OnClick()
    {
      // A plain Set(text) leaves both lists empty, so a click after ClickWait closes the window;
      // with both events set, clicks on the window body are ignored.
      if (yesButton.onClick.Count == 0 || noButton.onClick.Count == 0)
      {
        if (ClickWait < timer)
        {
          timer = 0f;
          Close();
        }
      }
    }

    /// <summary>
    /// セット
    /// </summary>
    /// <param name="text">テキスト</param>
    public void Set(string text)
    {
      Set(text, Type.None, null, null);
    }

    /// <summary>
    /// セット
    /// </summary>
    /// <param name="text">テキスト</param>
    /// <param name="type">タイプ</param>
    public void Set(string text, Type type, System.Action yesEvent, System.Action noEvent)
    {
      msgA.gameObject.SetActive(false);
      msgB.gameObject.SetActive(false);
      yesButton.gameObject.SetActive(false);
      noButton.gameObject.SetActive(false);

      // テキスト
      if (type == Type.None)
      {
        msgA.text = text;
        msgA.gameObject.SetActive(true);
      }
      else
      {
        msgB.text = text;
        msgB.gameObject.SetActive(true);
        yesButton.gameObject.SetActive(true);
        noButton.gameObject.SetActive(true);
      }

      if (type == Type.YesNo)
      {
        // Each key must be present in spriteName, because Find returns null for a missing key and
        // reading value would then throw.
        yesButton.GetComponent<UISprite>().spriteName = spriteName.Find((SpriteName a) => a.key == "Yes").value;
        noButton.GetComponent<UISprite>().spriteName = spriteName.Find((SpriteName a) => a.key == "No").value;
      }
      else if(type == Type.NextPrev)
      {
        yesButton.GetComponent<UISprite>().spriteName = spriteName.Find((SpriteName a) => a.key == "Next").value;
        noButton.GetComponent<UISprite>().spriteName = spriteName.Find((SpriteName a) => a.key == "Prev").value;
      }

      // A fresh list drops the handlers from any earlier Set, so a null event leaves the button
      // with no action.
      yesButton.onClick = new List<EventDelegate>();
      if (yesEvent != null)
      {
        yesButton.onClick.Add(new EventDelegate(() =>
        {
          yesEvent();
          Singleton<AudioManager>.Instance.se.Button();
        }));
      }

      noButton.onClick = new List<EventDelegate>();
      if (noEvent != null)
      {
        noButton.onClick.Add(new EventDelegate(() =>
        {
          noEvent();
          Singleton<AudioManager>.Instance.se.Button();
        }));
      }
    }
  }
}
