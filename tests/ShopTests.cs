/*
 * Drives the shop through Game.Do taps and checks the results in the Game.Show dump, in the
 * billing and analytics lines of Engine.Printed, and in the App.Archive counts. ToShop puts each
 * test on the shop screen with no tutorial left open. SetCans and SetFish set the counts through
 * the archive's own add and subtract, and StartSearch makes a monster appear so the summon
 * blocking rules can be checked. IAP.testPays decides whether a can purchase is paid, and each
 * test that sets it resets it in a finally block.
 */
using App;
using Host;
using UnityEngine;
using Xunit;
using ArchiveEnemy = App.Archive.Enemy;
using ArchiveItem = App.Archive.Item;
using ArchivePlayer = App.Archive.Player;

/// <summary>Jobs 20-23: the shop's tabs, fish for cans, items for fish, cans for money.</summary>
public class ShopTests
{
	// From the map into the shop, with the map's queued tutorials (1, 2) and the shop's (7) read.
	static void ToShop()
	{
		Game.ToMap();
		// The marking happens after Game.ToMap has already queued the map's tutorials, so those
		// still come up and the loop below closes them.
		for (int id = 1; id <= 11; id++)
		{
			App.Archive.Tutorial.SetRead(id, true);
		}
		Game.Do("tap ShopButton");
		Game.Do("wait 1.5");
		// Taps only while a window is open, at most three times, one for each tutorial named
		// above.
		for (int i = 0; i < 3 && App.Window.TutorialWindow.Instance.open; i++)
		{
			Game.Do("tap TutorialWindow");
			Game.Do("wait 0.7");
		}
	}

	// Through the game's own add/sub (the counts have private setters).
	static void SetCans(int n)
	{
		// Subtracting the current count brings it to 0 before adding. AddCan caps at 99999, so a
		// larger n gives 99999.
		ArchiveItem.SubCan(ArchiveItem.CanNum);
		ArchiveItem.AddCan(n);
	}

	static void SetFish(int n)
	{
		// Same pattern for fish, whose cap is 9999999.
		ArchiveItem.SubFish(ArchiveItem.FishNum);
		ArchiveItem.AddFish(n);
	}

	// A real search: the game's own advent of the first monster.
	static void StartSearch()
	{
		EnemyManager.Instance.CreateEnemy(DataManager.Instance.enemyData.EnemyList[0]);
	}

	static bool Seen(string line)
	{
		// An exact match against a whole printed line, not a substring.
		return Engine.Printed.Contains(line);
	}

	[Fact]
	public void OpeningTheShopShowsTutorial7TheConnectingWindowAndOneTabAtATime()
	{
		Game.ToMap();
		// With 1 and 2 read, one tap closes tutorial 1 and skips 2, so the map is clear before the
		// shop opens.
		App.Archive.Tutorial.SetRead(1, true);
		App.Archive.Tutorial.SetRead(2, true);
		Game.Do("tap TutorialWindow");
		Game.Do("wait 0.7");
		Game.Do("tap ShopButton");
		Game.Do("wait 0.5");
		// Half a second in, the connecting message and tutorial 7 are up together; a second later
		// the product list has been printed and the item tab is showing.
		string open = Game.Show();
		Assert.Contains("LinkMessage  text=Connecting", open);
		Assert.Contains("TutorialMessage  text=Trade cans for fish", open);
		Game.Do("wait 1");
		string shop = Game.Show();
		Assert.DoesNotContain("LinkMessage", shop);
		Assert.True(Seen("[billing] products cans_003 cans_010 cans_030 cans_060"));
		Assert.Contains("ShopBg  sprite=shop_bg_item", shop);
		Assert.Contains("ShopItemGrid/Item_01/Name  text=Cat Lure", shop);
		Assert.DoesNotContain("ShopCanGrid", shop);

		// Each tab swaps the background and shows only its own grid.
		Game.Do("tap ShopTabCan");
		shop = Game.Show();
		Assert.Contains("ShopBg  sprite=shop_bg_can", shop);
		Assert.Contains("ShopCanGrid/Item_02/Cost  text=￥360", shop);
		Assert.Contains("ShopCanGrid/Item_04/Icon  sprite=shop_can_04", shop);
		Assert.Contains("ShopCanGrid/Item_01/Buy  sprite=shop_can_buy_yes", shop);
		Assert.DoesNotContain("ShopItemGrid", shop);

		Game.Do("tap ShopTabFish");
		shop = Game.Show();
		Assert.Contains("ShopBg  sprite=shop_bg_fish", shop);
		Assert.Contains("ShopFishGrid/Item_03/Cost  text=10", shop);
		Assert.DoesNotContain("ShopCanGrid", shop);
		Assert.DoesNotContain("ShopItemGrid", shop);
	}

	[Fact]
	public void FishForCansTakesTheCansAddsTheFishAndNoClosesTheDialog()
	{
		ToShop();
		SetCans(6);
		Game.Do("tap ShopTabFish");
		Game.Do("tap ShopFishGrid/Item_02");
		Game.Do("wait 0.5");
		// Row 2 trades 5 cans for 1100 fish: 6 - 5 = 1 can and 300 + 1100 = 1400 fish. Header
		// digits count from the right, so digit 3 is 1 and digit 2 is 4.
		Assert.Contains("MessageTextB  text=Trade 5 cans for 1100 fish?", Game.Show());
		Game.Do("tap MessageYes");
		Game.Do("wait 2");
		Assert.Equal(1, ArchiveItem.CanNum);
		Assert.Equal(1400, ArchiveItem.FishNum);
		Assert.True(Seen("[analytics] niboshi 1100"));
		string shown = Game.Show();
		Assert.DoesNotContain("MessageTextB", shown);
		Assert.Contains("Header/FishDigit3  sprite=number_1", shown);
		Assert.Contains("Header/FishDigit2  sprite=number_4", shown);

		Game.Do("tap ShopFishGrid/Item_01");
		Game.Do("wait 0.5");
		// No closes the dialog and takes no cans.
		Game.Do("tap MessageNo");
		Game.Do("wait 0.5");
		Assert.Equal(1, ArchiveItem.CanNum);
		Assert.DoesNotContain("MessageTextB", Game.Show());
	}

	[Fact]
	public void TheLureAndTheMonsterSummonAreBoughtWithFish()
	{
		ToShop();
		// The lure costs 100 fish (400 to 300) and sets CatSummon; while the lure runs, its row
		// shows as not for sale.
		SetFish(400);
		Game.Do("tap ShopItemGrid/Item_01");
		Game.Do("wait 0.5");
		Game.Do("tap MessageYes");
		Game.Do("wait 0.5");
		Assert.True(ArchiveItem.CatSummon);
		Assert.Equal(300, ArchiveItem.FishNum);
		Assert.True(Seen("[analytics] 03-3-3 suzu"));
		Assert.Contains("ShopItemGrid/Item_01/Buy  sprite=shop_item_buy_no", Game.Show());

		// One capture of monster 2 shows its name in the summon list, uncaptured monster 1 shows
		// as dots, and the list runs to 010.
		ArchiveEnemy.SetCaptureNum(2, 1);
		Game.Do("tap ShopItemGrid/Item_02");
		Game.Do("wait 0.5");
		string list = Game.Show();
		Assert.Contains("EnemySummonGrid/001/Name  text=・・・・・", list);
		Assert.Contains("EnemySummonGrid/002/Name  text=", list);
		Assert.DoesNotContain("EnemySummonGrid/002/Name  text=・", list);
		Assert.Contains("EnemySummonGrid/010/Name", list);
		Game.Do("tap EnemySummonGrid/002");
		Game.Do("wait 0.5");
		Assert.Contains("MessageTextB  text=", Game.Show());
		// This summon costs the remaining 300 fish, activates monster 2, closes the list and goes
		// back to the map.
		Game.Do("tap MessageYes");
		Game.Do("wait 2");
		Assert.True(ArchiveEnemy.Active);
		Assert.Equal(2, ArchiveEnemy.Id);
		Assert.Equal(0, ArchiveItem.FishNum);
		Assert.False(EnemySummonList.Instance.open);
		Assert.Equal(Main.Status.Map, Main.Instance.status);
		Assert.True(Seen("[analytics] 03-3-2 manekiDX"));
	}

	[Fact]
	public void CansForMoneyGoThroughBillingUnpaidGivesNothingPaidGivesTheCans()
	{
		ToShop();
		Game.Do("tap ShopTabCan");
		// Without IAP.testPays the purchase comes back unpaid: the connecting message shows while
		// it runs, and the can count stays at 1.
		Game.Do("tap ShopCanGrid/Item_01");
		Game.Do("wait 0.2");
		Assert.Contains("LinkMessage", Game.Show());
		Game.Do("wait 1");
		Assert.True(Seen("[billing] purchase cans_003 unpaid"));
		Assert.DoesNotContain("LinkMessage", Game.Show());
		Assert.Equal(1, ArchiveItem.CanNum);
		try
		{
			// A paid purchase is consumed and adds 10 cans, taking 1 to 11.
			IAP.testPays = true;
			Game.Do("tap ShopCanGrid/Item_02");
			Game.Do("wait 1");
			Assert.True(Seen("[billing] purchase cans_010 paid"));
			Assert.True(Seen("[billing] consume cans_010"));
			Assert.True(Seen("[analytics] koban x10"));
			Assert.Equal(11, ArchiveItem.CanNum);
			Assert.DoesNotContain("LinkMessage", Game.Show());
		}
		finally
		{
			// Reset so later tests start with unpaid purchases.
			IAP.testPays = false;
		}
	}

	[Fact]
	public void ARowIsForSaleOnlyWhenAffordableAndNotBlockedBySearchOrLure()
	{
		ToShop();
		// With 4 cans, row 1 is affordable; row 2 needs 5 and opens no dialog when tapped.
		SetCans(4);
		Game.Do("tap ShopTabFish");
		string fish = Game.Show();
		Assert.Contains("ShopFishGrid/Item_01/Buy  sprite=shop_fish_buy_yes", fish);
		Assert.Contains("ShopFishGrid/Item_02/Buy  sprite=shop_fish_buy_no", fish);
		Game.Do("tap ShopFishGrid/Item_02");
		Game.Do("wait 0.5");
		Assert.False(App.Window.MessageWindow.Instance.open);

		// With 250 fish, the lure (100) and the group summon (200) rows are for sale, and the
		// 300-fish summon is not.
		SetFish(250);
		Game.Do("tap ShopTabItem");
		string items = Game.Show();
		Assert.Contains("ShopItemGrid/Item_01/Buy  sprite=shop_item_buy_yes", items);
		Assert.Contains("ShopItemGrid/Item_02/Buy  sprite=shop_item_buy_no", items);
		Assert.Contains("ShopItemGrid/Item_03/Buy  sprite=shop_item_buy_yes", items);

		// a search blocks both summons (grey), not the lure; a running lure blocks the lure
		StartSearch();
		ArchiveItem.CatSummon = true;
		// Runs a frame so the rows take up the new search and lure state before the dump.
		Player.Frame();
		items = Game.Show();
		Assert.Contains("ShopItemGrid/Item_01/Buy  sprite=shop_item_buy_no", items);
		Assert.Contains("ShopItemGrid/Item_03/Buy  sprite=shop_item_buy_no", items);
		Assert.Equal(Color.gray, Engine.Find("ShopItemGrid/Item_03/Buy").GetComponent<UISprite>().color);
		Game.Do("tap ShopItemGrid/Item_01");
		Game.Do("tap ShopItemGrid/Item_03");
		Game.Do("wait 0.5");
		Assert.False(App.Window.MessageWindow.Instance.open);
		Assert.False(EnemySummonList.Instance.open);

		// Ending the search and the lure turns row 3 white again and puts row 1 back on sale.
		EnemyManager.Instance.Escape();
		ArchiveItem.CatSummon = false;
		Player.Frame();
		Assert.Equal(Color.white, Engine.Find("ShopItemGrid/Item_03/Buy").GetComponent<UISprite>().color);
		Assert.Contains("ShopItemGrid/Item_01/Buy  sprite=shop_item_buy_yes", Game.Show());
	}

	[Fact]
	public void TheGroupSummonListLocksLevelsAboveThePlayersAndASearchBlocksItsRows()
	{
		ToShop();
		// At level 3, rows up to 008 are listed: 003 shows its name, 004 to 008 are locked as
		// dots, and 009 is absent.
		ArchivePlayer.level = 3;
		Game.Do("tap ShopItemGrid/Item_03");
		Game.Do("wait 0.5");
		string list = Game.Show();
		Assert.Contains("EnemySummonGrid/003/Name  text=", list);
		Assert.DoesNotContain("EnemySummonGrid/003/Name  text=・", list);
		Assert.Contains("EnemySummonGrid/004/Name  text=・・・・・", list);
		Assert.Contains("EnemySummonGrid/008/Name  text=・・・・・", list);
		Assert.DoesNotContain("EnemySummonGrid/009", list);

		Game.Do("tap EnemySummonGrid/004");
		Game.Do("wait 0.5");
		Assert.False(App.Window.MessageWindow.Instance.open);

		// A running search blocks even an unlocked row; after Escape the same tap opens the
		// dialog.
		StartSearch();
		Game.Do("tap EnemySummonGrid/003");
		Game.Do("wait 0.5");
		Assert.False(App.Window.MessageWindow.Instance.open);
		EnemyManager.Instance.Escape();

		Game.Do("tap EnemySummonGrid/003");
		Game.Do("wait 0.5");
		int fish = ArchiveItem.FishNum;
		Game.Do("tap MessageYes");
		Game.Do("wait 2");
		Assert.True(ArchiveEnemy.Active);
		Assert.Equal(4, ArchiveEnemy.Id);
		// The group summon costs 200 fish.
		Assert.Equal(fish - 200, ArchiveItem.FishNum);
		Assert.True(Seen("[analytics] 03-3-1 maneki"));
		Assert.Equal(Main.Status.Map, Main.Instance.status);
		Assert.False(EnemySummonList.Instance.open);
	}

	[Fact]
	public void CansAndFishAreClampedAtTheirLimits()
	{
		ToShop();
		SetCans(99998);
		SetFish(9999000);
		Game.Do("tap ShopTabFish");
		// Row 4 takes 25 cans (99998 to 99973), and its fish stop at the 9999999 cap.
		Game.Do("tap ShopFishGrid/Item_04");
		Game.Do("wait 0.5");
		Game.Do("tap MessageYes");
		Game.Do("wait 0.5");
		Assert.Equal(9999999, ArchiveItem.FishNum);
		Assert.Equal(99973, ArchiveItem.CanNum);
		SetCans(99998);
		try
		{
			IAP.testPays = true;
			Game.Do("tap ShopTabCan");
			Game.Do("tap ShopCanGrid/Item_01");
			Game.Do("wait 1");
			// A paid 3-can purchase from 99998 stops at the 99999 cap.
			Assert.Equal(99999, ArchiveItem.CanNum);
		}
		finally
		{
			IAP.testPays = false;
		}
		// Subtracting more than is held floors the count at 0.
		ArchiveItem.SubCan(200000);
		Assert.Equal(0, ArchiveItem.CanNum);
	}
}
