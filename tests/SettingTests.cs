/*
 * Drives the game with Game.Do commands and reads the Game.Show dump to check the settings screen,
 * the tutorial queue, the Debug scene, the development overlays and the cat placement tool. Each
 * test starts from its own boot (Game.Boot, Game.ToMap or Player.Start). Assertions look at the
 * dumped scene lines, at the sound, vibration and ad lines in Engine.Printed, and at App.Archive
 * values. Tutorials are either marked read up front or closed with CloseTutorial before the next
 * tap.
 */
using App;
using App.Window;
using Host;
using UnityEngine;
using Xunit;

/// <summary>Settings, tutorials, the Debug scene, the development overlays and the cat placement tool.</summary>
public class SettingTests
{
	/// <summary>
	/// Expected dump lines for tutorials 1, 2 and 3. The first two come up in turn on the map; the
	/// third comes up on entering an area or on replaying entry 003 from the how-to list.
	/// </summary>
	const string Tut1 = "TutorialMessage  text=Tap an area on the map";
	const string Tut2 = "TutorialMessage  text=The cat icons on the map";
	const string Tut3 = "TutorialMessage  text=Tap a shadow cat to catch it";

	/// <summary>
	/// Marks ids 1 to 11 read, the same range the how-to list shows (its last entry is 011), so
	/// none of them comes up later in the test.
	/// </summary>
	static void ReadAllTutorials()
	{
		for (int id = 1; id <= 11; id++)
		{
			App.Archive.Tutorial.SetRead(id, true);
		}
	}

	/// <summary>
	/// After this returns, the dump shows the next queued tutorial or a closed window, as the tests
	/// below assert.
	/// </summary>
	static void CloseTutorial()
	{
		Game.Do("wait 0.6");
		Game.Do("tap TutorialWindow");
		Game.Do("wait 0.5");
	}

	[Fact]
	public void SettingsSwitchesHowToAdCreditsAndCloseBackToTheArea()
	{
		Game.Boot();
		ReadAllTutorials();
		Game.Do("tap ConsentYes");
		Game.Do("wait 1");
		Game.Do("tap StartButton");
		Game.Do("wait 2");
		Game.Do("tap Area01");
		Game.Do("wait 1");
		Game.Do("tap SettingButton");
		Game.Do("wait 1");
		string shown = Game.Show();
		Assert.Contains("SettingGimmick  sprite=setting_gimmick_on", shown);
		Assert.Contains("SettingSound  sprite=setting_sound_on", shown);
		Assert.Contains("SettingVibrate  sprite=setting_vibrate_on", shown);

		Game.Do("tap SettingGimmick");
		Game.Do("tap SettingSound");
		// Clearing after sound is off leaves only the vibrate switch's own lines: no [vibrate],
		// since vibration is being turned off, and its switch sound marked muted.
		Engine.Printed.Clear();
		Game.Do("tap SettingVibrate");
		shown = Game.Show();
		Assert.Contains("SettingGimmick  sprite=setting_gimmick_off", shown);
		Assert.Contains("SettingSound  sprite=setting_sound_off", shown);
		Assert.Contains("SettingVibrate  sprite=setting_vibrate_off", shown);
		Assert.False(App.Archive.Setting.Gimmick);
		Assert.Equal(new[] { "[se] settingSwitch (muted)" }, Engine.Printed);

		// With sound back on, turning vibration on prints [vibrate] first, then the unmuted switch
		// sound.
		Game.Do("tap SettingSound");
		Engine.Printed.Clear();
		Game.Do("tap SettingVibrate");
		Assert.Equal(new[] { "[vibrate]", "[se] settingSwitch" }, Engine.Printed);

		// The how-to list runs to entry 011; tapping entry 003 replays tutorial 3, and closing the
		// list removes the grid.
		Game.Do("tap SettingHowTo");
		Game.Do("wait 0.5");
		Assert.Contains("TutorialGrid/011/Label  text=Rare Monsters", Game.Show());
		Game.Do("tap TutorialGrid/003");
		Game.Do("wait 0.5");
		Assert.Contains(Tut3, Game.Show());
		CloseTutorial();
		Game.Do("tap TutorialListClose");
		Game.Do("wait 0.5");
		Assert.DoesNotContain("TutorialGrid", Game.Show());

		Game.Do("tap SettingAd");
		Assert.Contains("[ad] view", Engine.Printed);

		// The credit texture is present after the first tap on the window and gone after the
		// second.
		Game.Do("tap SettingCredit");
		Game.Do("wait 0.3");
		Game.Do("tap CreditWindow");
		Game.Do("wait 0.3");
		Assert.Contains("texture=credit", Game.Show());
		Game.Do("tap CreditWindow");
		Game.Do("wait 0.3");
		Assert.DoesNotContain("texture=credit", Game.Show());

		// Settings were opened from Area01, so closing returns to the Area status with that area's
		// background.
		Game.Do("tap SettingClose");
		Game.Do("wait 1.5");
		Assert.Equal(Main.Status.Area, Main.Instance.status);
		shown = Game.Show();
		Assert.Contains("Area/AreaBackground  texture=area_A1_bg", shown);
		Assert.DoesNotContain("SettingGimmick", shown);
	}

	[Fact]
	public void TutorialsShowOneAtATimeOnceAndNotAfterARestart()
	{
		Game.ToMap();
		Assert.Contains(Tut1, Game.Show());
		Assert.False(App.Archive.Tutorial.GetRead(2));
		CloseTutorial();
		Assert.Contains(Tut2, Game.Show());
		CloseTutorial();
		Assert.False(TutorialWindow.Instance.open);
		Game.Do("tap Area01");
		Game.Do("wait 1");
		Assert.Contains(Tut3, Game.Show());
		CloseTutorial();
		// Read flags set before this pause outlast Core.Archive.DeleteAll and the restart, so the
		// StartButton tap goes straight through and Area01 shows no tutorial 3.
		Game.Do("pause");

		Core.Archive.DeleteAll();
		Player.Start();
		Game.Do("wait 4");
		Game.Do("tap StartButton");
		Game.Do("wait 2");
		Game.Do("tap Area01");
		Game.Do("wait 1");
		Assert.Equal(Main.Status.Area, Main.Instance.status);
		Assert.DoesNotContain("TutorialMessage", Game.Show());
	}

	[Fact]
	public void DebugSceneShowsAndChangesThePlayersValuesResetsAndGoesBack()
	{
		Game.Boot();
		Game.Do("tap DebugButton");
		Game.Do("wait 0.2");
		Assert.Equal("Debug", Engine.CurrentScene);
		string shown = Game.Show();
		Assert.Contains("Debug/Level  text=1", shown);
		Assert.Contains("Debug/Exp  text=0", shown);
		Assert.Contains("Debug/Hp  text=3", shown);
		Assert.Contains("Debug/Can  text=1", shown);
		Assert.Contains("Debug/Fish  text=300", shown);

		// Hp text is half the health points, so one HpDown shows 2.5; the level-up then refills it
		// to the level-2 maximum of 3.
		Game.Do("tap HpDownButton");
		Assert.Contains("Debug/Hp  text=2.5", Game.Show());
		Game.Do("tap LevelUpButton");
		Assert.Contains("Debug/Hp  text=3", Game.Show());
		Game.Do("tap CanUpButton");
		Game.Do("tap FishDownButton");
		// Expected after these taps: CanUp adds 10 (1 to 11), FishDown takes 100 (300 to 200), and
		// ExpUp carries level 2 to 3 with 40 left and a refill to 4 hearts.
		Game.Do("tap ExpUpButton");
		shown = Game.Show();
		Assert.Contains("Debug/Level  text=3", shown);
		Assert.Contains("Debug/Exp  text=40", shown);
		Assert.Contains("Debug/Hp  text=4", shown);
		Assert.Contains("Debug/Can  text=11", shown);
		Assert.Contains("Debug/Fish  text=200", shown);

		// These set monster 1's capture count to 4 and its rare flag; ResetButton clears both
		// along with the level.
		Game.Do("tap EnemyGet4Button");
		Game.Do("tap EnemyGetRareButton");
		Assert.Equal(4, App.Archive.Enemy.GetCaptureNum(1));
		Assert.True(App.Archive.Enemy.GetCaptureRare(1));
		Game.Do("tap ResetButton");
		Assert.Contains("Debug/Level  text=1", Game.Show());
		Assert.Equal(0, App.Archive.Enemy.GetCaptureNum(1));
		Assert.False(App.Archive.Enemy.GetCaptureRare(1));

		Game.Do("tap BackButton");
		Game.Do("wait 0.2");
		Assert.Equal("Main", Engine.CurrentScene);
	}

	[Fact]
	public void OverlaysToggleOnAFourFingerTouchAndFpsSettingSetsTheFrameRate()
	{
		Game.Boot();
		Assert.Equal(60, Application.targetFrameRate);
		Assert.DoesNotContain("FPSCounter", Game.Show());
		// A four-finger touch turns on the counter and the build text together; a second touch
		// hides both.
		Game.Do("touch 4");
		Game.Do("wait 1");
		string shown = Game.Show();
		Assert.Contains("FPSCounter  text=60 FPS", shown);
		Assert.Contains("BuildDateText  text=Build: 2026-12-14", shown);
		Game.Do("touch 4");
		Game.Do("wait 0.1");
		shown = Game.Show();
		Assert.DoesNotContain("FPSCounter", shown);
		Assert.DoesNotContain("BuildDateText", shown);
	}

	[Fact]
	public void CatPlacementToolShowsTheChoiceAndKeepsTheCatInsideTheArea()
	{
		Player.Start("CatInfo");
		string shown = Game.Show();
		Assert.Contains("AreaBg  texture=area_A1_bg", shown);
		Assert.Contains("Area/Cat  sprite=kageneko_01 at 320,-400 scale 1,1", shown);
		// The four set commands pick the area, the cat, its position and its scale. The dump shows
		// y with its sign flipped, so 200 becomes -200.
		Game.Do("set CatInfo 場所リスト 公園");
		Game.Do("set CatInfo 影猫リスト 眠り1");
		Game.Do("set CatInfo 影猫の位置 100,200");
		Game.Do("set CatInfo 影猫の大きさ 1.5");
		shown = Game.Show();
		Assert.Contains("AreaBg  texture=area_B3_bg", shown);
		Assert.Contains("Area/Cat  sprite=kageneko_06 at 100,-200 scale 1.5,1.5", shown);

		// Out-of-range input is clamped: x 900 is cut to 640, y -50 (which would show as 50) to 0,
		// and scale 3 to 2.
		Game.Do("set CatInfo 影猫の位置 900,-50");
		Game.Do("wait 0.1");
		Game.Do("set CatInfo 影猫の大きさ 3");
		Assert.Contains("Area/Cat  sprite=kageneko_06 at 640,0 scale 2,2", Game.Show());
	}

	[Fact]
	public void DebugButtonsKeepLevelAndHeartsWithinTheirLimits()
	{
		Game.Boot();
		Game.Do("tap DebugButton");
		Game.Do("wait 0.2");
		// At level 1 with full hearts, LevelDown and HpUp change nothing; LvUpCheck leaves exp at
		// 29, one short of the 30 that level 1 needs.
		Game.Do("tap LevelDownButton");
		Game.Do("tap HpUpButton");
		Game.Do("tap LvUpCheckButton");
		string shown = Game.Show();
		Assert.Contains("Debug/Level  text=1", shown);
		Assert.Contains("Debug/Hp  text=3", shown);
		Assert.Contains("Debug/Exp  text=29", shown);
		// Nine level-ups stop at the cap of 8. The 5.5 is level 8's 6 hearts less the half taken
		// by the last HpDown, so LevelUp refills hearts even at the cap.
		for (int i = 0; i < 9; i++)
		{
			Game.Do("tap LevelUpButton");
			Game.Do("tap HpDownButton");
		}
		Game.Do("tap LvUpCheckButton");
		shown = Game.Show();
		Assert.Contains("Debug/Level  text=8", shown);
		Assert.Contains("Debug/Exp  text=29", shown);
		Assert.Contains("Debug/Hp  text=5.5", shown);
		// Thirteen half-heart taps from 5.5: the eleventh reaches 0 and the last two leave it
		// there.
		for (int i = 0; i < 13; i++)
		{
			Game.Do("tap HpDownButton");
		}
		Assert.Contains("Debug/Hp  text=0", Game.Show());
	}

	[Fact]
	public void TheTutorialQueueChecksReadWhenItsTurnComesAndReplaysWithoutMarking()
	{
		Game.ToMap();
		Assert.Contains(Tut1, Game.Show());
		// Tutorial 1 is showing with 2 queued behind it; 7 is queued twice and 9 once with false,
		// and 2 is marked read while it waits.
		TutorialWindow.Instance.Open(7, true);
		TutorialWindow.Instance.Open(7, true);
		TutorialWindow.Instance.Open(9, false);
		App.Archive.Tutorial.SetRead(2, true);
		CloseTutorial();
		Game.Do("tap TutorialWindow");
		Game.Do("wait 0.5");
		// Tutorial 2 is skipped because it was read by its turn; 7 shows here, and its second copy
		// does not come up after it.
		Assert.Contains("TutorialMessage  text=Trade cans for fish", Game.Show());
		CloseTutorial();
		Assert.Contains("TutorialMessage  text=Fish are spent", Game.Show());
		// Opened with false, tutorial 9 is shown but left unread.
		Assert.False(App.Archive.Tutorial.GetRead(9));
		CloseTutorial();
		Assert.False(TutorialWindow.Instance.open);
	}

	[Fact]
	public void InAReleaseBuildTheOverlaysStayHidden()
	{
		Game.DeleteSaves();
		Core.Archive.DeleteAll();
		Player.Start();
		Debug.isDebugBuild = false;
		Game.Do("wait 4");
		Game.Do("touch 4");
		Game.Do("wait 1");
		string shown = Game.Show();
		Assert.Contains("ConsentYes", shown);
		Assert.DoesNotContain("FPSCounter", shown);
		Assert.DoesNotContain("BuildDateText", shown);
	}
}
