/*
 * Jitters the object each frame by random x and y offsets drawn via Tools.Random.Float between
 * -range/2 and range/2, kept inside a square of side max centered on its starting local position.
 */
using UnityEngine;
using Core;

namespace App.Utility
{
  public class RandomMove : MonoBehaviour
  {
    [SerializeField]
    private float max;
    [SerializeField]
    private float range;

    // Transform
    private Transform trans;

    // 初期ローカル座標
    private Vector3 lpos;

    // メソッド

    /// <summary>
    /// 初期化
    /// </summary>
    private void Start()
    {
      trans = transform;
      lpos = trans.localPosition;
    }

    /// <summary>
    /// 更新
    /// </summary>
    private void Update()
    {
      var pos = trans.localPosition;

      var x = Tools.Random.Float(-range / 2f, range / 2f) + pos.x;
      var y = Tools.Random.Float(-range / 2f, range / 2f) + pos.y;

      // With max 10 and a start x of 2, x stays between -3 and 7.
      x = Mathf.Clamp(x, lpos.x - (max / 2f), lpos.x + (max / 2f));
      y = Mathf.Clamp(y, lpos.y - (max / 2f), lpos.y + (max / 2f));

      trans.localPosition = new Vector3(x, y, pos.z);
    }
  }
}
