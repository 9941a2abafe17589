using System;
using System.Linq;
using App;
using App.Data;
using App.Window;
using Core;
using Host;
using UnityEngine;
using Xunit;
using P = App.Archive.Player;

/// <summary>Jobs 17-19, 29, 30: exp and levels, heart recovery, the header, sound, vibration.</summary>
public class PlayerTests
{
	// To the map, then every tutorial closed (an open window pauses the game).
	static void ToMap()
	{
		Game.ToMap();
		Game.CloseTutorials();
	}

	static string Line(string show, string path)
	{
		return show.Split('\n').FirstOrDefault(l => l.Contains(path + "  ")) ?? "";
	}

	static int Count(string line)
	{
		return Engine.Printed.Count(l => l == line);
	}

	[Fact]
	public void ACatsExpLevelsUpWithTheEffectFishTutorialEightAndNewAreas()
	{
		ToMap();
		Game.Do("tap Area05");
		Assert.Equal(Main.Status.Map, Main.Instance.status);
		Game.Do("tap Area01");
		Game.Do("wait 1");
		Game.CloseTutorials();
		P.AddExp(28);
		P.health = 2;
		Engine.Printed.Clear();
		string cat = Game.Show().Split('\n').First(l => l.Contains("/Cats/Cat_")).Split(new[] { "/SpriteWrap" }, StringSplitOptions.None)[0];
		Assert.Equal("", Game.Do("tap " + cat));
		Assert.Equal(2, P.level);
		Assert.Equal(0, P.exp);
		Assert.Equal(6, P.health);
		Assert.Equal(400, App.Archive.Item.FishNum);
		Assert.Contains("[se] expFull", Engine.Printed);
		Assert.True(Main.Instance.pause);
		Game.Do("wait 6");
		Assert.Equal(new[] { "[se] levelUp1", "[se] levelUp2" }, Engine.Printed.Where(l => l.StartsWith("[se] levelUp")));
		Assert.Contains("Header/Level  sprite=level_2", Game.Show());
		Game.CloseTutorials();
		Assert.True(App.Archive.Tutorial.GetRead(8));
		Game.Do("tap MapButton");
		Game.Do("wait 1");
		Assert.Contains("Map/MapNotYet  sprite=map_notyet_lv2", Game.Show());
		Game.Do("tap Area05");
		Game.Do("wait 1");
		Assert.Equal(Main.Status.Area, Main.Instance.status);
	}

	[Fact]
	public void ExpRulesBonusTableChainedLevelsClampAndMaxLevel()
	{
		ToMap();
		var bonus = Kit.Data<BonusData>("BonusData");
		int Bonus(BonusData.Kind k) => bonus.expList.Find(a => a.kind == k).value;
		PlayerManager.Instance.AddExp(PlayerManager.Type.Hint);
		PlayerManager.Instance.AddExp(PlayerManager.Type.Enemy);
		PlayerManager.Instance.AddExp(PlayerManager.Type.Cat);
		Assert.Equal(Bonus(BonusData.Kind.Hint) + Bonus(BonusData.Kind.Enemy) + Bonus(BonusData.Kind.Cat), P.exp);
		P.AddExp(-5);
		P.SubExp(-5);
		Assert.Equal(27, P.exp);
		// 27 + 70 = 97: level 1 needs 30 (67 left), level 2 needs 60 (7 left) -> level 3
		Engine.Printed.Clear();
		P.AddExp(70);
		Assert.Equal(3, P.level);
		Assert.Equal(7, P.exp);
		Assert.Equal(8, P.maxHealth);
		Assert.Equal(8, P.health);
		Assert.Equal(2, Count("[se] expFull"));
		Assert.Equal(500, App.Archive.Item.FishNum);
		P.SubExp(100);
		Assert.Equal(0, P.exp);
		// a huge gain is clamped to 32767 and climbs to the last level, which keeps taking its 500
		P.AddExp(100000);
		Assert.Equal(P.MaxLevel, P.level);
		Assert.Equal(12, P.maxHealth);
		Assert.Equal((32767 - 100 - 150 - 220 - 300 - 400) % 500, P.exp);
		P.level = 20;
		Assert.Equal(8, P.level);
	}

	[Fact]
	public void HeartsRecoverOnePerIntervalWithTheSoundAndHoldStillDuringASearch()
	{
		ToMap();
		P.health = 2;
		Engine.Printed.Clear();
		P.SetAddHealthStartTime(TimeManager.nowTime - 250);
		Player.Frame();
		Assert.Equal(4, P.health);
		Assert.Equal(1, Count("[se] recovery"));
		string show = Game.Show();
		Assert.Contains("Heart2  sprite=heart_max", show);
		Assert.Contains("Heart3  sprite=heart_none", show);
		// a search holds the clock: 60 s before it count, time passed during it does not
		P.SetAddHealthStartTime(TimeManager.nowTime - 60);
		Player.Frame();
		EnemyManager.Instance.CreateEnemy(Kit.Data<EnemyData>("EnemyData").EnemyList[0]);
		Player.Frame();
		P.SetAddHealthStartTime(TimeManager.nowTime - 310);
		Game.Do("wait 0.5");
		Assert.Equal(4, P.health);
		Assert.InRange(TimeManager.nowTime - P.GetAddHealthStartTime(), 60, 62);
	}

	[Fact]
	public void RecoveryRulesLeftoverClampPauseAndNoSoundOnTheTitle()
	{
		Game.Boot();
		P.health = 1;
		Engine.Printed.Clear();
		// on the title the clock is held (a pause); coming back to the app counts the time away
		P.SetAddHealthStartTime(TimeManager.nowTime - 130);
		Game.Do("pause");
		Game.Do("resume");
		Assert.Equal(2, P.health);
		Assert.Equal(0, Count("[se] recovery"));
		// the leftover 10 s of the interval is dropped
		Assert.True(TimeManager.nowTime - P.GetAddHealthStartTime() < 5);
		P.SetAddHealthStartTime(TimeManager.nowTime - 30);
		Game.Do("tap ConsentYes");
		Game.Do("wait 1");
		Game.Do("tap StartButton");
		Game.Do("wait 2");
		// the tutorial window is open: a pause holds the 30 s counted so far, nothing recovers
		Assert.True(TutorialWindow.Instance.open);
		P.SetAddHealthStartTime(TimeManager.nowTime - 1000);
		Game.Do("wait 0.2");
		Game.CloseTutorials();
		Assert.Equal(2, P.health);
		Assert.InRange(TimeManager.nowTime - P.GetAddHealthStartTime(), 30, 32);
		// ten intervals at once stop at the maximum
		P.SetAddHealthStartTime(TimeManager.nowTime - 1200);
		Player.Frame();
		Assert.Equal(P.maxHealth, P.health);
		Assert.Equal(6, P.health);
	}

	[Fact]
	public void HeaderShowsGaugeHeartsCountersBadgesStatusAndMenuWhileTheAlbumHidesIt()
	{
		ToMap();
		P.AddExp(15);
		P.health = 3;
		App.Archive.Item.AddFish(100);
		Game.Do("wait 0.1");
		Assert.True(Engine.Find("FishIcon").transform.localScale.x > 1);
		Assert.Equal(0.5f, Engine.Find("ExpGauge").GetComponent<UISprite>().fillAmount, 3);
		string show = Game.Show();
		Assert.Contains("Heart2  sprite=heart_half", show);
		Assert.Contains("Heart3  sprite=heart_none", show);
		// level 1 holds 3 hearts: the rest are grey; one health point blinks the first
		Assert.Equal(Color.white, Engine.Find("Heart3").GetComponent<UISprite>().color);
		Assert.Equal(Color.gray, Engine.Find("Heart4").GetComponent<UISprite>().color);
		P.health = 1;
		Player.Frame();
		Assert.True(Engine.Find("Heart1").GetComponent<TweenAlpha>().enabled);
		P.health = 3;
		Player.Frame();
		Assert.False(Engine.Find("Heart1").GetComponent<TweenAlpha>().enabled);
		Assert.Equal(1f, Engine.Find("Heart1").GetComponent<UISprite>().alpha);
		Game.Do("wait 0.4");
		// counting up at 100 a second: 350 after half a second
		Assert.EndsWith("FishDigit2  sprite=number_3", Line(Game.Show(), "FishDigit2"));
		Assert.EndsWith("FishDigit1  sprite=number_5", Line(Game.Show(), "FishDigit1"));
		Game.Do("wait 1");
		show = Game.Show();
		Assert.Contains("FishDigit2  sprite=number_4", show);
		Assert.Contains("FishDigit1  sprite=number_0", show);
		// badges: a note page opens at level 2, a capture not yet seen in the album
		Assert.DoesNotContain("NoteNew", show);
		Assert.DoesNotContain("AlbumNew", show);
		App.Archive.Enemy.SetCaptureNum(1, 1);
		P.AddExp(15);
		Game.Do("wait 6");
		Game.CloseTutorials();
		show = Game.Show();
		Assert.Contains("Menu/NoteButton/NoteNew  sprite=note_new", show);
		Assert.Contains("Menu/AlbumButton/AlbumNew  sprite=album_new", show);
		// status: the mood rises with the draw count, with its sound and flash
		App.Archive.Enemy.LotteryNum = 1;
		Player.Frame();
		Engine.Printed.Clear();
		App.Archive.Enemy.LotteryNum = 2;
		Player.Frame();
		Assert.Equal(1, Count("[se] enemyStatus"));
		show = Game.Show();
		Assert.Contains("Status/StatusMood  anim=status_mood_medium", show);
		Assert.Contains("Status/MoodMedium/MoodMediumFlash1", show);
		// status: the monster's level during a search (captured once: its level sprite)
		EnemyManager.Instance.CreateEnemy(Kit.Data<EnemyData>("EnemyData").EnemyList[0]);
		Game.Do("wait 4");
		Game.CloseTutorials();
		Assert.Contains("Status/StatusApp  sprite=status_level_1", Game.Show());
		// menu: each button opens its screen; on the album the header hides, the menu stays
		foreach (var (button, status) in new[] { ("ShopButton", Main.Status.Shop), ("NoteButton", Main.Status.Note),
			("SettingButton", Main.Status.Setting), ("AlbumButton", Main.Status.Album) })
		{
			Game.Do("tap MapButton");
			Game.Do("wait 1");
			Game.CloseTutorials();
			Assert.Equal("", Game.Do("tap " + button));
			Game.Do("wait 1");
			Assert.Equal(status, Main.Instance.status);
			if (status == Main.Status.Setting)
			{
				Game.Do("tap SettingClose");
				Game.Do("wait 1");
			}
		}
		Game.CloseTutorials();
		show = Game.Show();
		Assert.DoesNotContain("UI/Header/", show);
		Assert.Contains("UI/Menu/MapButton", show);
		Assert.Equal("", Game.Do("tap MapButton"));
		Game.Do("wait 1");
		Assert.Equal(Main.Status.Map, Main.Instance.status);
		Assert.Contains("UI/Header/Level", Game.Show());
	}

	// A muted source still prints its line, marked " (muted)"; the mark is the mute at the moment it starts.
	[Fact]
	public void MusicPerScreenEffectsPerActionAndTheSoundSwitchMarksLinesMuted()
	{
		Game.Boot();
		Assert.Contains("[bgm] title", Engine.Printed);
		Game.Do("tap ConsentYes");
		Game.Do("wait 1");
		Game.Do("tap StartButton");
		Game.Do("wait 2");
		Assert.Contains("[se] gameStart", Engine.Printed);
		Assert.Contains("[bgm] mapAndArea", Engine.Printed);
		Game.CloseTutorials();
		Engine.Printed.Clear();
		Game.Do("tap NoteButton");
		Game.Do("wait 1");
		Assert.Contains("[se] button", Engine.Printed);
		Assert.Contains("[bgm] note", Engine.Printed);
		Game.Do("tap SettingButton");
		Game.Do("wait 1");
		Game.Do("tap SettingSound");
		Assert.False(App.Archive.Setting.Audio);
		Assert.Contains("SettingSound  sprite=setting_sound_off", Game.Show());
		Game.Do("wait 0.1");
		Engine.Printed.Clear();
		Game.Do("tap SettingClose");
		Game.Do("wait 1");
		Game.Do("tap MapButton");
		Game.Do("wait 1");
		Assert.Equal(new[] { "[bgm] note (muted)", "[se] settingClose (muted)", "[bgm] mapAndArea (muted)", "[se] button (muted)" }, Engine.Printed.Where(l => l.StartsWith("[se]") || l.StartsWith("[bgm]")));
		Game.Do("tap SettingButton");
		Game.Do("wait 1");
		Game.Do("tap SettingSound");
		Game.Do("wait 0.1");
		Engine.Printed.Clear();
		Game.Do("tap SettingClose");
		Assert.Equal(new[] { "[se] settingClose" }, Engine.Printed.Where(l => l.StartsWith("[se]")));
	}

	[Fact]
	public void VibrationOnTheSwitchOnlyWhenOnOnAnAttackAndThreePulsesOnACapture()
	{
		ToMap();
		Game.Do("tap SettingButton");
		Game.Do("wait 1");
		Engine.Printed.Clear();
		Game.Do("tap SettingVibrate");
		Assert.False(App.Archive.Setting.Vibrate);
		Assert.Equal(0, Count("[vibrate]"));
		Game.Do("tap SettingVibrate");
		Assert.Equal(1, Count("[vibrate]"));
		Game.Do("tap SettingClose");
		Game.Do("wait 1");
		var enemy = Kit.Data<EnemyData>("EnemyData").EnemyList[0];
		EnemyManager.Instance.CreateEnemy(enemy);
		Game.Do("wait 4");
		Game.CloseTutorials();
		Game.Do(string.Format("tap Area{0:D2}", App.Archive.Enemy.AreaId));
		Game.Do("wait 1");
		Game.CloseTutorials();
		Engine.Printed.Clear();
		int health = P.health;
		Game.Do("wait 10");
		Assert.InRange(Count("[vibrate]"), 1, 2);
		Assert.Equal(health - Count("[vibrate]"), P.health);
		for (int i = 0; i < enemy.Health; i++)
		{
			Assert.Equal("", Game.Do("tap Monster"));
		}
		Engine.Printed.Clear();
		var frames = new System.Collections.Generic.List<int>();
		for (int f = 0; f < 300; f++)
		{
			Player.Frame();
			if (Count("[vibrate]") > frames.Count)
			{
				frames.Add(f);
			}
		}
		Assert.Equal(3, frames.Count);
		Assert.InRange(frames[1] - frames[0], 35, 37);
		Assert.InRange(frames[2] - frames[1], 35, 37);
	}
}
