/*
 * Plays a short tap effect. On enable it restarts from the first sprite at scale 0.1. Each frame
 * it then picks the sprite for the elapsed time and grows the scale, and once the sprite list runs
 * out it deactivates the object, so re-enabling replays the effect.
 */
using UnityEngine;
using System.Collections.Generic;

namespace App
{
  public class TapAnime : MonoBehaviour
  {
    [SerializeField]
    private float time;
    [SerializeField]
    private List<string> spriteNameList;

    // Transform
    private Transform trans;

    // 時間
    private float timer;

    // Sprite
    private UISprite sprite;

    // メソッド

    /// <summary>
    /// 初期化
    /// </summary>
    private void Awake()
    {
      trans = transform;
      sprite = GetComponent<UISprite>();
    }

    /// <summary>
    /// 開いた
    /// </summary>
    private void OnEnable()
    {
			timer = 0f;

			// 初期スプライト
			sprite.spriteName = spriteNameList[0];

			// 初期スケール
			SetScale(0.1f + timer);
		}

    /// <summary>
    /// 更新
    /// </summary>
    private void Update()
    {
			timer += Time.deltaTime;

			// Frame index is elapsed time over per-frame time: with time 0.05 and timer 0.12 the
			// index is 2.
			var index = Mathf.FloorToInt(timer / time);

			if (index < spriteNameList.Count)
			{
				sprite.spriteName = spriteNameList[index];
				sprite.MakePixelPerfect();
			}
			else
			{
				gameObject.SetActive(false);
			}

			// スケール
			SetScale(0.1f + timer * 1.5f);
		}

    /// <summary>
    /// スケールセット
    /// </summary>
    private void SetScale(float value)
    {
      trans.localScale = new Vector3(value, value, value);
    }
  }
}
