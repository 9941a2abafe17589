/*
 * Boots the game, taps through consent and start, and checks that the map has exactly twenty area
 * tiles, Area01 to Area20, plus the header's starting level, cans and fish.
 */
using Xunit;

public class StartTests
{
	[Fact]
	public void BootsThroughTheTitleToTheMapWithOneTilePerAreaAndTheHeader()
	{
		Game.Boot();
		string title = Game.Show();
		Assert.Contains("ConsentYes", title);

		Game.Do("tap ConsentYes");
		Game.Do("wait 1");
		Game.Do("tap StartButton");
		Game.Do("wait 2");
		string map = Game.Show();
		for (int id = 1; id <= 20; id++)
		{
			Assert.Contains(string.Format("AreaList/Area{0:D2}/", id), map);
		}
		Assert.DoesNotContain("Area21", map);
		Assert.Contains("Header/Level  sprite=level_1", map);
		Assert.Contains("Header/Heart1  sprite=heart_max", map);
		// CanDigit0 is the ones place of the single can; FishDigit2 is the hundreds place of the
		// fish count.
		Assert.Contains("Header/CanDigit0  sprite=number_1", map);
		Assert.Contains("Header/FishDigit2  sprite=number_3", map);
	}
}
