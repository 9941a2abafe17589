/*
 * Drives Android local notifications through two Java plugin classes and tracks which scheduled
 * enemy appearances have passed. On start and on every resume it cancels everything, then
 * registers the whole enemy schedule if the Gimmick setting is on; Update re-runs that check
 * whenever the setting changes. On pause or quit, when the cat notification flag is set, it
 * schedules a single alert for when the cat count should reach its maximum. Each frame EnemyAdvent
 * looks for past schedule entries while no appearance is pending.
 */
using UnityEngine;
using System.Collections.Generic;
using Core;
using App.Data;
using System;
using App.Window;

namespace App {
	public class NotifyManager : ManagerBase<NotifyManager> {
		private static readonly string BundleIdentifier = "jp.co.norvora.yamishibai2";
		/// <summary>
		/// Last seen Gimmick value; Update compares against it so it acts only on a change.
		/// </summary>
		private bool oldGimmick;

		private void Start() {
			Cancel();
			GimmickCheck();
			oldGimmick = Archive.Setting.Gimmick;
		}

		private void Update() {
			if(oldGimmick != Archive.Setting.Gimmick) {
				oldGimmick = Archive.Setting.Gimmick;
				GimmickCheck();
			}
			EnemyAdvent();
		}

		private void OnApplicationPause(bool pause) {
			if(pause) {
				if(Archive.Cat.MaxNotif) {
					CatCheck();
				}
			}
			else {
				Cancel();
				GimmickCheck();
			}
		}

		private void OnApplicationQuit() {
			// Quitting goes through the pause path so the cat alert is still scheduled.
			OnApplicationPause(true);
		}

		private void EnemyAdvent() {
			// The scan only runs while no appearance is pending, which -1 marks.
			if (Archive.Notify.EnemyAdventId != -1) {
				return;
			}

			List<NotificationData.Enemy.Content> targetList = new List<NotificationData.Enemy.Content>();
			List<NotificationData.Enemy.Content> list = Singleton<DataManager>.Instance.notificationData.enemy.content;
			list.ForEach (a => {
				if (0 < a.enemyId) {
					if (!Archive.Notify.GetEnemyAdvent(a.id)) {
						System.DateTime time = new System.DateTime(a.year, a.month, a.day, a.hour, a.minute, a.second);
						if(time < TimeManager.now) {
							// Every past entry is flagged as seen here, even those not chosen
							// below, so an older entry passed over now is never picked later.
							Archive.Notify.SetEnemyAdvent(a.id, true);
							targetList.Add(a);
						}
					}
				}
			});

			// 現在時刻での最新の出現フラグ
			NotificationData.Enemy.Content target = null;
			if (targetList.Count == 0) {
				target = null;
			} else if (targetList.Count == 1) {
				target = targetList [0];
			} else {
				// Keeps the latest time; on a tie the later entry in the list wins because the
				// comparison is strict.
				targetList.ForEach (a => {
					target = target ?? a;
					System.DateTime time = new System.DateTime(a.year, a.month, a.day, a.hour, a.minute, a.second);
					System.DateTime targetTime = new System.DateTime(target.year, target.month, target.day, target.hour, target.minute, target.second);
					target = (time < targetTime) ? target : a;
				});
			}

			if (target != null) {
				Debug.Log ("targetId: " + target.enemyId);
				Archive.Notify.EnemyAdventId = target.enemyId;

				System.DateTime notEnemyTime = new System.DateTime(target.year, target.month, target.day, target.hour, target.minute, target.second);
				// Elapsed time is in whole seconds since the chosen entry's scheduled moment.
				long elapsedTime = TimeManager.nowTime - TimeManager.TimeToLong(notEnemyTime);
				Archive.Notify.EnemyElapsedTime = elapsedTime;
			}
		}

		private void GimmickCheck() {
			if(Archive.Setting.Gimmick) {
				SetEnemy();
			}
			else {
				Cancel();
			}
		}

		private void CatCheck() {
			CatData.SpawnInfo table = Singleton<DataManager>.Instance.catData.spawnInfoList.Find(
				a => a.level == Archive.Player.level);
			//最大数
			int totalMaxNum = table.totalMaxNum;
			//現在発生中の猫の数
			int activeCatNum = 0;
			// Counts active cats over every spawn point of every area, not only unlocked ones.
			Singleton<DataManager>.Instance.areaData.AreaList.ForEach(a => a.SpawnPointList.ForEach(b => {
				if(Archive.Cat.GetActive(a.Id, b.Id)) {
					activeCatNum++;
				}
			}));

			int interval = table.interval;
			//今と最も近い発生時間を探す
			if(totalMaxNum > activeCatNum) {
				// Cats already due since the advent start are taken off the remainder; with max 5,
				// 2 active, 1 due and interval 600 the delay is 2 * 600 s, passed in ms.
				int spawnCount = (int)((TimeManager.nowTime - Archive.Cat.GetAdventStartTime()) / interval);
				int baseCount = totalMaxNum - activeCatNum - spawnCount;
				if(baseCount > 0) {
					SetCat(baseCount * interval * 1000, Archive.Setting.Audio, Archive.Setting.Vibrate);
				}
			}
		}

		private void SetEnemy() {
			NotificationData.Enemy enemy = Singleton<DataManager>.Instance.notificationData.enemy;
			string arg = string.Empty;
			// Each entry adds ten comma-terminated fields in a fixed order, so the string ends
			// with a comma, and text fields are joined without escaping.
			enemy.content.ForEach(a => {
				arg += a.year.ToString() + "," +
					a.month.ToString() + "," +
					a.day.ToString() + "," +
					a.hour.ToString() + "," +
					a.minute.ToString() + "," +
					a.second.ToString() + "," +
					a.tickerText + "," +
					a.alertText + "," +
					a.contentTitle + "," +
					a.soundName + ",";
			});

			using (AndroidJavaClass _cls = new AndroidJavaClass (BundleIdentifier + ".NotifyPlugin")) {
				_cls.CallStatic ("activate", arg);
			}
		}

		private void SetCat(int interval, bool isSound, bool isVibrate) {
			string content = Singleton<DataManager>.Instance.notificationData.cat.alertText;
			string soundName = Singleton<DataManager>.Instance.notificationData.cat.soundName;
			string ticker = Singleton<DataManager>.Instance.notificationData.cat.tickerText;
			using (AndroidJavaClass cls = new AndroidJavaClass ("jp.co.orca_inc.notificationplugin.NotificationPluginManager")) {
				// The cat alert always uses id 1 and turns the sound and vibrate settings into 1
				// or 0.
				cls.CallStatic ("setNotification",
					interval,                   //ms
					1,							//id
					ticker,						//ティッカーテキスト
					content,					//本文
					BundleIdentifier,			//PackageName
					soundName,                 	//サウンド
					isSound ? 1 : 0,			//サウンド 0:off,1:on
					isVibrate ? 1 : 0);			//バイブ   0:off,1:on
			}
		}

		/// <summary>
		/// Calls inactivate on the enemy schedule plugin and sends setNotification with zero delay,
		/// id 0 and empty texts to the cat plugin; Start and resume run this before GimmickCheck.
		/// </summary>
		private void Cancel() {
			using (AndroidJavaClass _cls = new AndroidJavaClass (BundleIdentifier + ".NotifyPlugin")) {
				_cls.CallStatic ("inactivate");
			}
			using (AndroidJavaClass cls = new AndroidJavaClass ("jp.co.orca_inc.notificationplugin.NotificationPluginManager")) {
				cls.CallStatic ("setNotification",
					0,                  //ms
					0,					//id
					string.Empty,		//ティッカーテキスト
					string.Empty,		//本文
					string.Empty,		//PackageName
					string.Empty,      	//サウンド
					0,					//サウンド 0:off,1:on
					0);					//バイブ   0:off,1:on
			}
		}
	}
}
