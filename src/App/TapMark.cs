/*
 * Shows a tap mark at the pointer. Start builds five marks under this object through
 * Tools.CreateObject, and each left-button press takes one through Tools.UseObject and moves it to
 * the pressed world point.
 */
using UnityEngine;
using System.Collections.Generic;
using Core;

namespace App
{
  public class TapMark : MonoBehaviour
  {
    [SerializeField]
    private GameObject tapMark;

    // TapMark
    private List<GameObject> goList;

    // メソッド

    private void Start()
    {
			for (var i = 0; i < 5; ++i)
			{
				Tools.CreateObject(this.tapMark, gameObject, ref goList);
			}
		}

    /// <summary>
    /// 更新
    /// </summary>
    private void Update()
    {
			if (Input.GetMouseButtonDown(0))
			{
				var go = Tools.UseObject(tapMark, gameObject, ref goList);

				go.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			}
		}
	}
}
