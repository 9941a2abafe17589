/*
 * Drives the header HUD by polling saved player state every frame: level digit, experience gauge,
 * health icons, area name and two money counters. OnEnable snapshots the can and fish totals, then
 * Update refreshes each element in a fixed order. Each money total has a displayed float that
 * rolls toward the stored value and a separate int that detects changes to trigger a pop
 * animation. Health icons compare against last frame's health to choose which icons animate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Core;
using App.Data;
using UnityEngine;

namespace App
{
	public class UIController : ControllerBase<UIController>
	{
		[SerializeField]
		private GameObject header;

		[SerializeField]
		private UISprite levelSprite;
		[SerializeField]
		private UISprite expGaugeSprite;
		[SerializeField]
		private List<UISprite> healthSpriteList;
		[SerializeField]
		private List<UISprite> realMoneySpriteList;
		[SerializeField]
		private List<UISprite> gameMoneySpriteList;

		[SerializeField]
		private SpriteName spriteName;
		[Serializable]
		private class SpriteName
		{
			[SerializeField]
			private List<string> _levelNumbers;
			public List<string> levelNumbers{ get {return _levelNumbers;} }

			[SerializeField]
			private List<string> _moneyNumbers;
			public List<string> moneyNumbers{ get {return _moneyNumbers;} }

			[SerializeField]
			private string _healthNone;
			public string healthNone{ get {return _healthNone;} }

			[SerializeField]
			private string _healthHalf;
			public string healthHalf{ get {return _healthHalf;} }

			[SerializeField]
			private string _healthMax;
			public string healthMax{ get {return _healthMax;} }
		}

		[SerializeField]
		private UILabel areaName;

		[SerializeField]
		private List<EnemyAdventSprite> enemyAdventSpriteList;

		[SerializeField]
		private ItemUpAnime canUpAnime;
		[SerializeField]
		private ItemUpAnime fishUpAnime;

		/// <summary>
		/// Both the tracked and displayed totals are reset here, so an amount gained while disabled
		/// appears at once without rolling or popping.
		/// </summary>
		private void OnEnable ()
		{
			canNum = Archive.Item.CanNum;
			canCount = canNum;

			fishNum = Archive.Item.FishNum;
			fishCount = fishNum;

			HealthInit ();
			CanNumInit ();
			FishNumInit ();
		}

		private static readonly float countSpeed = 100;
		private int canNum;
		private float canCount;
		private int fishNum;
		private float fishCount;

		private void Update ()
		{
			HeaderActiveCheck ();

			LevelUpdate ();
			ExpUpdate ();
			HealthUpdate ();
			AreaNameUpdate ();
			CanNumUpdate ();
			FishNumUpdate ();
		}

		private void HeaderActiveCheck ()
		{
			if(AlbumController.Instance != null)
			{
				header.SetActive (!AlbumController.Instance.gameObject.activeSelf);
			}
			else
			{
				header.SetActive (true);
			}
		}

		private void LevelUpdate ()
		{
			var level = Archive.Player.level;
			// The sprite list is indexed by the level value itself, so levelNumbers needs an entry
			// at every reachable level.
			levelSprite.spriteName = spriteName.levelNumbers [level];
		}

		private void ExpUpdate ()
		{
			var expTable = Archive.Player.expTable;
			var exp = Archive.Player.exp;
			var nextExp = expTable != null ? expTable.nextExp : 0;
			// Fill is exp divided by the next threshold, so 30 of 120 gives 0.25. A missing table
			// or a zero threshold shows an empty gauge instead of dividing by zero.
			expGaugeSprite.fillAmount = nextExp != 0 ? (float)exp / nextExp : 0;
		}

		private int prevHealth;
		private void HealthInit ()
		{
			prevHealth = Archive.Player.health;
			// Stops a blink started by name and restores full alpha, since an interrupted
			// DamageEffect can leave the icons invisible.
			StopCoroutine ("DamageEffect");
			healthSpriteList.ForEach (a => a.alpha = 1);
		}

		private void HealthUpdate ()
		{
			var health = Archive.Player.health;

			for(var i = 0; i < healthSpriteList.Count; i++)
			{
				var healthSprite = healthSpriteList[i];
				var itemUp = healthSprite.GetComponent<ItemUpAnime>();
				var prevSpriteName = healthSprite.spriteName;

				// Each icon covers two health points. For health 5, icons 0 and 1 have isNone true
				// and show healthMax, icon 2 is isHalf, and later icons show healthNone. Icons
				// below maxHealth/2 are drawn white, the rest gray.
				var isMaxHP = i <= Archive.Player.maxHealth / 2 - 1;
				var isNone = i < health / 2;
				var isHalf = i == health / 2 && health % 2 == 1;


				SetUISpriteColor(healthSprite, isMaxHP ? Color.white : Color.gray);

				// This needs prevHealth to still hold last frame's value, so it is updated only
				// after the loop. On a drop, icons that were not empty and are not full now play
				// their animation; on a rise, icons that were not full and are now full or half
				// play it.
				if(health < prevHealth && prevSpriteName != spriteName.healthNone && !isNone)
				{
					itemUp.Play();
				}
				if(prevHealth < health && prevSpriteName != spriteName.healthMax)
				{
					if(isNone || isHalf)
					{
						itemUp.Play();
					}
				}

				healthSprite.spriteName = isNone ? spriteName.healthMax : isHalf ? spriteName.healthHalf : spriteName.healthNone;
			}

			prevHealth = health;

			var uiTweenerList = healthSpriteList[0].GetComponents<UITweener>();
			for(var i = 0; i < uiTweenerList.Length; i++)
			{
				uiTweenerList[i].enabled = (health == 1);
			}
			if(1 < health)
			{
				//点滅アニメだけで強制的にactiveになる仕様なので、起動時の更新処理で問答無用にアルファ値１に戻す
				healthSpriteList[0].alpha = 1;
			}
		}

		private IEnumerator DamageEffect ()
		{
			// Two blinks, each 0.15 s off and 0.15 s on, about 0.6 s in all, ending at full alpha.
			for(var i = 0; i < 2; i++)
			{
				healthSpriteList.ForEach (a => a.alpha = 0);
				yield return new WaitForSeconds (0.15f);

				healthSpriteList.ForEach (a => a.alpha = 1);
				yield return new WaitForSeconds (0.15f);
			}
		}

		private void AreaNameUpdate ()
		{
			var show = false;
			if(MapController.Instance != null && MapController.Instance.gameObject.activeSelf)
			{
				show = true;
			}
			if(AreaController.Instance != null && AreaController.Instance.gameObject.activeSelf)
			{
				show = true;
			}

			// The area id comes from AreaController, so the name shows only when it exists. If no
			// area has that id, Find returns null and reading Name throws.
			if(AreaController.Instance != null && show)
			{
				areaName.text = DataManager.Instance.areaData.AreaList.Find (a => a.Id == AreaController.Instance.areaId).Name;
			}
			else
			{
				areaName.text = string.Empty;
			}
		}

		private void CanNumInit ()
		{
			SetNumberSprite (realMoneySpriteList, spriteName.moneyNumbers, Archive.Item.CanNum);
		}

		private void CanNumUpdate ()
		{
			if(canNum != Archive.Item.CanNum)
			{
				canNum = Archive.Item.CanNum;
				canUpAnime.Play();
			}

			if(canCount != Archive.Item.CanNum)
			{
				var speed = countSpeed;
				// Base speed is 100 per second, multiplied by 500 above a gap of 1000 and by 50
				// above 100; the gap has one sign, so only one line applies. From 0 to 250 the
				// count runs at 5,000 per second, and the clamp below lands it exactly on the
				// total.
				speed *= (canCount < Archive.Item.CanNum - 1000) ? 500 : ((canCount < Archive.Item.CanNum - 100) ? 50 : 1);
				speed *= (Archive.Item.CanNum + 1000 < canCount) ? 500 : ((Archive.Item.CanNum + 100 < canCount) ? 50 : 1);

				if(canCount < Archive.Item.CanNum)
				{
					canCount = Mathf.Clamp (canCount + Time.deltaTime * speed, 0, Archive.Item.CanNum);
				}
				else if(Archive.Item.CanNum < canCount)
				{
					canCount = Mathf.Clamp (canCount - Time.deltaTime * speed, Archive.Item.CanNum, int.MaxValue);
				}

				SetNumberSprite (realMoneySpriteList, spriteName.moneyNumbers, Mathf.RoundToInt (canCount));
			}
		}

		private void FishNumInit ()
		{
			SetNumberSprite (gameMoneySpriteList, spriteName.moneyNumbers, Archive.Item.FishNum);
		}

		private void FishNumUpdate ()
		{
			// Same change detection and rolling as CanNumUpdate, applied to the fish total and its
			// own sprites.
			if(fishNum != Archive.Item.FishNum)
			{
				fishNum = Archive.Item.FishNum;
				fishUpAnime.Play();
			}

			if(fishCount != Archive.Item.FishNum)
			{
				var speed = countSpeed;
				speed *= (fishCount < Archive.Item.FishNum - 1000) ? 500 : ((fishCount < Archive.Item.FishNum - 100) ? 50 : 1);
				speed *= (Archive.Item.FishNum + 1000 < fishCount) ? 500 : ((Archive.Item.FishNum + 100 < fishCount) ? 50 : 1);

				if(fishCount < Archive.Item.FishNum)
				{
					fishCount = Mathf.Clamp (fishCount + Time.deltaTime * speed, 0, Archive.Item.FishNum);
				}
				else if(Archive.Item.FishNum < fishCount)
				{
					fishCount = Mathf.Clamp (fishCount - Time.deltaTime * speed, Archive.Item.FishNum, int.MaxValue);
				}

				SetNumberSprite (gameMoneySpriteList, spriteName.moneyNumbers, Mathf.RoundToInt (fishCount));
			}
		}

		private void SetNumberSprite (List<UISprite> spriteList, List<string> numList, int value)
		{
			for(var i = 0; i < spriteList.Count; i++)
			{
				// Digit i is floor(value mod 10^(i+1) / 10^i), so sprite 0 is the ones place. With
				// three sprites, 4072 shows 0, 7 and 2 as hundreds, tens and ones, dropping higher
				// digits. numList needs ten entries and value must be non-negative.
				var digit = Mathf.FloorToInt (value % Mathf.Pow (10, i + 1) / Mathf.Pow (10, i));
				spriteList[i].spriteName = numList[digit];
			}
		}

		private void SetUISpriteColor (UISprite sprite, Color color)
		{
			// A Color includes alpha, so the alpha is saved and written back to keep blinks and
			// fades intact.
			var alpha = sprite.alpha;

			sprite.color = color;
			sprite.alpha = alpha;
		}

		public void EnemyAdvent (bool flag)
		{
			enemyAdventSpriteList.ForEach (a => a.Set (flag));
		}
	}
}
