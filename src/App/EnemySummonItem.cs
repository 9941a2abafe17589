/*
 * One row in the enemy-summon list. It is filled either with a level group through Set(int) or
 * with a single enemy through Set(Enemy). The name stays masked until the player has reached that
 * level or captured that enemy. A click passes the choice to ShopController only when that
 * condition holds and no enemy search is active. OnDisable clears the level, the enemy and the
 * label, so a reused row starts empty.
 */
using UnityEngine;
using System.Collections;
using Core;

namespace App
{
	public class EnemySummonItem : MonoBehaviour
	{
		[SerializeField]
		Data.TextData textData = null;

		[SerializeField]
		UILabel nameLabel = null;

		[SerializeField]
		Window.WindowButton windowButton = null;

		Data.EnemyData.Enemy enemy = null;
		int level = -1;

		IEnumerator Start ()
		{
			// Waits one frame, then resets the scale and points the button's window at the list.
			// Set runs this again each time a row is reused.
			yield return null;
			transform.localScale = Vector3.one;

			windowButton.windowWrap = EnemySummonList.Instance.transform;
		}

		void OnDisable ()
		{
			level = -1;
			enemy = null;
			nameLabel.text = string.Empty;
		}

		void OnClick ()
		{
			// 捜索中なら反応しないで
			if(Archive.Enemy.Active) return;

			// level stays -1 on enemy rows, so level > 0 picks the group branch. A row that was
			// given a level and then an enemy without being disabled in between still takes the
			// level branch.
			if(level > 0)
			{
				// レベルを満たしてれば
				if(Archive.Player.level >= level)
					ShopController.Instance.SelectEnemySummon(level);
			}
			else if(enemy != null)
			{
				// 捕まえてたら
				if(Archive.Enemy.GetCaptureNum(enemy.Id) > 0)
					ShopController.Instance.SelectEnemySummon(enemy);
			}

			// The button sound plays even when the selection was refused.
			AudioManager.Instance.se.Button();
		}

		public void Set (int level)
		{
			this.level = level;

			// Zero-padded so names sort in numeric order, e.g. level 7 becomes "007".
			gameObject.name = string.Format("{0:D3}", level);
			nameLabel.text = Archive.Player.level >= level ?
				string.Format(textData.GetText("Shop_EnemySummonGroup"), level) : "・・・・・";

			StartCoroutine(Start());
		}

		public void Set (Data.EnemyData.Enemy enemy)
		{
			this.enemy = enemy;

			gameObject.name = string.Format("{0:D3}", enemy.Id);

			nameLabel.text = Archive.Enemy.GetCaptureNum(enemy.Id) > 0 ?
				string.Format(textData.GetText("Shop_EnemySummon"), enemy.Name) : "・・・・・";

			StartCoroutine(Start());
		}
	}
}
