/*
 * Wait popup whose label shows a loaded text and appends one dot every AnimeSpeed seconds, up to
 * three, then resets. This repeats for as long as the object stays enabled.
 */
using UnityEngine;
using System.Collections;
using Core;
using App.Data;

namespace App.Window
{
  public class LinkWindow : WindowBase<LinkWindow>
  {
    [SerializeField]
    private TextData textData;
    [SerializeField]
    private UILabel msg;

    // アニメ速度
    private static readonly float AnimeSpeed = 0.5f;

    // メソッド

    /// <summary>
    /// 開いた
    /// </summary>
    private void OnEnable()
    {
      // Started by name so that OnDisable can stop it with the same string.
      StartCoroutine("Anime");
    }

    /// <summary>
    /// 閉じた
    /// </summary>
    private void OnDisable()
    {
      StopCoroutine("Anime");
    }

    /// <summary>
    /// アニメ
    /// </summary>
    private IEnumerator Anime()
    {
      var text = textData.GetText("Window_LinkWait");

      msg.text = text;
      // Position is set once from the width of the dot-free text and is not updated as dots are
      // added.
      msg.transform.localPosition = new Vector3(-(msg.localSize.x / 2f), 0f, 0f);

      while (true)
      {
        for (var i = 0; i < 3; ++i)
        {
          yield return new WaitForSeconds(AnimeSpeed);
          msg.text += ".";
        }

        yield return new WaitForSeconds(AnimeSpeed);
        msg.text = text;
      }
    }
  }
}
