/*
 * The player is started from a chosen save state (no file, only the SD-card copy, or both copies)
 * and followed through Boot into Main. The tests check the scene, which file survives and the
 * loaded values. Other tests cover saving on pause and quit, the debug reset, the title and
 * consent flow, the promo web view and the escape quit window. Pause and quit write
 * Game.LocalFile, which is then reloaded to check the values.
 */
using System.IO;
using App;
using App.Window;
using Host;
using UnityEngine;
using Xunit;

/// <summary>Jobs 1-4 and 28: boot and the save copies, save data, title screen, promo page, quit.</summary>
public class BootTests
{
	// Writes a save holding only this fish count at the path, leaving memory empty.
	static void WriteSave(string path, int fish)
	{
		Core.Archive.DeleteAll();
		Core.Archive.SetInt("Item_FishNum", fish);
		Core.Archive.Save(path);
		// Memory is cleared again, so boot can get its values only from the file.
		Core.Archive.DeleteAll();
	}

	[Fact]
	public void BootMovesAnSDCardOnlySaveToTheInternalPathAndOpensMainWithItsValues()
	{
		// With no save at all, two frames after the start are enough to reach Main.
		Game.DeleteSaves();
		Core.Archive.DeleteAll();
		Player.Start();
		Player.Frame();
		Player.Frame();
		Assert.Equal("Main", Engine.CurrentScene);

		Game.DeleteSaves();
		// A save found only on the SD card is moved to the internal path and loaded, so its fish
		// count of 1234 arrives.
		WriteSave(Game.SDCardFile, 1234);
		Player.Start();
		Player.Frame();
		Player.Frame();
		Assert.Equal("Main", Engine.CurrentScene);
		Assert.False(File.Exists(Game.SDCardFile));
		Assert.True(File.Exists(Game.LocalFile));
		Assert.Equal(1234, App.Archive.Item.FishNum);
	}

	[Fact]
	public void WithBothCopiesBootFadesInAndEachVersionButtonKeepsItsCopy()
	{
		foreach (bool sdCard in new[] { true, false })
		{
			Game.DeleteSaves();
			WriteSave(Game.LocalFile, 111);
			WriteSave(Game.SDCardFile, 222);
			Player.Start();
			// With both copies present, the version buttons ignore taps during the fade-in. After
			// 0.6 s the scene is still Boot and the message shows.
			Assert.StartsWith("collider disabled", Game.Do("tap UseVer1_1Button"));
			Game.Do("wait 0.6");
			Assert.Equal("Boot", Engine.CurrentScene);
			Assert.DoesNotContain("Fade", Game.Show());
			Assert.Contains("BootMessage", Game.Show());

			// The first choice is taken, and the other button then finds no enabled camera. After
			// about a second Main loads the chosen copy's fish count, and only the internal file
			// remains.
			Assert.Equal("", Game.Do(sdCard ? "tap UseVer1_1Button" : "tap UseVer1_2Button"));
			Assert.StartsWith("no enabled UICamera", Game.Do("tap UseVer1_2Button"));
			Game.Do("wait 0.6");
			Assert.Contains("Fade", Game.Show());
			Assert.Equal("Boot", Engine.CurrentScene);
			Game.Do("wait 0.5");
			Assert.Equal("Main", Engine.CurrentScene);
			Assert.Equal(sdCard ? 222 : 111, App.Archive.Item.FishNum);
			Assert.True(File.Exists(Game.LocalFile));
			Assert.False(File.Exists(Game.SDCardFile));
		}
	}

	[Fact]
	public void ValuesSetInPlaySurviveQuitAndARestartAndPauseSavesTheFileEncrypted()
	{
		Game.ToMap();
		// From the default 300 fish, 50 more makes 350. Pausing writes the file, and neither the
		// key nor the value appears in it as plain text.
		App.Archive.Item.AddFish(50);
		Game.Do("pause");
		string file = File.ReadAllText(Game.LocalFile);
		Assert.DoesNotContain("Item_FishNum", file);
		Assert.DoesNotContain("350", file);
		Core.Archive.DeleteAll();
		Core.Archive.Load(Game.LocalFile);
		Assert.Equal(350, App.Archive.Item.FishNum);
		Game.Do("resume");

		App.Archive.Item.AddCan(2);
		// Quit also saves the cans. A fresh start after clearing memory brings back 350 fish and 3
		// cans, the default 1 plus 2.
		Game.Do("quit");
		Core.Archive.DeleteAll();
		Player.Start();
		Game.Do("wait 1");
		Assert.Equal("Main", Engine.CurrentScene);
		Assert.Equal(350, App.Archive.Item.FishNum);
		Assert.Equal(3, App.Archive.Item.CanNum);
	}

	[Fact]
	public void TheDebugScenesResetBringsBackTheDefaults()
	{
		Game.ToMap();
		App.Archive.Item.AddFish(50);
		App.Archive.Item.AddCan(2);
		App.Archive.Player.level = 3;
		Game.Do("tap DebugButton");
		Game.Do("wait 0.5");
		Assert.Equal("Debug", Engine.CurrentScene);
		string before = Game.Show();
		Assert.Contains("Level  text=3", before);
		Assert.DoesNotContain("Fish  text=300", before);
		// Reset restores the defaults of 300 fish, 1 can and level 1.
		Game.Do("tap ResetButton");
		string after = Game.Show();
		Assert.Contains("Fish  text=300", after);
		Assert.Contains("Can  text=1", after);
		Assert.Contains("Level  text=1", after);
	}

	[Fact]
	public void TitleShowsTheMessageThenConsentThenStartFadesToTheMapWithItsMusic()
	{
		Game.DeleteSaves();
		Core.Archive.DeleteAll();
		Player.Start();
		// The message is up at 2.9 s and gone by 3.4 s, and the consent buttons show by 3.7 s.
		// Choosing No saves Gimmick as false.
		Game.Do("wait 2.9");
		Assert.Contains("TitleMessageLabel", Game.Show());
		Game.Do("wait 0.5");
		Assert.DoesNotContain("TitleMessageLabel", Game.Show());
		Game.Do("wait 0.3");
		Assert.Contains("ConsentNo", Game.Show());
		Game.Do("tap ConsentNo");
		Game.Do("wait 0.5");
		Assert.False(App.Archive.Setting.Gimmick);
		string title = Game.Show();
		Assert.DoesNotContain("ConsentNo", title);
		Assert.Contains("StartButton", title);
		Assert.Contains("AzamiButton", title);

		Engine.Printed.Clear();
		Game.Do("tap StartButton");
		Game.Do("wait 0.2");
		// Once Start is tapped, input is off, so a second tap reaches nothing.
		Assert.Equal("no enabled UICamera", Game.Do("tap StartButton"));
		Game.Do("wait 1.5");
		Assert.Equal(Main.Status.Map, Main.Instance.status);
		Assert.Contains("[se] gameStart", Game.Printed());
		Assert.Contains("[bgm] mapAndArea", Game.Printed());
	}

	[Fact]
	public void TheTitleMessageTakesATapOnlyAfterHalfASecondAndALaterBootSkipsTheConsent()
	{
		Game.DeleteSaves();
		Core.Archive.DeleteAll();
		Player.Start();
		Game.Do("wait 0.7");
		Assert.Equal("no enabled UICamera", Game.Do("tap Title"));
		TitleController.Instance.gameObject.SendMessage("OnClick"); // a tap 0.2 s into the title
		// The early click changes nothing: the message still shows. The tap after it dismisses the
		// message and brings up consent.
		Game.Do("wait 0.5");
		Assert.Contains("TitleMessageLabel", Game.Show());
		Assert.Equal("", Game.Do("tap Title"));
		Game.Do("wait 0.5");
		string consent = Game.Show();
		Assert.DoesNotContain("TitleMessageLabel", consent);
		Assert.Contains("ConsentYes", consent);
		Game.Do("tap ConsentYes");
		Assert.True(App.Archive.Setting.Gimmick);
		Game.Do("quit");

		// On a second boot the stored consent is kept, so after the message the title goes
		// straight to Start.
		Player.Start();
		Game.Do("wait 2.5");
		Assert.Contains("TitleMessageLabel", Game.Show());
		Game.Do("wait 1");
		string second = Game.Show();
		Assert.DoesNotContain("TitleMessageLabel", second);
		Assert.DoesNotContain("ConsentYes", second);
		Assert.Contains("StartButton", second);
		Assert.True(App.Archive.Setting.Gimmick);
	}

	[Fact]
	public void ThePromoPageOpensClosesAndItsMessageOpensTheStorePage()
	{
		Game.Boot();
		Game.Do("tap ConsentYes");
		Game.Do("wait 0.5");
		Engine.Printed.Clear();
		Game.Do("tap AzamiButton");
		Game.Do("wait 0.3");
		Assert.Contains("[webview] load http://content.example/yam2/azami.html", Game.Printed());
		Assert.Contains("[webview] visible True", Game.Printed());
		// The web view gets its page, is made visible and is inset by these margins.
		Assert.Contains("[webview] margins 40 85 40 198", Game.Printed()); // on the 640 x 1136 screen
		string open = Game.Show();
		Assert.Contains("AzamiPanel", open);
		Assert.DoesNotContain("StartButton", open);

		Game.Do("tap AzamiClose");
		Game.Do("wait 0.3");
		Assert.Contains("[webview] visible False", Game.Printed());
		string closed = Game.Show();
		Assert.DoesNotContain("AzamiPanel", closed);
		Assert.Contains("StartButton", closed);

		Game.Do("tap AzamiButton");
		Game.Do("wait 0.3");
		Engine.Printed.Clear();
		// This command acts as the page's own close message. It hides the web view, opens the
		// store page and returns to the title. Afterwards no page is open to receive it again.
		Assert.Equal("", Game.Do("page close"));
		Game.Do("wait 0.3");
		Assert.Contains("[webview] visible False", Game.Printed());
		Assert.Contains("[url] https://play.google.com/", Game.Printed());
		Assert.Contains("StartButton", Game.Show());
		Assert.Equal("no open page", Game.Do("page again"));
	}

	[Fact]
	public void EscapeOpensAndClosesTheQuitWindowAndItsButtonQuitsAndSaves()
	{
		Game.ToMap();
		Game.Do("wait 0.5");
		Engine.Printed.Clear();
		// Escape toggles the quit window and plays the button sound each way.
		Game.Do("key escape");
		Game.Do("wait 0.3");
		Assert.True(QuitWindow.Instance.open);
		Assert.Contains("QuitMessage  text=Quit the game?", Game.Show());
		Assert.Contains("[se] button", Game.Printed());
		Engine.Printed.Clear();
		Game.Do("key escape");
		Game.Do("wait 0.3");
		Assert.False(QuitWindow.Instance.open);
		Assert.Contains("[se] button", Game.Printed());

		App.Archive.Item.AddFish(7);
		Game.Do("key escape");
		Game.Do("wait 0.3");
		Game.Do("tap QuitButton");
		// The quit button stops the player and saves, so 300 fish plus 7 reload as 307.
		Assert.True(Player.Stopped);
		Core.Archive.DeleteAll();
		Core.Archive.Load(Game.LocalFile);
		Assert.Equal(307, App.Archive.Item.FishNum);
	}
}
