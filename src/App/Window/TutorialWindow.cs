/*
 * Queues tutorial popups and shows them one at a time: Open(id, readCheck) adds an action, and
 * Update runs the oldest action only while the window is closed.
 */
using UnityEngine;
using System.Collections.Generic;
using Core;
using System;
using App.Data;

namespace App.Window
{
	public class TutorialWindow : WindowBase<TutorialWindow>
	{
		[SerializeField]
		private TutorialData tutorialData;

		[SerializeField]
		private UILabel message;

		private List<Action> actionList;

		// メソッド

		/// <summary>
		/// 初期化
		/// </summary>
		private void Start()
		{
			actionList = new List<Action>();
		}

		/// <summary>
		/// 更新
		/// </summary>
		private new void Update()
		{
			base.Update();

			// At most one action runs per frame, and an action that opens the window holds back
			// the next one until the window is closed.
			if (!open && 0 < actionList.Count)
			{
				var action = actionList[0];
				action();
				actionList.Remove(action);
			}
		}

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

		/// <summary>
		/// 開く
		/// </summary>
		public void Open(int id, bool readCheck)
		{
			var data = tutorialData.Get(id);

			actionList.Add(() =>
			{
				// Without readCheck the message always shows; with it, only an unread entry shows,
				// and it is marked read first.
				if ((readCheck && !Archive.Tutorial.GetRead(data.id)) || !readCheck)
				{
					if (readCheck)
					{
						Archive.Tutorial.SetRead(data.id, true);
					}

					message.text = data.message;
					Open();
				}
			});
		}
	}
}
