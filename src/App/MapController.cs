/*
 * Map screen controller. At Start it spawns one MapArea per area in areaData under areaList and
 * lays them out with the grid. On each enable it opens tutorial 1, and tutorial 2 outside a
 * search, refreshes the level overlay, re-arms area selection and picks the BGM. OpenAreaEvent
 * passes only the first tap to Main, because openArea is cleared only in OnEnable.
 */
using UnityEngine;
using System.Collections.Generic;
using App.Window;

namespace App
{
	public class MapController : ControllerBase<MapController>
	{
		[SerializeField]
		Data.AreaData areaData = null;

		[SerializeField]
		MapArea mapArea = null;

		[SerializeField]
		GameObject areaList = null;
		[SerializeField]
		UIGrid grid = null;

		[SerializeField]
		UISprite notSprite = null;

		[SerializeField]
		List<string> notSpriteNames = null;

		bool openArea = false;

		void Awake()
		{
			base.Awake();
		}
		
		void Start()
		{
			areaData.AreaList.ForEach(a =>
				{
					GameObject go = NGUITools.AddChild(areaList, mapArea.gameObject);
					go.GetComponent<MapArea>().Init(a.Id, a.Level);
				});

			grid.Reposition();
		}

		void OnEnable ()
		{
			TutorialWindow.Instance.Open(1, true);

			if(!Archive.Enemy.Active)
				TutorialWindow.Instance.Open(2, true);

			LevelChange();

			openArea = false;

			// 捜索状態じゃないなら
			if (!Archive.Enemy.Active)
				AudioManager.Instance.bgm.MapAndArea();
			else
				AudioManager.Instance.bgm.EnemyAdvent();
		}

		public void LevelChange ()
		{
			// Indexed by level minus one, so notSpriteNames needs one entry per level starting at
			// level 1. An empty entry hides the overlay for that level.
			string spriteName = notSpriteNames[Archive.Player.level - 1];
			if(spriteName != string.Empty)
			{
				notSprite.spriteName = spriteName;
				notSprite.gameObject.SetActive(true);
			}
			else
			{
				notSprite.gameObject.SetActive(false);
			}
		}

		public void OpenAreaEvent (int areaId)
		{
			if(!openArea)
			{
				openArea = true;
				Main.Instance.areaId = areaId;
				Main.Instance.SelectAreaEvent(areaId);
			}
		}
	}
}
