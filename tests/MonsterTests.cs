/*
 * Drives the monster cycle on the saved state in App.Archive.Enemy. Caught cats summon the
 * monster, it attacks on a timer in its area, and taps bring its health down to a capture; escape
 * time, hearts, hints, notifications and draw tables each follow their own rules. MapWithMonster
 * and InMonstersArea set the scene by booting to the map, creating monster 1 with a fixed seed and
 * walking to its area. CloseWindows dismisses the tutorials and messages that queue up after each
 * step. New and Left measure against moving points: lines printed since mark, and seconds before
 * EscapeTime.
 */
using System.Collections.Generic;
using System.Linq;
using App;
using App.Window;
using Host;
using UnityEngine;
using Xunit;
using E = App.Archive.Enemy;

/// <summary>Jobs 10-16: the monster's advent, battle, capture, time-out, hearts at zero, hint, notifications.</summary>
public class MonsterTests
{
	/// <summary>
	/// Finds a monster's table row by id; null when no row has that id.
	/// </summary>
	static App.Data.EnemyData.Enemy Data(int id) { return DataManager.Instance.enemyData.EnemyList.Find(a => a.Id == id); }

	/// <summary>
	/// Seconds of the search left; tests compare it with one-second ranges such as 179-180 because
	/// a clock tick can fall between setting and reading.
	/// </summary>
	static long Left { get { return E.EscapeTime - TimeManager.nowTime; } }

	static int mark;

	// What was printed since the last call.
	static string New()
	{
		string s = string.Join("\n", Engine.Printed.Skip(mark));
		mark = Engine.Printed.Count;
		return s;
	}

	// Closes the tutorials and messages that open one after another; returns their texts.
	static List<string> CloseWindows(bool messages = false)
	{
		var texts = new List<string>();
		// Up to twelve rounds, each waiting for the next window to open. A tutorial comes before a
		// message, and messages are closed only when asked, so a dialog waiting for an answer
		// stays open by default.
		for (int i = 0; i < 12; i++)
		{
			Game.Do("wait 0.6");
			string show = Game.Show();
			string win = TutorialWindow.Instance.open ? "TutorialWindow" : messages && MessageWindow.Instance.open ? "MessageWindow" : null;
			if (win == null)
			{
				break;
			}
			// The window's text is the last show line naming its text label.
			texts.Add(show.Split('\n').Last(l => l.Contains(win == "TutorialWindow" ? "TutorialMessage" : "MessageTextA")));
			Game.Do("tap " + win);
		}
		return texts;
	}

	// On the map with no window open and monster 1 out (its 2 s advent effect and tutorials done).
	static void MapWithMonster(int seed = 3)
	{
		Game.ToMap();
		CloseWindows();
		// The seed is set after boot so CreateEnemy's draws repeat from run to run.
		Random.seed = seed;
		EnemyManager.Instance.CreateEnemy(Data(1));
		Game.Do("wait 2.5");
		CloseWindows();
		mark = Engine.Printed.Count;
	}

	static void InMonstersArea()
	{
		// Area ids have two digits, so area 4 is tapped as Area04.
		Game.Do("tap Area" + E.AreaId.ToString("D2"));
		Game.Do("wait 0.5");
		CloseWindows();
	}

	[Fact]
	public void TheLevelsCatsBringTheMonsterWithItsEffectTutorialsAndCountdown()
	{
		Game.ToMap();
		CloseWindows();
		E.LotteryNum = 3; // the 4th draw of the table always wins
		int caught = 0;
		// Walks areas 1-4 tapping cats that are visible and not shrunk to zero until three are
		// caught; the monster must not appear before the third.
		for (int area = 1; area <= 4 && caught < 3; area++)
		{
			Game.Do("tap MapButton");
			Game.Do("tap Area0" + area);
			Game.Do("wait 0.5");
			CloseWindows();
			for (int i = 0; i < 20 && caught < 3; i++)
			{
				GameObject cat = Engine.Find("Cat_" + i.ToString("D2"));
				if (cat.activeInHierarchy && cat.transform.localScale.x > 0)
				{
					Assert.False(E.Active);
					Game.Do("tap Cat_" + i.ToString("D2"));
					caught++;
				}
			}
		}
		Assert.Equal(3, caught);
		// Resetting mark to 0 lets New include everything since boot, including the advent sounds.
		mark = 0;
		Game.Do("wait 0.1");
		Assert.True(E.Active);
		Assert.Equal(1, E.Id);
		string effect = Game.Show();
		Assert.Contains("Effects/AdventEffect  sprite=adventEffect", effect);
		Assert.Contains("Effects/EnemyEffectCorner", effect);
		Assert.Contains("HeaderFrame  sprite=header_frame_advent", effect);
		Assert.True(Engine.Find("Camera").GetComponent<NoiseEffect>().enabled);
		Assert.True(Engine.Find("Camera").GetComponent<GrayscaleEffect>().enabled);
		Assert.Contains("[bgm] enemyAdvent\n[se] enemyAdvent", New());
		Game.Do("wait 2");
		string tutorials = string.Join("\n", CloseWindows());
		Assert.DoesNotContain("AdventEffect", Game.Show());
		Assert.Contains("After enough cats are caught a monster comes out", tutorials);
		Assert.Contains("Find the monster before the countdown", tutorials);
		// The countdown starts at three minutes; 2:59 allows for a second passing.
		Assert.Matches("EnemyTimerLabel  text=0(3:00|2:59)", Game.Show());

		E.EscapeTime = TimeManager.nowTime + 5;
		Game.Do("wait 0.1");
		Assert.Contains("EnemyTimerLabel  text=00:05", Game.Show());
		// The countdown sound plays at both 5 s and 4 s left, so two are counted since the last
		// New.
		E.EscapeTime = TimeManager.nowTime + 4;
		Game.Do("wait 0.1");
		Assert.Equal(2, New().Split('\n').Count(l => l == "[se] enemyCountdown"));
	}

	[Fact]
	public void InItsAreaTheMonsterAttacksOnATimerAndEachTapTakesOneHealth()
	{
		MapWithMonster();
		InMonstersArea();
		var data = Data(1);
		// The position comes from the priority area when that was drawn, otherwise from the
		// matching AreaList entry, with y flipped.
		var at = data.PriorityArea.id == E.AreaId ? data.PriorityArea : data.AreaList.Find(a => a.id == E.AreaId);
		GameObject monster = Engine.Find("Monster");
		Assert.Equal(new Vector3(at.position.x, -at.position.y, 0), monster.transform.localPosition);
		Assert.Contains("Monster/Wrap/Body", Game.Show());

		int frames = 0;
		// The 11 s cap covers the latest first attack with a second to spare.
		while (App.Archive.Player.health == 6 && frames++ < 11 * 60)
		{
			Player.Frame();
		}
		Assert.Equal(5, App.Archive.Player.health); // one attack of 1 within the 6-10 s of level 1
		Assert.True(Engine.Find("AttackEffect").activeSelf);
		Assert.Contains("[vibrate]", New());
		Assert.Contains("Monster/Wrap/Body  anim=Attack", Game.Show());

		// One tap takes one health and plays the damage animation.
		Game.Do("tap Monster");
		Assert.Equal(data.Health - 1, E.Health);
		Assert.Contains("[se] attack", New());
		Assert.Contains("Monster/Wrap/Body  anim=Damage", Game.Show());
	}

	[Fact]
	public void AtZeroHealthTheCaptureShowsTheCardSharesAndOpensTheLastRumor()
	{
		MapWithMonster();
		InMonstersArea();
		E.SetCaptureNum(1, 29); // this capture opens rumor 5 (30 captures)
		int fish = App.Archive.Item.FishNum, exp = App.Archive.Player.exp;
		// Ten taps are enough to bring this monster down.
		for (int i = 0; i < 10; i++)
		{
			Game.Do("tap Monster");
		}
		Assert.False(E.Active);
		Assert.Contains("[se] enemyDie", New());
		Assert.Contains("Monster/Wrap/Body  anim=Die", Game.Show());
		// The surprise picture follows about 2.6 s after death, and the caught card 2.6 s after
		// that.
		Game.Do("wait 2.6");
		Assert.Contains("GetEnemy/Surprise  texture=enemy_01_surprise", Game.Show());
		Game.Do("wait 2.6");
		string card = Game.Show();
		Assert.Contains("GetView/GetViewPicture  texture=enemy_01", card);
		Assert.Contains("GetView/GetViewName  text=You caught Lantern Head!", card);
		Game.Do("tap TwitterButton");
		Game.Do("tap LineButton");
		Game.Do("tap FacebookButton");
		string shared = New();
		Assert.Contains("[twitter] I caught Lantern Head tonight!", shared);
		Assert.Contains("[line] I caught Lantern Head tonight!", shared);
		Assert.Contains("[facebook] feed Monster caught I caught Lantern Head tonight!", shared);
		// Each share press vibrates once, three in all.
		Assert.Equal(3, shared.Split('\n').Count(l => l == "[vibrate]"));

		Game.Do("tap GetView");
		Game.Do("wait 0.6");
		Assert.Contains("TutorialMessage  text=Fish are spent", Game.Show()); // tutorial 9: the rumor waits for it
		Assert.False(MessageWindow.Instance.open);
		// Closing messages as well collects the rumor and TV report notices that wait behind
		// tutorial 9.
		string texts = string.Join("\n", CloseWindows(true));
		Assert.Contains("Rumor 5 is now open in the album.", texts);
		Assert.Contains("Every rumor is known. The TV report is open", texts);
		Assert.Contains("Caught monsters go to the album", texts); // tutorial 11
		Assert.Equal(30, E.GetCaptureNum(1));
		Assert.False(E.GetCaptureRare(1));
		// This capture gives 20 exp and 30 fish.
		Assert.Equal(exp + 20, App.Archive.Player.exp);
		Assert.Equal(fish + 30, App.Archive.Item.FishNum);
	}

	// From an open dialog: Yes (no cans) -> "Go to the shop?" Yes -> the shop -> Map; the dialog comes back.
	static void ShopAndBack()
	{
		Game.Do("tap MessageYes");
		Game.Do("wait 0.5");
		Game.Do("tap MessageYes");
		Game.Do("wait 1.5");
		Assert.Equal(Main.Status.Shop, Main.Instance.status);
		CloseWindows();
		// Leaving the shop for the map brings the pending dialog back, which the callers check.
		Game.Do("tap MapButton");
		Game.Do("wait 1.5");
	}

	[Fact]
	public void ATimeOutOffersMoreTimeForACanThenTheShopThenTheEscapeAndOnTheTitleEscapesAtOnce()
	{
		MapWithMonster();
		// One second past EscapeTime raises the time-out dialog; Yes spends the only can and
		// resets the timer to about three minutes.
		E.EscapeTime = TimeManager.nowTime - 1;
		Game.Do("wait 0.5");
		Assert.Contains("text=The monster is getting away! Use 1 can for more time?", Game.Show());
		Game.Do("tap MessageYes");
		Game.Do("wait 0.5");
		Assert.Equal(0, App.Archive.Item.CanNum);
		Assert.InRange(Left, 179, 180);
		CloseWindows();

		// With no cans the shop is offered; No returns to the can offer, and after a shop trip it
		// is offered again, while No to the can leads to the escape prompt.
		E.EscapeTime = TimeManager.nowTime - 1;
		Game.Do("wait 0.5");
		Game.Do("tap MessageYes");
		Game.Do("wait 0.5");
		Assert.Contains("text=You have no cans. Go to the shop?", Game.Show());
		Game.Do("tap MessageNo");
		Game.Do("wait 0.5");
		Assert.Contains("Use 1 can for more time?", Game.Show());
		ShopAndBack();
		Assert.Contains("Use 1 can for more time?", Game.Show());
		Game.Do("tap MessageNo");
		Game.Do("wait 0.5");
		Assert.Contains("text=Let the monster get away?", Game.Show());
		Game.Do("tap MessageYes");
		Game.Do("wait 0.5");
		Assert.False(E.Active);
		// PreviousFailed is set by this escape; the hint draw test counts it toward its chance.
		Assert.True(E.PreviousFailed);
		Assert.Contains("[se] enemyEscaped", New());

		// closed with the time run out: the next start escapes it on the title, with no dialog
		EnemyManager.Instance.CreateEnemy(Data(1));
		// Quits with the time already run out; on the next start the monster is gone while still
		// on the title, with no dialog.
		E.EscapeTime = TimeManager.nowTime - 5;
		Game.Do("quit");
		Player.Start();
		Game.Do("wait 4");
		Assert.Equal(Main.Status.Title, Main.Instance.status);
		Assert.False(E.Active);
		Assert.False(MessageWindow.Instance.open);
	}

	[Fact]
	public void AtZeroHeartsACanRefillsThemElseTheShopOrTheEscapeIsOffered()
	{
		MapWithMonster();
		App.Archive.Player.health = 0;
		Game.Do("wait 0.5");
		// Yes spends the can and restores all 6 hearts with the monster still out.
		Assert.Contains("text=You are out of hearts! Use 1 can to refill them?", Game.Show());
		Game.Do("tap MessageYes");
		Game.Do("wait 0.5");
		Assert.Equal(6, App.Archive.Player.health);
		Assert.Equal(0, App.Archive.Item.CanNum);
		Assert.True(E.Active);
		CloseWindows();

		App.Archive.Player.health = 0;
		Game.Do("wait 0.5");
		Game.Do("tap MessageYes");
		Game.Do("wait 0.5");
		// With no cans the same shop and return chain as for a time-out follows.
		Assert.Contains("text=You have no cans. Go to the shop?", Game.Show());
		Game.Do("tap MessageNo");
		Game.Do("wait 0.5");
		Assert.Contains("You are out of hearts!", Game.Show());
		ShopAndBack();
		Assert.Contains("You are out of hearts!", Game.Show());
		Game.Do("tap MessageNo");
		Game.Do("wait 0.5");
		Assert.Contains("text=Give up and let the monster get away?", Game.Show());
		Game.Do("tap MessageYes");
		Game.Do("wait 0.5");
		Assert.False(E.Active);
		// Giving up leaves the player one heart.
		Assert.Equal(1, App.Archive.Player.health);
	}

	[Fact]
	public void AHintInAnotherAreaTakenAfter3SecondsShowsTheRumorAreasAndGivesHeartsExpFish()
	{
		MapWithMonster();
		App.Archive.Player.health = 2;
		E.EscapeTime -= 130; // two minutes of the search gone: three hint draws fall due
		Game.Do("wait 0.1");
		int area = App.Archive.Hint.AreaId;
		Assert.True(App.Archive.Hint.Active);
		// The hint always lands in an area other than the monster's.
		Assert.NotEqual(E.AreaId, area);
		Assert.Contains(string.Format("Area{0:D2}/HintIcon", area), Game.Show());

		int fish = App.Archive.Item.FishNum, exp = App.Archive.Player.exp;
		Game.Do("tap Area" + area.ToString("D2"));
		Game.Do("wait 0.5");
		CloseWindows();
		Assert.Contains("HintPickup/HintText  text=", Game.Show());
		// A pickup tapped before 3 s is ignored; after the wait it is taken and the game returns
		// to the map.
		Game.Do("tap HintPickup");
		Assert.False(App.Archive.Hint.Use);
		Game.Do("wait 3");
		Game.Do("tap HintPickup");
		Game.Do("wait 0.5");
		Assert.Equal(Main.Status.Map, Main.Instance.status);
		Assert.True(App.Archive.Hint.Use);
		// A bad hint leaves hearts at 2 and a good one adds 2; either way 5 exp and 10 fish are
		// given.
		Assert.Equal(App.Archive.Hint.Bad ? 2 : 4, App.Archive.Player.health);
		Assert.Equal(exp + 5, App.Archive.Player.exp);
		Assert.Equal(fish + 10, App.Archive.Item.FishNum);
		var rumor = Enumerable.Range(1, 20).Where(id => Engine.Find(string.Format("Area{0:D2}/EnemyRumorIcon", id)).activeInHierarchy).ToList();
		Assert.Equal(2, rumor.Count); // level 1: the monster's area and one more
		Assert.Contains(E.AreaId, rumor);

		// Visiting each rumor area and returning marks it on the map: Exist for the monster's
		// area, Not for the other.
		foreach (int id in rumor)
		{
			Game.Do("tap Area" + id.ToString("D2"));
			Game.Do("wait 0.5");
			CloseWindows();
			Game.Do("tap MapButton");
			Game.Do("wait 0.1");
			string map = Game.Show();
			Assert.Contains(string.Format("Area{0:D2}/Enemy{1}Icon", id, id == E.AreaId ? "Exist" : "Not"), map);
		}

		// a later hint in the same session waits its 3 s too
		App.Archive.Hint.Active = true;
		App.Archive.Hint.Use = false;
		Game.Do("tap Area" + area.ToString("D2"));
		Game.Do("wait 0.5");
		CloseWindows();
		Game.Do("tap HintPickup");
		Assert.False(App.Archive.Hint.Use);
	}

	[Fact]
	public void NotificationsAreSetWithTheGimmickRescheduledOnPauseAndResumeAndAPassedOneBringsItsMonster()
	{
		Game.ToMap();
		mark = 0;
		// Boot schedules the next monster notification from the table; the assertion reads
		// everything printed since boot.
		Assert.Contains("NotifyPlugin.activate(2026,8,13,21,0,0,A monster is out,Lantern Head was seen in town tonight.", New());
		foreach (var n in DataManager.Instance.notificationData.enemy.content)
		{
			// A notification counts as passed only when it names a monster and its time is before
			// now; the archive's advent flag must match for each one.
			bool passed = n.enemyId > 0 && new System.DateTime(n.year, n.month, n.day, n.hour, n.minute, n.second) < System.DateTime.Now;
			Assert.Equal(passed, App.Archive.Notify.GetEnemyAdvent(n.id));
		}
		foreach (var a in DataManager.Instance.areaData.AreaList)
		{
			// Every cat spawn point is set inactive so that pausing schedules the cats-are-back
			// notice.
			a.SpawnPointList.ForEach(p => App.Archive.Cat.SetActive(a.Id, p.Id, false));
		}
		Game.Do("wait 0.6");
		New();
		Game.Do("pause");
		Assert.Contains("setNotification(120000, 1, Cats are back, The shadow cats are back in town.", New()); // 8 cats x 15 s, in ms
		Game.Do("resume");
		// Resume cancels pending notices, sets the cats one with zero delay and schedules the
		// monster one again.
		Assert.Matches(@"NotifyPlugin\.inactivate\(\)\n.*setNotification\(0, 0,[^\n]*\n.*NotifyPlugin\.activate\(2026", New());
		App.Archive.Setting.Gimmick = false;
		// Turning the gimmick setting off cancels the notices within a tenth of a second.
		Game.Do("wait 0.1");
		Assert.Contains("NotifyPlugin.inactivate()", New());

		App.Archive.Notify.EnemyAdventId = 2;
		App.Archive.Notify.EnemyElapsedTime = 100;
		Game.Do("wait 0.1");
		Assert.True(E.Active);
		Assert.Equal(2, E.Id);
		Assert.InRange(Left, 379, 380); // 180 - 100 + 300
		// A passed notification id is handled once, then set back to -1.
		Assert.Equal(-1, App.Archive.Notify.EnemyAdventId);
	}

	[Fact]
	public void TheDrawWinsByTheFourthRowAndPicksTheLowestUnseenThenUpToTheNextButNeverABannedOne()
	{
		Game.ToMap();
		CloseWindows();
		E.AdventCatNum = 2; // level 1 needs 3
		Game.Do("wait 0.1");
		Assert.Equal(0, E.LotteryNum);
		int draws = 0;
		// Each frame with 3 advent cats makes one draw; at the latest the fourth draw wins, and
		// the win resets both counters to 0.
		while (!E.Active)
		{
			E.AdventCatNum = 3;
			Player.Frame();
			Assert.InRange(++draws, 1, 4);
		}
		Assert.Equal(1, E.Id); // group 1 with none seen: its lowest id
		Assert.Equal(0, E.LotteryNum);
		Assert.Equal(0, E.AdventCatNum);

		foreach (int[] banned in new[] { new[] { 1 }, new[] { 1, 2 } })
		{
			// Banning monster 1 alone still lets monster 2 out; banning both leaves no candidate,
			// so nothing appears.
			EnemyManager.Instance.Escape();
			Game.Do("wait 2.5");
			CloseWindows();
			foreach (int id in banned)
			{
				E.SetBanCount(id, 1);
			}
			E.LotteryNum = 9; // past the table: its last row (100)
			E.AdventCatNum = 3;
			Game.Do("wait 0.1");
			Assert.Equal(banned.Length == 1, E.Active);
		}
		Assert.Equal(2, E.Id); // 1 seen: 1 and 2 are candidates, 1 banned
	}

	[Fact]
	public void TheMonstersAreaRareFlagHowManyAndBansFollowTheTables()
	{
		Game.ToMap();
		// Sets the capture count, then creates and escapes the monster n times, recording its
		// area, rare flag and how many came out each time.
		System.Func<int, int, int, List<(int area, bool rare, int num)>> make = (id, captures, n) =>
		{
			var list = new List<(int, bool, int)>();
			E.SetCaptureNum(id, captures);
			for (int i = 0; i < n; i++)
			{
				EnemyManager.Instance.CreateEnemy(Data(id));
				list.Add((E.AreaId, E.Rare, E.AdventNum));
				EnemyManager.Instance.Escape();
			}
			return list;
		};
		Random.seed = 7;
		Assert.All(make(4, 0, 10), m => Assert.Equal(2, m.area)); // priority C1 locked at level 1: B1, its only open area
		var one = make(1, 0, 40);
		Assert.All(one, m => Assert.Contains(m.area, new[] { 1, 2, 3 }));
		Assert.InRange(one.Count(m => m.area == 2), 14, 34); // priority B1: 50 % (+ 1/3 of the rest)
		Assert.All(one, m => Assert.Equal((false, 1), (m.rare, m.num)));
		Assert.All(make(1, 4, 20), m => Assert.Equal((false, 1), (m.rare, m.num))); // under 5 captures: never rare; 1 rumor: one
		var many = make(1, 30, 40);
		Assert.Contains(many, m => m.rare);
		Assert.Contains(many, m => !m.rare);
		Assert.Contains(many, m => m.num > 1); // 5 rumors open: up to 3 at once
		Assert.All(many, m => Assert.InRange(m.num, 1, 3));

		Assert.Equal(0, E.GetBanCount(1)); // level 1: 2 monsters / 3
		// At level 3 one draw bans monster 1 once and lowers monster 2's ban count from 0 to -1.
		App.Archive.Player.level = 3;
		E.SetBanCount(2, 0);
		make(1, 0, 1);
		Assert.Equal(1, E.GetBanCount(1)); // level 3: 4 monsters / 3
		Assert.Equal(-1, E.GetBanCount(2));
	}

	[Fact]
	public void TheEscapeTimeStandsStillAtZeroHeartsOrWhilePausedAndRunsOtherwise()
	{
		MapWithMonster();
		E.EscapeTime = TimeManager.nowTime + 100;
		App.Archive.Player.health = 0;
		Game.Do("wait 0.1");
		E.EscapeTime -= 50; // time away while frozen does not count
		Game.Do("wait 0.1");
		Assert.InRange(Left, 99, 100);
		// Once the hearts are refilled the same 50 s pull counts; with a tutorial window open the
		// clock freezes again.
		Game.Do("tap MessageYes"); // a can refills the hearts
		CloseWindows();
		E.EscapeTime -= 50;
		Game.Do("wait 0.1");
		Assert.InRange(Left, 49, 50);
		TutorialWindow.Instance.Open(1, false);
		Game.Do("wait 0.5");
		E.EscapeTime -= 30;
		Game.Do("wait 0.1");
		Assert.InRange(Left, 49, 50);
	}

	[Fact]
	public void HintDrawsFallDueByThirdsWithTheirChanceAndPickAnotherOpenAreaAndTheLevelsRumorAreas()
	{
		MapWithMonster();
		Game.Do("wait 0.5");
		Assert.Equal(0, App.Archive.Hint.LotteryNum); // under 1 s of the search: no draw yet
		App.Archive.Player.health = 2; // under half: +25
		E.PreviousFailed = true; // +25
		E.EscapeTime -= 121;
		// Ten draws, each forced to the third: every one makes a hint in a level 1 area other than
		// the monster's and resets the draw count.
		for (int i = 0; i < 10; i++)
		{
			HintManager.Instance.ClearHint();
			App.Archive.Hint.LotteryNum = 2; // the third draw: 75 + 50
			Player.Frame();
			Assert.True(App.Archive.Hint.Active);
			Assert.Equal(0, App.Archive.Hint.LotteryNum);
			Assert.NotEqual(E.AreaId, App.Archive.Hint.AreaId);
			Assert.InRange(App.Archive.Hint.AreaId, 1, 4); // level 1 areas
		}
		App.Archive.Player.level = 3;
		// At level 3 SetHint shows three rumor areas among 1-8, the monster's included.
		HintManager.Instance.SetHint();
		var view = Enumerable.Range(1, 20).Where(App.Archive.Hint.GetViewArea).ToList();
		Assert.Equal(3, view.Count);
		Assert.Contains(E.AreaId, view);
		Assert.All(view, id => Assert.InRange(id, 1, 8));
	}
}
