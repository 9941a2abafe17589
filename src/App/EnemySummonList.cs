/*
 * Pooled, scrollable window listing summon choices. EnemySummonGroup adds one row per level from 1
 * through Archive.Player.MaxLevel, and EnemySummon adds one row per enemy in enemyData. Both take
 * rows from the goList pool through Tools.UseObject. Each then repositions the grid, resets the
 * scroll position and opens the window. Closing deactivates every pooled row, so the next fill
 * starts from hidden rows.
 */
using UnityEngine;
using App.Window;
using System.Collections.Generic;
using Core;

namespace App
{
	public class EnemySummonList : WindowBase<EnemySummonList>
	{
		[SerializeField]
		Data.EnemyData enemyData = null;

		[SerializeField]
		EnemySummonItem item = null;

		[SerializeField]
		UIGrid summonList = null;

		[SerializeField]
		UIScrollView scrollView = null;

		List<GameObject> goList;

		void Start ()
		{
			// The close action walks goList, which Tools.UseObject fills, so the list must have
			// been filled at least once before a close.
			closeAction = (() => { goList.ForEach(a => a.SetActive(false)); });
		}

		public void EnemySummonGroup ()
		{
			for(int i = 1; i <= Archive.Player.MaxLevel; i ++)
			{
				GameObject go = Tools.UseObject(item.gameObject, summonList.gameObject, ref goList);
				go.GetComponent<EnemySummonItem>().Set(i);
			}

			summonList.Reposition();
			// Resetting the scroll bar and then calling UpdatePosition makes each refill start
			// from the same scroll position.
			scrollView.verticalScrollBar.value = 0;
			scrollView.UpdatePosition();

			Open();
		}

		public void EnemySummon ()
		{
			enemyData.EnemyList.ForEach(a =>
				{
					GameObject go = Tools.UseObject(item.gameObject, summonList.gameObject, ref goList);
					go.GetComponent<EnemySummonItem>().Set(a);
				});

			summonList.Reposition();
			scrollView.verticalScrollBar.value = 0;
			scrollView.UpdatePosition();

			Open();
		}

		public void CloseEvent ()
		{
			Close();
			AudioManager.Instance.se.Button();
		}
	}
}
