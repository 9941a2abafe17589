/*
 * Map tile for one area. Every frame it picks a single status icon, and on click it opens the area
 * once the player's level reaches the area's level. Outside an enemy search, the icon grades how
 * many of the area's cat spawn points are active. During a search it shows the unused hint, the
 * rumor area around a used hint, or, within earlier hint ranges, whether the enemy is in this
 * area. Init must run first to set areaId and areaLevel.
 */
using UnityEngine;
using System.Collections.Generic;

namespace App
{
	public class MapArea : MonoBehaviour
	{
		[SerializeField]
		Data.AreaData areaData = null;
		[SerializeField]
		Data.CatData catData = null;

		[SerializeField]
		GameObject cursorIcon = null;

		[SerializeField]
		GameObject catSmallIcon = null;
		[SerializeField]
		GameObject catLargeIcon = null;

		[SerializeField]
		GameObject hintIcon = null;
		[SerializeField]
		GameObject enemyRumorIcon = null;
		[SerializeField]
		GameObject enemyExistIcon = null;
		[SerializeField]
		GameObject enemyNotIcon = null;

		int areaId;
		int areaLevel;

		void Update ()
		{
			cursorIcon.SetActive(Main.Instance.areaId == areaId);

			// 捜索状態じゃないなら
			if (!Archive.Enemy.Active)
			{
				// キャットアイコンをアクティブに
				int catNum = 0;
				// Expects an area with this id in areaData; catNum counts the spawn points that
				// Archive reports as active.
				List<Data.AreaData.Area.SpawnPoint> areaSpawnPoints = areaData.AreaList.Find(a => a.Id == areaId).SpawnPointList;
				areaSpawnPoints.ForEach(a => { if(Archive.Cat.GetActive(areaId, a.Id)) catNum ++; });

				int areaMax = areaSpawnPoints.Count;
				int playerMax = catData.spawnInfoList.Find(a => a.level == Archive.Player.level).areaMaxNum;
				// catMax is the smaller of the area's spawn point count and the per-area cap for
				// the player's level, e.g. 6 points with a cap of 4 gives 4.
				int catMax = areaMax < playerMax ? areaMax : playerMax;

				// More than half of catMax shows the large icon. With catMax 4 or 5, catMax / 2 is
				// 2, so 3 or more cats is large, 1–2 small and 0 none.
				if(catNum > catMax / 2)
					SetIcon(Icon.CatLarge);
				else if(catNum > 0)
					SetIcon(Icon.CatSmall);
				else
					SetIcon(Icon.None);
			}
			// 捜索状態中なら
			else
			{
				// 今がヒント地域なら
				if(Archive.Hint.Active && !Archive.Hint.Use && Archive.Hint.AreaId == areaId)
				{
					// ヒントアイコンを表示
					SetIcon(Icon.Hint);
				}
				// 見つけたヒントの半径、見つかったらもう見つけられない
				else if(Archive.Hint.Active && Archive.Hint.Use && Archive.Hint.GetViewArea(areaId))
				{
					// 今いる地域
					SetIcon(Icon.EnemyRumor);
				}
				// 今まで見つけたヒントの半径
				else if(Archive.Hint.Active && Archive.Hint.Use && Archive.Hint.GetViewWasArea(areaId))
				{
					// 今いる地域かどうか
					if(areaId == Archive.Enemy.AreaId)
						SetIcon(Icon.EnemyExist);
					else
						SetIcon(Icon.EnemyNot);
				}
				else
					// それ以外は非アクティブ
					SetIcon(Icon.None);
			}
		}

		void OnClick ()
		{
			// エリア選択画面に移動
			if(areaLevel <= Archive.Player.level)
				MapController.Instance.OpenAreaEvent(areaId);
		}

		/// <summary>
		/// Leaves at most one status icon active (none for Icon.None); the cursor icon is handled
		/// separately in Update.
		/// </summary>
		void SetIcon (Icon icon)
		{
			catSmallIcon.SetActive(icon == Icon.CatSmall);
			catLargeIcon.SetActive(icon == Icon.CatLarge);

			hintIcon.SetActive(icon == Icon.Hint);
			enemyRumorIcon.SetActive(icon == Icon.EnemyRumor);
			enemyExistIcon.SetActive(icon == Icon.EnemyExist);
			enemyNotIcon.SetActive(icon == Icon.EnemyNot);
		}

		/// <summary>
		/// Called by MapController right after the tile is instantiated; an id of 3 names the
		/// object "Area03".
		/// </summary>
		public void Init (int areaId, int areaLevel)
		{
			this.areaId = areaId;
			this.areaLevel = areaLevel;
			gameObject.name = string.Format("Area{0:D2}", this.areaId);
		}

		enum Icon
		{
			None,
			CatSmall,
			CatLarge,
			Hint,
			EnemyRumor,
			EnemyExist,
			EnemyNot
		}
	}
}
