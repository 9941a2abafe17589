/*
 * Regenerates health from an archived start time and holds that clock still during enemy
 * encounters and pauses. It hands out experience per event type, and triggers the level-up effect
 * when the archived level passes a cached copy.
 */
using UnityEngine;
using App.Data;
using Core;

namespace App {
	public class PlayerManager : ManagerBase<PlayerManager> {
		public enum Type {
			None,
			Cat,
			Hint,
			Enemy,
		}

		[SerializeField]
		private BonusData bonusData;
		[SerializeField]
		private LevelUpEffect levelUpEffect;
		/// <summary>
		/// Seconds between the regeneration start time and now, captured when a hold begins; 0
		/// means no hold is in progress.
		/// </summary>
		private long elapsedTime = 0;

		private int level = 1;

		private void Start() {
			level = Archive.Player.level;

			Recovery();
		}

		private void Update() {
			RecoveryCheck();
		}

		private void OnApplicationPause(bool pause) {
			if(!pause) {
				Recovery();
			}
		}

		private void RecoveryCheck() {
			if(Archive.Enemy.Active || Singleton<Main>.Instance.pause) {
				if(elapsedTime == 0L) {
					elapsedTime = TimeManager.nowTime - Archive.Player.GetAddHealthStartTime();
				}
				// Moving the start time forward each frame keeps the gap fixed, so no regeneration
				// accrues while held.
				Archive.Player.SetAddHealthStartTime(TimeManager.nowTime - elapsedTime);

			} else {
				elapsedTime = 0L;
				Recovery();
			}
		}

		private void Recovery() {
			// Counts whole intervals since the start time: with an interval of 300 and 650 seconds
			// passed, num is 2 and health rises twice.
			int num = (int)((TimeManager.nowTime - Archive.Player.GetAddHealthStartTime()) / Singleton<DataManager>.Instance.playerData.addHealthInterval);
			if(num > 0) {
				Archive.Player.SetAddHealthStartTime();
				// The recovery sound plays only outside the None, Logo and Title states and while
				// health is below maximum.
				if(Singleton<Main>.Instance.status != Main.Status.None &&
					Singleton<Main>.Instance.status != Main.Status.Logo &&
					Singleton<Main>.Instance.status != Main.Status.Title &&
					Archive.Player.health < Archive.Player.maxHealth) {
					Singleton<AudioManager>.Instance.se.Recovery();
				}
				for(int i = 0; i < num; i++) {
					Archive.Player.health++;
				}
			}
		}

		public void AddExp(Type type) {
			BonusData.Add bonus = null;
			switch(type) {
			case Type.Cat:
				bonus = bonusData.expList.Find(a => a.kind == BonusData.Kind.Cat);
				Archive.Player.AddExp(bonus.value);
				break;
			case Type.Hint:
				bonus = bonusData.expList.Find(a => a.kind == BonusData.Kind.Hint);
				Archive.Player.AddExp(bonus.value);
				break;
			case Type.Enemy:
				bonus = bonusData.expList.Find(a => a.kind == BonusData.Kind.Enemy);
				Archive.Player.AddExp(bonus.value);
				break;
			}
		}

		public void LevelUpEvent() {
			// Because the check compares against the cached level, one effect plays even if
			// several levels were gained at once.
			if(Archive.Player.level > level) {
				LevelUp();
			}
		}

		private void LevelUp() {
			level = Archive.Player.level;
			// Enabling the effect object starts its sequence through its OnEnable.
			levelUpEffect.gameObject.SetActive(true);

			Singleton<AudioManager>.Instance.se.ExpFull();
			Archive.Item.AddFish(bonusData.fishList.Find(a => a.kind == BonusData.Kind.LevelUp).value);

			GoogleAnalytics.instance.LogScreen("Lv" + level);
		}
	}
}
