/*
 * Drives the pre-game menu and the character shop through the shared GameTest host. Each test
 * seeds PlayerPrefs, opens a scene, issues scripted clicks, key presses and frame steps through
 * Run, then reads UI text, object state and saved keys. Every test here reads the "ViewPort" key
 * as the coin balance, so purchases, claims and ad rewards are checked as changes to it. Ad
 * rewards are paid a frame after the click, which is why tests step frames between a click and the
 * check.
 */
using EasyMobile;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PreGameTests : GameTest
{
	CoinsAdsManager Manager => Find<CoinsAdsManager>();

	/// <summary>
	/// Starts at an objective row's text, goes to its parent's second child and three levels down
	/// to the Image, and returns that icon's colour.
	/// </summary>
	static Color32 Icon(int row) => Text("obj" + row + "Text").transform.parent.GetChild(1).GetChild(0).GetChild(0).GetComponent<Image>().color;

	[Fact]
	public void BoostersCostCoinsStopAtFiveAndAreSaved()
	{
		// 190 coins is enough for one 100-coin score booster plus every coin and double booster
		// bought below.
		PlayerPrefs.SetInt("ViewPort", 190);
		Open("PreGame");
		Run("click CoinsAdsManager.Buy 1", "frames 1");
		Assert.Equal("Score booster bought: your next score is multiplied by 2", Text("info").text);
		// 190 - 100 = 90.
		Assert.Equal(("90", "1"), (Text("coinsText").text, Text("scoreBoosterText").text));
		Run("click CoinsAdsManager.Buy 2", "click CoinsAdsManager.Buy 3");
		// The coin and double boosters together take 90 down to 70. The later coin-booster
		// purchases show one costs 10, so the double booster also costs 10.
		Assert.Equal((70, 1, 1, 1), (PlayerPrefs.GetInt("ViewPort"), PlayerPrefs.GetInt("SB"), PlayerPrefs.GetInt("CB"), PlayerPrefs.GetInt("DB")));
		// Four more coin boosters take CB from 1 to 5 and the balance from 70 to 30.
		for (int i = 0; i < 4; i++) Run("click CoinsAdsManager.Buy 2");
		Assert.Equal("Coin booster bought: your next coins are multiplied by 10", Text("info").text);
		// The sixth press is refused at the limit with no charge, so the balance stays 30.
		Run("click CoinsAdsManager.Buy 2");
		Assert.Equal("This booster is at its limit of 5", Text("info").text);
		Assert.Equal((5, 30), (PlayerPrefs.GetInt("CB"), PlayerPrefs.GetInt("ViewPort")));
		// 30 coins are under the 100-coin price, so SB stays 1.
		Run("click CoinsAdsManager.Buy 1");
		Assert.Equal("Not enough coins", Text("info").text);
		Assert.Equal(1, PlayerPrefs.GetInt("SB"));
	}

	[Fact]
	public void InfoButtonShowsItsTextAndCloseHidesTheBox()
	{
		Open("PreGame");
		Run("click CoinsAdsManager.ScoreBoosterInfo");
		Assert.Equal("Score booster: multiplies the score of your next run by twice its level", Text("info").text);
		Run("click CoinsAdsManager.CloseMessage");
		Assert.False(Manager.messageBox.activeSelf);
	}

	[Fact]
	public void ObjectiveRowsFollowTheSavedNumbersAndFinishedOnesAreTeal()
	{
		// A Tr flag marks a slot finished, and an No value picks which objective the slot shows.
		// 13 is past the last objective, so the placeholder text appears.
		PlayerPrefs.SetInt("obj1Tr", 1);
		PlayerPrefs.SetInt("obj2No", 3);
		PlayerPrefs.SetInt("obj3No", 13);
		Open("PreGame");
		Assert.Equal("Completed! Claim your coins", Text("obj1Text").text);
		Assert.Equal(new Color32(44, 208, 177, 255), Icon(1));
		Assert.Equal("Beat your best score", Text("obj2Text").text);
		// An unfinished icon keeps red 128, unlike the teal of a finished one.
		Assert.Equal(128, Icon(2).r);
		Assert.Equal("No more objectives here", Text("obj3Text").text);
	}

	[Fact]
	public void ClaimAdvancesTheSlotAndPays15Or30AfterTheAd()
	{
		PlayerPrefs.SetInt("obj1Tr", 1);
		PlayerPrefs.SetInt("obj3Tr", 1);
		Open("PreGame");
		// Claiming advances the slot at once: obj1No goes from unset to 2, the flag is cleared and
		// the row shows the next objective, before any coins are paid.
		Run("click CoinsAdsManager.CollectReward 1");
		Assert.True(Manager.ClaimCoinMessageBox.activeSelf);
		Assert.Equal((2, 0), (PlayerPrefs.GetInt("obj1No"), PlayerPrefs.GetInt("obj1Tr")));
		Assert.Equal("Collect 6 mini coins in a run", Text("obj1Text").text);
		// A plain claim pays 15 and closes the box.
		Run("click CoinsAdsManager.ClaimCoin");
		Assert.Equal(15, PlayerPrefs.GetInt("ViewPort"));
		Assert.False(Manager.ClaimCoinMessageBox.activeSelf);
		Run("click CoinsAdsManager.CollectReward 2");
		Assert.Equal("This objective is not completed yet", Text("info").text);
		// Read with default 1, this shows that slot 2 was neither advanced nor written.
		Assert.Equal(1, PlayerPrefs.GetInt("obj2No", 1));
		// ClaimMoreCoin starts an ad, so the balance does not change until a frame passes.
		Run("click CoinsAdsManager.CollectReward 3", "click CoinsAdsManager.ClaimMoreCoin");
		Assert.Equal(15, PlayerPrefs.GetInt("ViewPort"));
		Run("frames 1");
		// 15 + 30 = 45.
		Assert.Equal(45, PlayerPrefs.GetInt("ViewPort"));
		Assert.Equal("You received 30 coins", Text("info").text);
		Assert.False(Manager.ClaimCoinMessageBox.activeSelf);
	}

	[Fact]
	public void SkippedClaimAdDropsTheBonus()
	{
		PlayerPrefs.SetInt("obj1Tr", 1);
		Open("PreGame");
		// With the ad skipped, the balance stays 0, so neither the 30 nor the plain 15 is paid,
		// and the claimMoreCoin flag ends false.
		Advertising.viewerSkips = true;
		Run("click CoinsAdsManager.CollectReward 1", "click CoinsAdsManager.ClaimMoreCoin", "frames 3");
		Assert.Equal(0, PlayerPrefs.GetInt("ViewPort"));
		Assert.False(Manager.claimMoreCoin);
		// Cleared so the next ad completes; a first rewarded ad pays 10.
		Advertising.viewerSkips = false;
		Run("click CoinsAdsManager.PlayAds", "frames 1");
		Assert.Equal(10, PlayerPrefs.GetInt("ViewPort"));
	}

	[Theory]
	[InlineData("PreGame", "CoinsAdsManager")]
	[InlineData("PreGameShop", "ShopManager")]
	public void RewardedAdsPayLessEachTimeAndTheButtonWaitsForTheNextAd(string scene, string script)
	{
		Open(scene);
		// Each ad pays less than or the same as the one before, so the expected balance runs 10,
		// 15, 18, 20, 22, 23, 24.
		int[] paid = { 10, 5, 3, 2, 2, 1, 1 };
		int total = 0;
		foreach (int coins in paid)
		{
			// One frame after the click the reward text is gone, and it returns after the next
			// frame.
			Run("click " + script + ".PlayAds", "frames 1");
			Assert.Null(Text("EarnRewardText"));
			Run("frames 1");
			Assert.NotNull(Text("EarnRewardText"));
			// total accumulates inside the assertion, so each pass checks the running sum.
			Assert.Equal(total += coins, PlayerPrefs.GetInt("ViewPort"));
		}
	}

	[Fact]
	public void PreGameNavigation()
	{
		Open("PreGame");
		Run("click CoinsAdsManager.Play", "frames 1");
		Assert.Equal("PreGameShop", ActiveScene);
		Open("PreGame");
		Run("click CoinsAdsManager.Back", "frames 1");
		Assert.Equal("MainMenu", ActiveScene);
		Open("PreGame");
		// Escape switches scene without a frame step.
		Run("press Escape");
		Assert.Equal("MainMenu", ActiveScene);
	}
}

public class ShopTests : GameTest
{
	static Transform Character(int i) => Find<ShopManager>().charHolder.transform.GetChild(i);
	/// <summary>
	/// Reads the label of a character row's fourth child, its action button.
	/// </summary>
	static string Button(int i) => Character(i).GetChild(3).GetChild(0).GetComponent<Text>().text;

	[Fact]
	public void ShopStatesComeFromTheBitMask()
	{
		// 5 is binary 101, so characters 0 and 2 are owned and 1 and 3 are not.
		PlayerPrefs.SetInt("Chars", 5);
		PlayerPrefs.SetInt("SelectedChar", 2);
		Open("PreGameShop");
		Assert.Equal(new[] { "Select", "Buy", "Selected", "Buy" }, new[] { Button(0), Button(1), Button(2), Button(3) });
		// An owned row shows one "Owned" label; an unowned row has two children.
		Assert.Equal((1, "Owned"), (Character(0).GetChild(2).childCount, Character(0).GetChild(2).GetChild(0).GetComponent<Text>().text));
		Assert.Equal(2, Character(1).GetChild(2).childCount);
		// Blue 255 marks the selected button's colour and 90 an owned one.
		Assert.Equal(255, ((Color32)Character(2).GetChild(3).GetComponent<Image>().color).b);
		Assert.Equal(90, ((Color32)Character(0).GetChild(3).GetComponent<Image>().color).b);
	}

	[Fact]
	public void BuyingByThePriceTextSelectingAndNotEnoughCoins()
	{
		// 120 coins buy character 1 but not character 3.
		PlayerPrefs.SetInt("ViewPort", 120);
		Open("PreGameShop");
		Run("click ShopManager.BuyChar 3");
		Assert.Equal("Not enough coins for this character", Text("infoText").text);
		Run("click ShopManager.BuyChar 1", "frames 1");
		Assert.Equal("New character bought!", Text("infoText").text);
		// 120 - 100 = 20. Chars becomes 3 (bits 0 and 1), and buying also selects the character.
		Assert.Equal((20, 3, 1), (PlayerPrefs.GetInt("ViewPort"), PlayerPrefs.GetInt("Chars"), PlayerPrefs.GetInt("SelectedChar")));
		Assert.Equal(("Select", "Selected", "20"), (Button(0), Button(1), Text("coinsText").text));
		// An owned character is only selected, with no charge.
		Run("click ShopManager.BuyChar 0");
		Assert.Equal((20, 3, 0), (PlayerPrefs.GetInt("ViewPort"), PlayerPrefs.GetInt("Chars"), PlayerPrefs.GetInt("SelectedChar")));
		Assert.Equal(("Selected", "Select"), (Button(0), Button(1)));
		Run("click ShopManager.MessageBoxClose", "frames 1");
		Assert.False(Find<ShopManager>().messageBox.activeSelf);
	}

	[Fact]
	public void ColourTintsEveryCharacterAndIsSaved()
	{
		Open("PreGameShop");
		// The chosen colour is saved and applied to every character image.
		Run("click ShopManager.colorSelect 2");
		Assert.Equal(2, PlayerPrefs.GetInt("CharColor"));
		for (int i = 0; i < 4; i++)
			Assert.Equal(new Color32(251, 172, 69, 255), (Color32)Character(i).GetChild(1).GetChild(0).GetChild(0).GetComponent<Image>().color);
		// Reopening the scene reads the saved colour back.
		Open("PreGameShop");
		Assert.Equal(251, ((Color32)Character(3).GetChild(1).GetChild(0).GetChild(0).GetComponent<Image>().color).r);
	}

	[Fact]
	public void FirstPlayGoesToTheTutorialLaterOnesToTheGame()
	{
		Open("PreGameShop");
		// The first Play saves FirstGame as 1 and opens the tutorial; the second one reaches
		// MainGame without a frame step.
		Run("click ShopManager.Play", "frames 1");
		Assert.Equal("MainGameTutorial", ActiveScene);
		Assert.Equal(1, PlayerPrefs.GetInt("FirstGame"));
		Open("PreGameShop");
		Run("click ShopManager.Play");
		Assert.Equal("MainGame", ActiveScene);
	}

	[Fact]
	public void BackAndEscapeReturnToPreGame()
	{
		Open("PreGameShop");
		Run("click ShopManager.Back", "frames 1");
		Assert.Equal("PreGame", ActiveScene);
		Open("PreGameShop");
		Run("press Escape");
		Assert.Equal("PreGame", ActiveScene);
	}
}
