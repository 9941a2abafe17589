using System.Linq;
using App;
using Host;
using UnityEngine;
using Xunit;
using Arc = App.Archive;

/// <summary>Jobs 5-9: the map, the areas, catching cats, cat spawning and the cat lure.</summary>
public class CatTests
{
	static int Active(int area)
	{
		return Enumerable.Range(1, 5).Count(s => Arc.Cat.GetActive(area, s));
	}

	static int Total()
	{
		return Enumerable.Range(1, 20).Sum(Active);
	}

	static void Put(int area, int spot, int catId, bool reverse = false)
	{
		Arc.Cat.SetActive(area, spot, true);
		Arc.Cat.SetId(area, spot, catId);
		Arc.Cat.SetReverse(area, spot, reverse);
	}

	// The map with its two tutorials closed, no cats out and the spawn timer just reset.
	static void EmptyMap()
	{
		Game.ToMap();
		Game.CloseTutorials();
		for (int a = 1; a <= 20; a++)
		{
			for (int s = 1; s <= 5; s++)
			{
				Arc.Cat.SetActive(a, s, false);
			}
		}
		Arc.Cat.SetAdventStartTime(TimeManager.nowTime);
	}

	static string Line(string show, string path)
	{
		return show.Split('\n').FirstOrDefault(l => l.StartsWith("UI Root/" + path + "  "));
	}

	// Time away: every saved time moves back (the last save, the spawn timer, the lure's times).
	static void Away(long seconds)
	{
		Core.Archive.SetString("Time_Last", (Arc.Time.GetLastTime() - seconds).ToString());
		Arc.Cat.SetAdventStartTime(Arc.Cat.GetAdventStartTime() - seconds);
		Arc.Item.CatSummonStartTime -= seconds;
		Arc.Item.CatSummonStopTime -= seconds;
	}

	static void Search()
	{
		EnemyManager.Instance.CreateEnemy(DataManager.Instance.enemyData.EnemyList[0]);
	}

	[Fact]
	public void MapShowsCatIconsAndOpensOnlyUnlockedAreas()
	{
		EmptyMap();
		Put(1, 1, 1);
		Put(2, 1, 1);
		Put(2, 2, 1);
		Game.Do("wait 0.1");
		string show = Game.Show();
		Assert.Equal(20, show.Split('\n').Count(l => l.EndsWith("/Tile  sprite=map_area_tile")));
		Assert.NotNull(Line(show, "Map/AreaList/Area01/CatSmallIcon"));
		Assert.NotNull(Line(show, "Map/AreaList/Area02/CatLargeIcon"));
		Assert.DoesNotContain("Area03/Cat", show);
		Assert.Contains("MapNotYet  sprite=map_notyet_lv1", show);
		int printed = Engine.Printed.Count;
		Game.Do("tap Area05");
		Game.Do("wait 0.5");
		Assert.Equal(Main.Status.Map, Main.Instance.status);
		Assert.Equal(printed, Engine.Printed.Count);
		Game.Do("tap Area02");
		Assert.Equal("[se] selectArea", Engine.Printed.Last());
		Game.Do("wait 0.1");
		Assert.Equal(Main.Status.Map, Main.Instance.status);
		Game.Do("wait 0.2");
		Assert.Equal(Main.Status.Area, Main.Instance.status);
		Assert.Equal(2, AreaController.Instance.areaId);
		Assert.Contains("Header/AreaName  text=路地", Game.Show());
	}

	[Fact]
	public void DuringASearchTheMapShowsHintRumorAndMonsterIconsInsteadOfCats()
	{
		EmptyMap();
		Put(1, 1, 1);
		Search();
		int enemyArea = Arc.Enemy.AreaId;
		int[] others = Enumerable.Range(1, 4).Where(a => a != enemyArea).ToArray();
		int other = others[0], not = others[1];
		Arc.Hint.Active = true;
		Arc.Hint.AreaId = other;
		Game.Do("wait 0.1");
		string show = Game.Show();
		Assert.DoesNotContain("CatSmallIcon", show);
		Assert.Contains("Area" + other.ToString("D2") + "/HintIcon", show);
		Arc.Hint.Use = true;
		Arc.Hint.SetViewArea(other, true);
		Arc.Hint.SetViewWasArea(enemyArea, true);
		Arc.Hint.SetViewWasArea(not, true);
		Game.Do("wait 0.1");
		show = Game.Show();
		Assert.DoesNotContain("HintIcon", show);
		Assert.True(Engine.Find("Area" + other.ToString("D2") + "/EnemyRumorIcon").activeSelf);
		Assert.Contains("Area" + enemyArea.ToString("D2") + "/EnemyExistIcon", show);
		Assert.Contains("Area" + not.ToString("D2") + "/EnemyNotIcon", show);
		Assert.DoesNotContain("/CatSmallIcon", show);
	}

	[Fact]
	public void AnAreaShowsItsBackgroundAndTheCatsAtTheirSpawnPoints()
	{
		EmptyMap();
		Put(1, 2, 6, true);
		Put(1, 4, 2);
		Game.Do("tap Area01");
		Game.Do("wait 0.5");
		string show = Game.Show();
		Assert.Contains("Area/AreaBackground  texture=area_A1_bg", show);
		Assert.Equal(2, show.Split('\n').Count(l => l.Contains("/Cats/")));
		Assert.Contains("Area/Field/Cats/Cat_01/SpriteWrap/Sprite  sprite=kageneko_06", show);
		Assert.Contains("Area/Field/Cats/Cat_03/SpriteWrap/Sprite  sprite=kageneko_02", show);
		Assert.Contains("TutorialMessage  text=Tap a shadow cat", show);
		// position, size and facing from the spawn point: (340, 601) at size 1, (215, 428) at 0.7
		Transform cat1 = Engine.Find("Cat_01").transform, cat3 = Engine.Find("Cat_03").transform;
		Assert.Equal(new Vector3(340, -601 - 5 * 1.5f + 10, 0), cat1.localPosition);
		Assert.Equal(new Vector3(1.5f, 1.5f, 1), cat1.localScale);
		Assert.Equal(180f, Engine.Find("Cat_01/SpriteWrap/Sprite").transform.localEulerAngles.y);
		Assert.Equal(new Vector3(0.7f * 1.5f, 0.7f * 1.5f, 1), cat3.localScale);
		Assert.Equal(0f, Engine.Find("Cat_03/SpriteWrap/Sprite").transform.localEulerAngles.y);
	}

	[Fact]
	public void TheMonsterAndTheHintShowOnlyInTheirOwnAreas()
	{
		EmptyMap();
		Put(1, 1, 1);
		Put(2, 1, 1);
		Search();
		Game.Do("wait 2.5");
		int enemyArea = Arc.Enemy.AreaId;
		int other = enemyArea == 1 ? 2 : 1;
		Arc.Hint.Active = true;
		Arc.Hint.AreaId = other;
		Game.Do("tap Area" + enemyArea.ToString("D2"));
		Game.Do("wait 0.5");
		Assert.True(Engine.Find("Monster").activeInHierarchy);
		Assert.False(Engine.Find("HintPickup").activeSelf);
		Game.Do("tap MapButton");
		Game.Do("wait 0.5");
		Game.Do("tap Area" + other.ToString("D2"));
		Game.Do("wait 0.5");
		Assert.False(Engine.Find("Monster").activeInHierarchy);
		Assert.True(Engine.Find("HintPickup").activeSelf);
		// cats stay hidden during the search
		Assert.DoesNotContain("/Cats/", Game.Show());
	}

	[Fact]
	public void TappingACatCatchesItOnce()
	{
		EmptyMap();
		Put(1, 3, 1);
		Game.Do("tap Area01");
		Game.Do("wait 0.5");
		int printed = Engine.Printed.Count;
		Assert.Equal("", Game.Do("tap Cat_02"));
		Assert.False(Arc.Cat.GetActive(1, 3));
		Assert.Equal(2, Arc.Player.exp);
		Assert.Equal(1, Arc.Enemy.AdventCatNum);
		Assert.Contains(Engine.Printed.Skip(printed), l => l.StartsWith("[se] cat"));
		Assert.Equal("collider disabled", Game.Do("tap Cat_02"));
		Assert.Equal(2, Arc.Player.exp);
		Game.Do("wait 0.3");
		Assert.Equal("UI Root/Area/Field/Cats/Cat_02  anim=Vanish", Assert.Single(Game.Show().Split('\n'), l => l.Contains("/Cats/")));
	}

	[Fact]
	public void CatsSpawnByTheIntervalUpToTheAreaAndTotalLimits()
	{
		EmptyMap();
		// level 1: one cat per 15 s
		Arc.Cat.SetAdventStartTime(TimeManager.nowTime - 31);
		Game.Do("wait 0.6");
		Assert.Equal(2, Total());
		Assert.InRange(TimeManager.nowTime - Arc.Cat.GetAdventStartTime(), 0, 1);
		// a long wait: the total cap (8), at most 3 per area, only the level's areas 1-4
		Arc.Cat.SetAdventStartTime(TimeManager.nowTime - 100000);
		Game.Do("wait 0.6");
		Assert.Equal(8, Total());
		Assert.All(Enumerable.Range(1, 4), a => Assert.InRange(Active(a), 0, 3));
		Assert.Equal(8, Enumerable.Range(1, 4).Sum(Active));
		// an area already full takes no more
		EmptyMap();
		Put(1, 1, 1);
		Put(1, 2, 1);
		Put(1, 3, 1);
		Arc.Cat.SetAdventStartTime(TimeManager.nowTime - 100000);
		Game.Do("wait 0.6");
		Assert.Equal(3, Active(1));
		Assert.Equal(8, Total());
	}

	[Fact]
	public void TimeAwayPaysTheOwedCatsAndASearchHoldsTheTimer()
	{
		EmptyMap();
		Game.Do("pause");
		// 46 s away at 15 s a cat: 3 cats
		Away(46);
		Game.Do("resume");
		Game.Do("wait 0.1");
		Assert.Equal(3, Total());
		// a search: the 10 s already run are kept, nothing is counted however long it lasts
		EmptyMap();
		Game.Do("wait 0.6"); // one unpaused check, so no span held from the tutorials' pause is left
		Arc.Cat.SetAdventStartTime(TimeManager.nowTime - 10);
		Search();
		Game.Do("wait 2.2");
		Game.CloseTutorials();
		Arc.Cat.SetAdventStartTime(TimeManager.nowTime - 1000);
		Game.Do("wait 0.6");
		Assert.Equal(0, Total());
		Assert.InRange(TimeManager.nowTime - Arc.Cat.GetAdventStartTime(), 10, 11);
		EnemyManager.Instance.Escape();
		Arc.Cat.SetAdventStartTime(Arc.Cat.GetAdventStartTime() - 6);
		Game.Do("wait 0.6");
		Assert.Equal(1, Total());
	}

	[Fact]
	public void TheLureBoughtInTheShopCallsACatASecondForSixtySeconds()
	{
		EmptyMap();
		Game.Do("tap ShopButton");
		Game.Do("wait 1.5");
		Game.Do("tap TutorialWindow");
		Game.Do("wait 0.5");
		Assert.Equal("", Game.Do("tap ShopItemGrid/Item_01"));
		Game.Do("wait 0.5");
		Assert.Contains("text=Use the cat lure?", Game.Show());
		Game.Do("tap MessageYes");
		Game.Do("wait 0.5");
		Assert.True(Arc.Item.CatSummon);
		Assert.Equal(200, Arc.Item.FishNum);
		Assert.Contains("Item_01/Buy  sprite=shop_item_buy_no", Game.Show());
		Assert.DoesNotContain("CatTimer", Game.Show());
		Game.Do("tap MapButton");
		Game.Do("wait 1.5");
		string show = Game.Show();
		Assert.Matches("CatTimerLabel  text=0(1:00|0:59)", show);
		Assert.Contains("CatTimerIcon  sprite=cat_timer_icon", show);
		// one cat a second (5 s, or 6 if the clock ticks meanwhile)
		Arc.Cat.SetAdventStartTime(TimeManager.nowTime - 5);
		Game.Do("wait 0.6");
		Assert.InRange(Total(), 5, 6);
		// 61 s on: the lure ends and can be bought again
		Arc.Item.CatSummonStartTime -= 61;
		Arc.Item.CatSummonStopTime -= 61;
		Game.Do("wait 0.1");
		Assert.False(Arc.Item.CatSummon);
		Assert.DoesNotContain("CatTimer", Game.Show());
		Game.Do("tap ShopButton");
		Game.Do("wait 1.5");
		Assert.Contains("Item_01/Buy  sprite=shop_item_buy_yes", Game.Show());
	}

	[Fact]
	public void TheLureCountdownStopsDuringASearchOrPauseAndResumesAfter()
	{
		EmptyMap();
		// a lure that has run 10 s, then a search of 20 s
		Arc.Item.CatSummon = true;
		Arc.Item.CatSummonStartTime = TimeManager.nowTime - 10;
		Arc.Item.CatSummonStopTime = Arc.Item.CatSummonStartTime;
		Game.Do("wait 0.1");
		Assert.Matches("CatTimerLabel  text=00:(50|49)", Game.Show());
		Search();
		Game.Do("wait 0.1");
		Assert.InRange(TimeManager.nowTime - Arc.Item.CatSummonStopTime, 0, 1);
		Assert.DoesNotContain("CatTimer", Game.Show());
		Game.Do("wait 2.2");
		Game.CloseTutorials();
		Arc.Item.CatSummonStartTime -= 20;
		Arc.Item.CatSummonStopTime -= 20;
		EnemyManager.Instance.Escape();
		Game.Do("wait 0.1");
		Assert.True(Arc.Item.CatSummon);
		Assert.Equal(Arc.Item.CatSummonStartTime, Arc.Item.CatSummonStopTime);
		Assert.InRange(Arc.Item.CatSummonStartTime + 60 - TimeManager.nowTime, 49, 50);
		// the app paused with 50 s left, 15 s away: 15 cats owed (capped at 8), 35 s left
		Game.Do("pause");
		Away(15);
		Game.Do("resume");
		Game.Do("wait 0.1");
		Assert.Equal(8, Total());
		Assert.InRange(Arc.Item.CatSummonStartTime + 60 - TimeManager.nowTime, 34, 35);
		// paused with 2 s left, 31 s away: 2 cats, then 29 s at 15 s a cat: 1 more; the lure ends
		// (paid once, on resume: no frame runs while paused, and no tap is taken)
		EmptyMap();
		Arc.Item.CatSummon = true;
		Arc.Item.CatSummonStartTime = Arc.Item.CatSummonStopTime = TimeManager.nowTime - 58;
		Game.Do("pause");
		Away(31);
		Game.Do("wait 1");
		Assert.Equal("the app is paused", Game.Do("tap Area01"));
		Game.Do("resume");
		Game.Do("wait 0.1");
		Assert.Equal(3, Total());
		Assert.False(Arc.Item.CatSummon);
	}
}
