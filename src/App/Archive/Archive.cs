/*
 * Groups typed accessors over the Core.Archive key-value store, one static class per part of the
 * saved game state. Each property, or each Get/Set pair, builds a string key (some with ids
 * inserted) and passes a default that is returned when the key is absent. Times are stored as
 * strings and read back with long.Parse, usually defaulting to the current TimeManager time.
 * Player's setters chain together: raising exp can raise level, which notifies scene singletons
 * and refills health. Max health and exp thresholds come from DataManager tables looked up by the
 * current level. Item's add methods also trigger tutorial windows and a sound before or after
 * changing the stored count.
 */
using Core;
using UnityEngine;

namespace App.Archive
{
	public static class Time
	{
		public static long GetLastTime()
		{
			// With no saved value this returns the current time, so the time elapsed since the
			// last save reads as zero on a first run.
			return long.Parse(global::Core.Archive.GetString("Time_Last", TimeManager.nowTime.ToString()));
		}

		public static void SetLastTime()
		{
			global::Core.Archive.SetString("Time_Last", TimeManager.nowTime.ToString());
		}
	}

	public static class Player
	{
		/// <summary>
		/// Upper bound applied by the level setter, which clamps to 1..MaxLevel.
		/// </summary>
		public static readonly int MaxLevel = 8;

		public static int level
		{
			get
			{
				return global::Core.Archive.GetInt("Player_Level", 1);
			}
			set
			{
				// The level is stored before anything else runs, so the listeners and the
				// maxHealth read in the last step all see the new level. Listeners are skipped
				// when their singleton is absent. Health is then refilled to the new level's
				// maximum.
				global::Core.Archive.SetInt("Player_Level", Mathf.Clamp(value, 1, MaxLevel));
				if (Singleton<MapController>.Instance != null)
				{
					Singleton<MapController>.Instance.LevelChange();
				}
				if (Singleton<PlayerManager>.Instance != null)
				{
					Singleton<PlayerManager>.Instance.LevelUpEvent();
				}
				health = maxHealth;
			}
		}

		public static int exp
		{
			get
			{
				return global::Core.Archive.GetInt("Player_Exp", 0);
			}
			private set
			{
				// The value is clamped to 0..32767 before it is stored. The check below re-reads
				// the stored, clamped value. A null expTable, meaning no row for the current
				// level, stops any level-up.
				global::Core.Archive.SetInt("Player_Exp", Mathf.Clamp(value, 0, 32767));
				if (expTable != null && expTable.nextExp <= exp)
				{
					// The threshold is captured before ++level, because expTable looks up the row
					// for whatever level is current.
					var nextExp = expTable.nextExp;
					++level;
					// This assignment goes through the setter again, so the leftover is checked
					// against the next level's threshold. For example, with nextExp 100 and exp
					// 90, AddExp(30) stores 120, raises the level, and stores 20.
					exp -= nextExp;
				}
			}
		}

		public static int health
		{
			get
			{
				// Defaults to maxHealth, so a save without this key starts at full health.
				return global::Core.Archive.GetInt("Player_Health", maxHealth);
			}
			set
			{
				// Clamped to 0..maxHealth for the current level, so overhealing is cut off at the
				// maximum.
				global::Core.Archive.SetInt("Player_Health", Mathf.Clamp(value, 0, maxHealth));
			}
		}

		public static long GetAddHealthStartTime()
		{
			// Defaults to the current time when the key has never been written.
			return long.Parse(global::Core.Archive.GetString("Player_AddHealthStartTime", TimeManager.nowTime.ToString()));
		}

		public static void SetAddHealthStartTime()
		{
			SetAddHealthStartTime(TimeManager.nowTime);
		}

		public static void SetAddHealthStartTime(long value)
		{
			global::Core.Archive.SetString("Player_AddHealthStartTime", value.ToString());
		}

		public static int maxHealth
		{
			get
			{
				// Looks up the healthTable row for the current level and doubles its max. A row is
				// required for every level the player can reach, because Find returns null when
				// none matches.
				return Singleton<DataManager>.Instance.playerData.healthTable.Find((App.Data.PlayerData.Health a) => a.level == level).max * 2;
			}
		}

		public static App.Data.PlayerData.ExpTable expTable
		{
			get
			{
				// Returns null when the table has no row for the current level.
				return Singleton<DataManager>.Instance.playerData.expTable.Find((App.Data.PlayerData.ExpTable a) => a.level == level);
			}
		}

		public static void AddExp(int value)
		{
			// Zero and negative values are ignored, so this method can only raise exp. Loss goes
			// through SubExp.
			if (value > 0)
			{
				exp += value;
			}
		}

		public static void SubExp(int value)
		{
			if (value > 0)
			{
				// Goes through the clamping setter, so exp stops at 0. The level-up check still
				// runs after the subtraction.
				exp -= value;
			}
		}
	}

	public static class Setting
	{
		public static bool Gimmick
		{
			get
			{
				return global::Core.Archive.GetBool("Setting_Gimmick", false);
			}
			set
			{
				global::Core.Archive.SetBool("Setting_Gimmick", value);
			}
		}

		public static bool Audio
		{
			get
			{
				// Not stored in Archive. The setting is the inverse of the master audio mute flag.
				return !global::Core.AudioManager.Master.Mute;
			}
			set
			{
				global::Core.AudioManager.Master.Mute = !value;
			}
		}

		public static bool Vibrate
		{
			get
			{
                // Vibration defaults to on when the key is absent, unlike the other boolean
                // settings here.
                return global::Core.Archive.GetBool("Setting_Vibrate", true);
			}
			set
			{
				global::Core.Archive.SetBool("Setting_Vibrate", value);
			}
		}

		public static int BootCount
		{
			get
			{
				return global::Core.Archive.GetInt("Setting_BootCount", 0);
			}
			set
			{
				global::Core.Archive.SetInt("Setting_BootCount", value);
			}
		}
	}

	public static class Cat
	{
		public static long GetAdventStartTime()
		{
			// The default is a fixed past date rather than now, so a missing key reads as a start
			// time long before the current time.
			return long.Parse(global::Core.Archive.GetString("Cat_AdventStartTime", TimeManager.TimeToLong(new System.DateTime(2000, 1, 1)).ToString()));
		}

		public static void SetAdventStartTime()
		{
			global::Core.Archive.SetString("Cat_AdventStartTime", TimeManager.nowTime.ToString());
		}

		public static void SetAdventStartTime(long time)
		{
			global::Core.Archive.SetString("Cat_AdventStartTime", time.ToString());
		}

		public static bool GetActive(int areaId, int spawnPointId)
		{
			// Keys are unique per area and spawn point. For example, area 3 and spawn point 2 give
			// "Cat_3_2_Active". The ID and Reverse accessors use the same pattern.
			string key = string.Format("Cat_{0}_{1}_Active", areaId, spawnPointId);
			return global::Core.Archive.GetBool(key, false);
		}

		public static void SetActive(int areaId, int spawnPointId, bool value)
		{
			string key = string.Format("Cat_{0}_{1}_Active", areaId, spawnPointId);
			global::Core.Archive.SetBool(key, value);
		}

		public static int GetId(int areaId, int spawnPointId)
		{
			string key = string.Format("Cat_{0}_{1}_ID", areaId, spawnPointId);
			return global::Core.Archive.GetInt(key, 0);
		}

		public static void SetId(int areaId, int spawnPointId, int value)
		{
			string key = string.Format("Cat_{0}_{1}_ID", areaId, spawnPointId);
			global::Core.Archive.SetInt(key, value);
		}

		public static bool GetReverse(int areaId, int spawnPointId)
		{
			string key = string.Format("Cat_{0}_{1}_Reverse", areaId, spawnPointId);
			return global::Core.Archive.GetBool(key, false);
		}

		public static void SetReverse(int areaId, int spawnPointId, bool value)
		{
			string key = string.Format("Cat_{0}_{1}_Reverse", areaId, spawnPointId);
			global::Core.Archive.SetBool(key, value);
		}

		public static bool MaxNotif
		{
			get
			{
				return global::Core.Archive.GetBool("Cat_MaxNotif", false);
			}
			set
			{
				global::Core.Archive.SetBool("Cat_MaxNotif", value);
			}
		}
	}

	public static class Enemy
	{
		public static int GetBanCount(int enemyId)
		{
			// Per-enemy keys put the id in the middle. For example, enemy 12 gives
			// "Enemy_12_BanCount".
			return global::Core.Archive.GetInt("Enemy_" + enemyId + "_BanCount", 0);
		}

		public static void SetBanCount(int enemyId, int banCount)
		{
			global::Core.Archive.SetInt("Enemy_" + enemyId + "_BanCount", banCount);
		}

		public static bool GetAdvent(int enemyId)
		{
			return global::Core.Archive.GetBool("Enemy_" + enemyId + "_Advent", false);
		}

		public static void SetAdvent(int enemyId, bool value)
		{
			global::Core.Archive.SetBool("Enemy_" + enemyId + "_Advent", value);
		}

		public static int GetCaptureNum(int enemyId)
		{
			return global::Core.Archive.GetInt("Enemy_" + enemyId + "_CaptureNum", 0);
		}

		public static void SetCaptureNum(int enemyId, int captureNum)
		{
			global::Core.Archive.SetInt("Enemy_" + enemyId + "_CaptureNum", captureNum);
		}

		public static bool GetCaptureRare(int enemyId)
		{
			return global::Core.Archive.GetBool("Enemy_" + enemyId + "_CaptureRare", false);
		}

		public static void SetCaptureRare(int enemyId, bool captureRare)
		{
			global::Core.Archive.SetBool("Enemy_" + enemyId + "_CaptureRare", captureRare);
		}

		public static bool GetSawAlbum(int enemyId)
		{
            return global::Core.Archive.GetBool("Enemy_" + enemyId + "_SawAlbum", false);
		}

		public static void SetSawAlbum(int enemyId, bool value)
		{
			global::Core.Archive.SetBool("Enemy_" + enemyId + "_SawAlbum", value);
		}

		public static bool Lottery
		{
			get
			{
				return global::Core.Archive.GetBool("Enemy_Lottery", false);
			}
			set
			{
				global::Core.Archive.SetBool("Enemy_Lottery", value);
			}
		}

		public static int AdventCatNum
		{
			get
			{
				return global::Core.Archive.GetInt("Enemy_AdventCatNum", 0);
			}
			set
			{
				global::Core.Archive.SetInt("Enemy_AdventCatNum", value);
			}
		}

		public static long EscapeTime
		{
			get
			{
				// Defaults to the current time when no escape time has been stored.
				return long.Parse(global::Core.Archive.GetString("Enemy_EscapeTime", TimeManager.nowTime.ToString()));
			}
			set
			{
				global::Core.Archive.SetString("Enemy_EscapeTime", value.ToString());
			}
		}

		public static bool PreviousFailed
		{
			get
			{
				return global::Core.Archive.GetBool("Enemy_PreviousFailed", false);
			}
			set
			{
				global::Core.Archive.SetBool("Enemy_PreviousFailed", value);
			}
		}

		public static bool Active
		{
			get
			{
				return global::Core.Archive.GetBool("Enemy_Active", false);
			}
			set
			{
                global::Core.Archive.SetBool("Enemy_Active", value);
			}
		}

		public static bool Rare
		{
			get
			{
				return global::Core.Archive.GetBool("Enemy_Rare", false);
			}
			set
			{
				global::Core.Archive.SetBool("Enemy_Rare", value);
			}
		}

		public static int Id
		{
			get
			{
				return global::Core.Archive.GetInt("Enemy_Id", 0);
			}
			set
			{
				global::Core.Archive.SetInt("Enemy_Id", value);
			}
		}

		public static int AreaId
		{
			get
			{
				return global::Core.Archive.GetInt("Enemy_AreaId", 0);
			}
			set
			{
				global::Core.Archive.SetInt("Enemy_AreaId", value);
			}
		}

		public static int AdventNum
		{
			get
			{
				return global::Core.Archive.GetInt("Enemy_AdventNum", 0);
			}
			set
			{
				global::Core.Archive.SetInt("Enemy_AdventNum", value);
			}
		}

		public static int LotteryNum
		{
			get
			{
				return global::Core.Archive.GetInt("Enemy_LotteryNum", 0);
			}
			set
			{
				global::Core.Archive.SetInt("Enemy_LotteryNum", value);
			}
		}

		public static int CatNum
		{
			get
			{
				return global::Core.Archive.GetInt("Enemy_CatNum", 0);
			}
			set
			{
				global::Core.Archive.SetInt("Enemy_CatNum", value);
			}
		}

		public static int Health
		{
			get
			{
				return global::Core.Archive.GetInt("Enemy_Health", 0);
			}
			set
			{
				global::Core.Archive.SetInt("Enemy_Health", value);
			}
		}

		public static bool NoiseEffect
		{
			get
			{
				return global::Core.Archive.GetBool("Enemy_NoiseEffect", false);
			}
			set
			{
				global::Core.Archive.SetBool("Enemy_NoiseEffect", value);
			}
		}

		public static bool AdventEffect
		{
			get
			{
				return global::Core.Archive.GetBool("Enemy_AdventEffect", false);
			}
			set
			{
				global::Core.Archive.SetBool("Enemy_AdventEffect", value);
			}
		}

		public static bool Found
		{
			get
			{
				return global::Core.Archive.GetBool("Enemy_Found", false);
			}
			set
			{
				global::Core.Archive.SetBool("Enemy_Found", value);
			}
		}
	}

	public static class Hint
	{
		public static bool Active
		{
			get
			{
				return global::Core.Archive.GetBool("Hint_Active", false);
			}
			set
			{
				global::Core.Archive.SetBool("Hint_Active", value);
			}
		}

		public static int AreaId
		{
			get
			{
				return global::Core.Archive.GetInt("Hint_AreaId", 0);
			}
			set
			{
				global::Core.Archive.SetInt("Hint_AreaId", value);
			}
		}

		public static bool Bad
		{
			get
			{
				return global::Core.Archive.GetBool("Hint_Bad", false);
			}
			set
			{
				global::Core.Archive.SetBool("Hint_Bad", value);
			}
		}

		public static int LotteryNum
		{
			get
			{
				return global::Core.Archive.GetInt("Hint_LotteryNum", 0);
			}
			set
			{
				global::Core.Archive.SetInt("Hint_LotteryNum", value);
			}
		}

		public static bool Use
		{
			get
			{
				return global::Core.Archive.GetBool("Hint_Use", false);
			}
			set
			{
				global::Core.Archive.SetBool("Hint_Use", value);
			}
		}

		public static bool GetViewArea(int areaId)
		{
			return global::Core.Archive.GetBool("Hint_" + areaId + "_View", false);
		}

		public static void SetViewArea(int areaId, bool value)
		{
            global::Core.Archive.SetBool("Hint_" + areaId + "_View", value);
		}

		public static bool GetViewWasArea(int areaId)
		{
			return global::Core.Archive.GetBool("Hint_" + areaId + "_ViewWas", false);
		}

		public static void SetViewWasArea(int areaId, bool value)
		{
			global::Core.Archive.SetBool("Hint_" + areaId + "_ViewWas", value);
		}
	}

	public static class Item
	{
		public static int FishNum
		{
			get
			{
				// Starts at 300 on a new save and is clamped to 0..9999999. The private setter
				// means outside code changes it only through AddFish and SubFish.
				return global::Core.Archive.GetInt("Item_FishNum", 300);
			}
			private set
			{
				global::Core.Archive.SetInt("Item_FishNum", Mathf.Clamp(value, 0, 9999999));
			}
		}

		public static int CanNum
		{
			get
			{
				// Starts at 1 on a new save and is clamped to 0..99999 by the private setter.
				return global::Core.Archive.GetInt("Item_CanNum", 1);
			}
			private set
			{
				global::Core.Archive.SetInt("Item_CanNum", Mathf.Clamp(value, 0, 99999));
			}
		}

		public static bool CatSummon
		{
			get
			{
				return global::Core.Archive.GetBool("Item_CatSummon", false);
			}
			set
			{
				global::Core.Archive.SetBool("Item_CatSummon", value);
			}
		}

		public static long CatSummonStartTime
		{
			get
			{
				return long.Parse(global::Core.Archive.GetString("Item_CatSummonStartTime", TimeManager.nowTime.ToString()));
			}
			set
			{
				global::Core.Archive.SetString("Item_CatSummonStartTime", value.ToString());
			}
		}

		public static long CatSummonStopTime
		{
			get
			{
				return long.Parse(global::Core.Archive.GetString("Item_CatSummonStopTime", TimeManager.nowTime.ToString()));
			}
			set
			{
				global::Core.Archive.SetString("Item_CatSummonStopTime", value.ToString());
			}
		}

		public static long AddFishTwitter
		{
			get
			{
				// With no saved value this returns TimeManager.nowDay minus TimeManager.day. The
				// other two AddFish day properties use the same default.
				return long.Parse(global::Core.Archive.GetString("Item_AddFishTwitter", (TimeManager.nowDay - TimeManager.day).ToString()));
			}
			set
			{
				global::Core.Archive.SetString("Item_AddFishTwitter", value.ToString());
			}
		}

		public static long AddFishFacebook
		{
			get
			{
				return long.Parse(global::Core.Archive.GetString("Item_AddFishFacebook", (TimeManager.nowDay - TimeManager.day).ToString()));
			}
			set
			{
				global::Core.Archive.SetString("Item_AddFishFacebook", value.ToString());
			}
		}

		public static long AddFishLine
		{
			get
			{
				return long.Parse(global::Core.Archive.GetString("Item_AddFishLine", (TimeManager.nowDay - TimeManager.day).ToString()));
			}
			set
			{
				global::Core.Archive.SetString("Item_AddFishLine", value.ToString());
			}
		}

		public static void AddFish(int value)
		{
			if (value > 0)
			{
				// In the Area status with an AreaController present, the area's own tutorial hook
				// is used. Otherwise tutorial window 9 opens. The tutorial step is skipped when
				// Main is absent, but the fish are still added and the sound still plays.
				if (Singleton<Main>.Instance != null)
				{
					if (Singleton<Main>.Instance.status == Main.Status.Area && Singleton<AreaController>.Instance != null)
					{
						Singleton<AreaController>.Instance.SetAddFishTutorial();
					}
					else
					{
						Singleton<App.Window.TutorialWindow>.Instance.Open(9, true);
					}
				}
				FishNum += value;
				Singleton<AudioManager>.Instance.se.PointUp();
			}
		}

		public static void SubFish(int value)
		{
			if (value > 0)
			{
				// The setter clamps at zero. For example, 50 fish minus 80 stores 0.
				FishNum -= value;
			}
		}

		public static void AddCan(int value)
		{
			if (value > 0)
			{
				// Tutorial window 10 opens before the count changes, and it opens on every
				// positive add.
				Singleton<App.Window.TutorialWindow>.Instance.Open(10, true);
				CanNum += value;
				Singleton<AudioManager>.Instance.se.PointUp();
			}
		}

		public static void SubCan(int value)
		{
			if (value > 0)
			{
				CanNum -= value;
			}
		}
	}

	public static class Note
	{
		public static bool GetRead(int noteId)
		{
			return global::Core.Archive.GetBool("Note_" + noteId + "_Read", false);
		}

		public static void SetRead(int noteId, bool value)
		{
			global::Core.Archive.SetBool("Note_" + noteId + "_Read", value);
		}
	}

	public static class Tutorial
	{
		public static bool GetRead(int id)
		{
			return global::Core.Archive.GetBool("Tutorial_" + id + "_Read", false);
		}

		public static void SetRead(int id, bool value)
		{
			global::Core.Archive.SetBool("Tutorial_" + id + "_Read", value);
		}
	}

	public static class Notify
	{
		public static bool GetEnemyAdvent(int id)
		{
			return global::Core.Archive.GetBool("Notify_" + id + "_EnemyAdvent", false);
		}

		public static void SetEnemyAdvent(int id, bool value)
		{
			global::Core.Archive.SetBool("Notify_" + id + "_EnemyAdvent", value);
		}

		public static int EnemyAdventId
		{
			get
			{
				// Defaults to -1 when no id has been stored.
				return global::Core.Archive.GetInt("Notify_EnemyAdventId", -1);
			}
			set
			{
				global::Core.Archive.SetInt("Notify_EnemyAdventId", value);
			}
		}

		public static long EnemyElapsedTime
		{
			get
			{
				// Defaults to 0 rather than the current time, unlike the other stored times.
				return long.Parse(global::Core.Archive.GetString("Notify_EnemyElapsedTime", "0"));
			}
			set
			{
				global::Core.Archive.SetString("Notify_EnemyElapsedTime", value.ToString());
			}
		}
	}

	public static class Etc
	{
		public static bool SmokeEffect
		{
			get
			{
				return global::Core.Archive.GetBool("Etc_SmokeEffect", false);
			}
			set
			{
				global::Core.Archive.SetBool("Etc_SmokeEffect", value);
			}
		}
	}
}
