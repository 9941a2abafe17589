/*
 * Credit popup that closes on a click once ClickWait seconds have passed since it opened.
 */
using UnityEngine;

namespace App.Window
{
	public class CreditWindow : WindowBase<CreditWindow>
	{
		// メソッド

		/// <summary>
		/// クリック
		/// </summary>
		private void OnClick()
		{
			if (ClickWait < timer)
			{
				timer = 0f;
				Close();
			}
		}
	}
}
