/*
 * Each test starts the game, seeds the save with capture counts, rare flags, the player level or
 * read marks, and then opens the album or the notebook. Input goes through Game.Do text commands
 * such as taps, waits and drags. Results are read from the Game.Show dump, from live components
 * found with Engine.Find, and from the saved values. The waits between steps matter: opening a
 * screen, the popup's scale tween and the half-second page-turn lock all need time to pass before
 * the checked state exists.
 */
using App;
using Host;
using UnityEngine;
using Xunit;
using Saved = App.Archive;

/// <summary>Jobs 24-25: the album and the notebook, then the rules they rest on.</summary>
public class AlbumTests
{
	/// <summary>
	/// Returns the component of type T on the object that Engine.Find resolves from the path, so a
	/// check can read live widget state rather than the text dump.
	/// </summary>
	static T Get<T>(string path) where T : Component
	{
		return Engine.Find(path).GetComponent<T>();
	}

	static string Text(string path)
	{
		return Get<UILabel>(path).text;
	}

	/// <summary>
	/// The 1.5 s wait lets the screen's opening transition finish before any check reads it.
	/// </summary>
	static void Open(string button)
	{
		Game.Do("tap " + button);
		Game.Do("wait 1.5");
	}

	[Fact]
	public void AlbumShowsCaughtMonstersPagesAndTheDetailPopup()
	{
		Game.ToMap();
		// Five captures open two of the five rumors, because rumors open at 1 and 5 captures. The
		// rare flag makes slot 1 use the rare background and picture.
		Saved.Enemy.SetCaptureNum(1, 5);
		Saved.Enemy.SetCaptureRare(1, true);
		Open("AlbumButton");
		string screen = Game.Show();
		Assert.DoesNotContain("/Header/", screen);
		// The badge on the album button and the New mark on slot 1 show while the monster's detail
		// has not been viewed; both are gone after the popup is closed below.
		Assert.Contains("AlbumButton/AlbumNew", screen);
		Assert.Contains("AlbumSlot1/New  sprite=album_new", screen);
		Assert.Contains("AlbumSlot1/Bg  sprite=album_bg_rare", screen);
		Assert.Contains("AlbumSlot1/Picture  texture=enemy_01_rare", screen);
		Assert.Equal("Lantern Head", Text("AlbumSlot1/Name"));
		Assert.Equal("Caught 5\nRumors 2/5", Text("AlbumSlot1/Num"));
		// Slot 2 has no captures, so it shows the placeholder picture and a masked name.
		Assert.Contains("AlbumSlot2/Picture  texture=album_none", screen);
		Assert.Equal("？？？", Text("AlbumSlot2/Name"));

		Game.Do("tap AlbumSlot1");
		Game.Do("wait 0.3");
		// After 0.3 s the popup's scale tween has reached full size.
		Assert.Equal(Vector3.one, Engine.Find("AlbumInfoWrap").transform.localScale);
		Assert.Equal("1：Seen swaying above the alley after dark.", Text("AlbumRumor1"));
		Assert.Equal("2：Its head glows like an old paper lantern.", Text("AlbumRumor2"));
		Assert.Equal("3：？？？？？？？？？？？？？？？", Text("AlbumRumor3"));
		Assert.Equal("enemy_01_rare", Get<UITexture>("AlbumInfoEntry/Picture").mainTexture.name);
		// The rare view draws the rumor lines in white. Tapping the toggle switches to the normal
		// picture and background and turns the lines black.
		Assert.Equal(Color.white, Get<UILabel>("AlbumRumor5").color);
		Game.Do("tap AlbumRare");
		Assert.Equal("enemy_01", Get<UITexture>("AlbumInfoEntry/Picture").mainTexture.name);
		Assert.Equal("album_info_bg_normal", Get<UISprite>("AlbumInfoEntry/Bg").spriteName);
		Assert.Equal(Color.black, Get<UILabel>("AlbumRumor5").color);
		// The TV report needs thirty captures, so at five a message shows instead of a page.
		Game.Do("tap AlbumTv");
		Game.Do("wait 0.3");
		Assert.Contains("MessageTextA  text=The TV report is not open yet.", Game.Show());

		Game.Do("tap AlbumInfoClose");
		Game.Do("wait 0.3");
		Assert.False(Engine.Find("AlbumInfo").activeSelf);
		// The second wait comes before the dump is read again, when the new marks should already
		// be cleared.
		Game.Do("wait 0.3");
		screen = Game.Show();
		Assert.DoesNotContain("AlbumSlot1/New", screen);
		Assert.DoesNotContain("AlbumNew", screen);
		// Next turns the page at once. The 0.5 s wait is needed because a turn within half a
		// second of the last one is held back; after it, a positive drag of 200 turns back to page
		// 1.
		Game.Do("tap AlbumNext");
		Assert.Equal("album_page_2", Get<UISprite>("AlbumPage").spriteName);
		Game.Do("wait 0.5");
		Game.Do("drag AlbumSwipe 200");
		Assert.Equal("album_page_1", Get<UISprite>("AlbumPage").spriteName);
	}

	[Fact]
	public void NotebookOpensPagesByLevelAndMarksThemRead()
	{
		Game.ToMap();
		// At level 3, pages 1 and 2 are open and page 3 is locked, since a page opens only once
		// the level is above its number. Both open pages are unread, so they carry the new marks.
		Saved.Player.level = 3;
		// Clearing the printed log makes sure the music line checked next comes from opening the
		// notebook.
		Engine.Printed.Clear();
		Open("NoteButton");
		Assert.Contains("[bgm] note", Game.Printed());
		string screen = Game.Show();
		Assert.Contains("NotePage1/Title  sprite=note_title_01_new", screen);
		Assert.Contains("NotePage2/New  sprite=note_new", screen);
		Assert.Contains("NotePage3/Title  sprite=note_title_locked", screen);
		Assert.DoesNotContain("NotePage3/New", screen);
		// A locked page has its collider disabled, so the tap reaches nothing.
		Assert.Equal("collider disabled", Game.Do("tap NotePage3").Trim());

		// The bar is moved off the top first, so that the reset to 0 after opening a page can be
		// seen.
		Get<UIScrollBar>("NoteScrollBar").value = 0.7f;
		Game.Do("tap NotePage1");
		UITexture text = Get<UITexture>("NoteText");
		Assert.Equal("note_01_text", text.mainTexture.name);
		Assert.Equal(560, text.width);
		Assert.Equal(1200, text.height);
		// The collider height follows the 1200 texture height.
		Assert.Equal(1200, text.GetComponent<BoxCollider>().size.y);
		Assert.Equal(0f, Get<UIScrollBar>("NoteScrollBar").value);
		Assert.Contains("NoteContentNew", Game.Show());

		Game.Do("tap NoteClose");
		Assert.False(Engine.Find("NoteContent").activeSelf);
		// Closing the content records page 1 as read in the save. Its title then drops the _new
		// sprite and the New mark, while the unread page 2 keeps its mark.
		Assert.True(Saved.Note.GetRead(1));
		screen = Game.Show();
		// Appending a newline to the dump and matching the sprite name followed by a newline makes
		// the match exact, so note_title_01_new would not pass.
		Assert.Contains("NotePage1/Title  sprite=note_title_01\n", screen + "\n");
		Assert.DoesNotContain("NotePage1/New", screen);
		Assert.Contains("NotePage2/New", screen);
	}

	[Fact]
	public void AlbumPagesHoldSixIdsInOrderAndTurnOncePerHalfSecondWithinTheEnds()
	{
		Game.ToMap();
		// Six slots per page put ids 1-6 on page 1 and ids 7-10 in slots 1-4 of page 2.
		for (int id = 1; id <= 10; id++)
		{
			Saved.Enemy.SetCaptureNum(id, 1);
		}
		// From the notebook's music back to the map's.
		Open("NoteButton");
		Engine.Printed.Clear();
		Open("AlbumButton");
		Assert.Contains("[bgm] mapAndArea", Game.Printed());
		// On the first page the previous button is inactive, and a positive drag turns nothing.
		Assert.Equal("not active", Game.Do("tap AlbumPrev").Trim());
		Game.Do("drag AlbumSwipe 200");
		Game.Do("wait 0.5");
		Assert.Equal("album_page_1", Get<UISprite>("AlbumPage").spriteName);
		Engine.Printed.Clear();
		// A negative drag turns forward and plays the page-change sound.
		Game.Do("drag AlbumSwipe -200");
		Assert.Contains("[se] albumPageChange", Game.Printed());
		Assert.Equal("album_page_2", Get<UISprite>("AlbumPage").spriteName);
		Assert.Equal("Ribbon Neck", Text("AlbumSlot1/Name"));
		Assert.Equal("Last Train Conductor", Text("AlbumSlot4/Name"));
		Assert.Equal("？？？", Text("AlbumSlot5/Name"));
		Assert.Equal("not active", Game.Do("tap AlbumNext").Trim());

		// The slots past the last monster open nothing.
		Game.Do("tap AlbumSlot6");
		Assert.False(Engine.Find("AlbumInfo").activeSelf);

		// A swipe within half a second of a turn waits for the half second.
		Game.Do("drag AlbumSwipe 200");
		// 0.2 s after the drag the page has not changed. By 0.6 s in total the held swipe has
		// taken effect, and Lantern Head is back in slot 1.
		Game.Do("wait 0.2");
		Assert.Equal("album_page_2", Get<UISprite>("AlbumPage").spriteName);
		Game.Do("wait 0.4");
		Assert.Equal("album_page_1", Get<UISprite>("AlbumPage").spriteName);
		Assert.Equal("Lantern Head", Text("AlbumSlot1/Name"));

		// A short drag turns nothing and is used up.
		Game.Do("wait 0.5");
		// A drag of 30 is too short to turn a page. Swipe.isPress being false shows that the press
		// is not left pending.
		Game.Do("drag AlbumSwipe -30");
		Game.Do("wait 0.6");
		Assert.Equal("album_page_1", Get<UISprite>("AlbumPage").spriteName);
		Assert.False(Swipe.isPress);
	}

	[Fact]
	public void RumorsOpenAtOneFiveTenTwentyAndThirtyCaptures()
	{
		Game.ToMap();
		// Rumors open at 1, 5, 10, 20 and 30 captures, and each count sits next to one of those
		// thresholds. For example, 29 passes 1, 5, 10 and 20, which gives 4/5.
		int[] caught = { 0, 1, 4, 5, 29, 30 };
		for (int i = 0; i < caught.Length; i++)
		{
			Saved.Enemy.SetCaptureNum(i + 1, caught[i]);
		}
		Open("AlbumButton");
		string[] open = { "0", "1", "1", "2", "4", "5" };
		for (int i = 0; i < caught.Length; i++)
		{
			Assert.Equal("Caught " + caught[i] + "\nRumors " + open[i] + "/5", Text("AlbumSlot" + (i + 1) + "/Num"));
		}
		Game.Do("tap AlbumSlot5");
		Assert.Equal("4：Cats shelter under it when it rests.", Text("AlbumRumor4"));
		Assert.Equal("5：？？？？？？？？？？？？？？？", Text("AlbumRumor5"));
		// The count is padded to three digits, so 29 shows as 029.
		Assert.Equal("捕獲数\n029", Text("AlbumInfoEntry/Num"));
		// Without a rare catch the toggle is hidden and the lines stay dark.
		Assert.Equal("not active", Game.Do("tap AlbumRare").Trim());
		Assert.Equal(Color.black, Get<UILabel>("AlbumRumor1").color);
	}

	[Fact]
	public void TheTvButtonOpensTheUrlOnlyAtThirtyCapturesAndAfterItsDate()
	{
		Game.ToMap();
		// Monsters 1 and 2 have thirty captures and monster 3 has 29. Slot 1 shows the on icon,
		// slot 3 the off icon, and slot 2 hides its icon, which matches monster 2 having no TV
		// report below.
		Saved.Enemy.SetCaptureNum(1, 30);
		Saved.Enemy.SetCaptureNum(2, 30);
		Saved.Enemy.SetCaptureNum(3, 29);
		Open("AlbumButton");
		Assert.Equal("album_tv_on", Get<UISprite>("AlbumSlot1/Tv").spriteName);
		Assert.Equal("album_tv_off", Get<UISprite>("AlbumSlot3/Tv").spriteName);
		Assert.False(Get<UISprite>("AlbumSlot2/Tv").enabled);

		Game.Do("tap AlbumSlot1");
		Engine.Printed.Clear();
		// At thirty captures, and past its date, the tap prints the report's url.
		Game.Do("tap AlbumTv");
		Assert.Contains("[url] https://example.com/tv/1", Game.Printed());
		Game.Do("tap AlbumInfoClose");
		Game.Do("wait 0.3");

		Game.Do("tap AlbumSlot3");
		Engine.Printed.Clear();
		// At 29 captures no url is printed and the message window opens.
		Game.Do("tap AlbumTv");
		Assert.DoesNotContain("[url]", Game.Printed());
		Assert.True(App.Window.MessageWindow.Instance.open);
		Game.Do("tap AlbumInfoClose");
		Game.Do("wait 0.3");

		// A monster with no TV report: the button takes no taps.
		Game.Do("tap AlbumSlot2");
		Assert.Equal("collider disabled", Game.Do("tap AlbumTv").Trim());
		Game.Do("tap AlbumInfoClose");
		Game.Do("wait 0.3");

		// Its broadcast date still to come: the message instead of the page.
		var data = (App.Data.EnemyData)typeof(Album).GetField("enemyData", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
			.GetValue(Get<Album>("AlbumInfoEntry"));
		Kit.Set(data.EnemyList[0], "_year", System.DateTime.Now.Year + 1);
		Game.Do("tap AlbumSlot1");
		Engine.Printed.Clear();
		Game.Do("tap AlbumTv");
		Assert.DoesNotContain("[url]", Game.Printed());
	}

	[Fact]
	public void NotePagesOneToSevenOpenAboveTheirLevelAndPageEightNeedsEveryRare()
	{
		Game.ToMap();
		// Level 8 opens pages 1-7. Only ids 1-9 have a rare catch, so page 8, which needs every
		// rare, stays locked until id 10 is set.
		Saved.Player.level = 8;
		for (int id = 1; id < 10; id++)
		{
			Saved.Enemy.SetCaptureRare(id, true);
		}
		Open("NoteButton");
		string screen = Game.Show();
		Assert.Contains("NotePage7/Title  sprite=note_title_07_new", screen);
		Assert.Contains("NotePage8/Title  sprite=note_title_locked", screen);
		Assert.Equal("collider disabled", Game.Do("tap NotePage8").Trim());

		Saved.Enemy.SetCaptureRare(10, true);
		// Calling CloseContent directly lets the page list show the new rare flag without
		// reopening the notebook.
		NoteController.Instance.CloseContent();
		Assert.Contains("NotePage8/Title  sprite=note_title_08_new", Game.Show());
		Game.Do("tap NotePage8");
		Assert.Equal("note_08_text", Get<UITexture>("NoteText").mainTexture.name);

		// Every rare but level 7: pages 1-6 open, 7 and 8 stay shut; read pages lose the header badge.
		Game.Do("tap NoteClose");
		// At level 7, page 7 is no longer above the level, and page 8 shuts with it. With pages
		// 1-6 marked read, no open page is unread, so the header badge goes.
		Saved.Player.level = 7;
		for (int id = 1; id <= 6; id++)
		{
			Saved.Note.SetRead(id, true);
		}
		NoteController.Instance.CloseContent();
		Game.Do("wait 0.6");
		screen = Game.Show();
		Assert.Contains("NotePage6/Title  sprite=note_title_06\n", screen);
		Assert.Contains("NotePage7/Title  sprite=note_title_locked", screen);
		Assert.Contains("NotePage8/Title  sprite=note_title_locked", screen);
		Assert.DoesNotContain("NoteNew", screen);
	}
}
