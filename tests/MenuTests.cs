using System.Linq;
using System.Text.RegularExpressions;
using EasyMobile;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LaunchTests : GameTest
{
	[Fact]
	public void AdSceneLoadsTheMenuShowsTheInterstitialThenLeaves()
	{
		Host.Start();
		Run("frames 10");
		Assert.Equal(2, UnityEngine.SceneManagement.SceneManager.sceneCount);
		Assert.Contains("Interstitial ad shown", output.ToString());
		Run("frames 130");
		Assert.Equal("MainMenu", ActiveScene);
		Assert.Equal(1, UnityEngine.SceneManagement.SceneManager.sceneCount);
		Assert.Contains("Banner ad shown at Bottom", output.ToString());
		Assert.Equal(new[] { "MainScene" }, AFWrapper.events);
		Host.Start();
		Run("frames 140");
		Assert.Single(AFWrapper.events);
	}

	[Fact]
	public void OwnedRemoveAdsSkipsTheAdAndMovesOnAfter300Frames()
	{
		InAppPurchasing.approved = true;
		InAppPurchasing.Purchase("Remove_Ads");
		PlayerLoop.Frame();
		Host.Start();
		Run("frames 300");
		Assert.Equal(2, UnityEngine.SceneManagement.SceneManager.sceneCount);
		Run("frames 5");
		Assert.Equal("MainMenu", ActiveScene);
		Assert.DoesNotContain("ad shown", output.ToString());
	}

	[Fact]
	public void TheInterstitialWaitsWhileOwnershipIsUnknown()
	{
		InAppPurchasing.initialized = false;
		Host.Start();
		Run("frames 100");
		Assert.DoesNotContain("Interstitial", output.ToString());
		InAppPurchasing.initialized = true;
		Run("frames 2");
		Assert.Contains("Interstitial ad shown", output.ToString());
	}
}

public class MenuTests : GameTest
{
	MenuManager Menu => Find<MenuManager>();

	[Fact]
	public void MenuShowsBestScoreCoinsNameBoxLogoAndNarrowScreenPanel()
	{
		PlayerPrefs.SetInt("AmbientOcculsion", 420);
		PlayerPrefs.SetInt("ViewPort", 35);
		Open("MainMenu");
		Assert.Equal("420", Text("score").text);
		Assert.Equal("35", Text("coinsText").text);
		Assert.True(Menu.nameInput.activeSelf);
		Image logo = Find<LocalizeLogo>().logoImage;
		Assert.Equal("logo_en", logo.sprite.name);
		Assert.Equal(150, logo.rectTransform.sizeDelta.y);
		Assert.Equal(0.5625f / 0.62f, Menu.leaderBoard.transform.localScale.x, 3);
	}

	[Fact]
	public void ArabicLogoAndWideScreenKeepTheirOwnSizes()
	{
		Application.systemLanguage = SystemLanguage.Arabic;
		Screen.width = 1000;
		PlayerPrefs.SetString("Name", "Ann");
		Open("MainMenu");
		Assert.Equal(90, Find<LocalizeLogo>().logoImage.rectTransform.sizeDelta.y);
		Assert.Equal(1, Menu.leaderBoard.transform.localScale.x);
		Assert.False(Menu.nameInput.activeSelf);
	}

	[Fact]
	public void SoundAndEffectsTogglesAreSavedGreyedAndRestored()
	{
		Open("MainMenu");
		Run("click MenuManager.Audio", "click MenuManager.FX");
		Assert.Equal(0, PlayerPrefs.GetInt("Audio"));
		Assert.True(AudioListener.pause);
		Assert.Equal(138, ((Color32)Menu.audioImage.color).r);
		Assert.Equal(0, PlayerPrefs.GetInt("PostFX"));
		Assert.Equal(60, ((Color32)Menu.fxImage.color).r);
		Open("MainMenu");
		Assert.True(AudioListener.pause);
		Assert.Equal(138, ((Color32)Menu.audioImage.color).r);
		Run("click MenuManager.Audio", "click MenuManager.FX");
		Assert.False(AudioListener.pause);
		Assert.Equal(1, PlayerPrefs.GetInt("PostFX"));
	}

	[Fact]
	public void EscapeQuitsOnlyWithBothPanelsClosed()
	{
		PlayerPrefs.SetString("Name", "Ann");
		Open("MainMenu");
		Run("click MenuManager.Options");
		Assert.True(Menu.optionsRect.gameObject.activeSelf);
		Assert.Equal("Ann", Text("NameShow").text);
		Run("press Escape", "click MenuManager.LeaderboardLaunch", "click MenuManager.Options", "press Escape");
		Assert.False(Menu.optionsRect.gameObject.activeSelf);
		Assert.False(Application.quitRequested);
		Run("click MenuManager.LeaderboardLaunch", "press Escape");
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void QuitButtonQuits()
	{
		Open("MainMenu");
		Run("click MenuManager.Quit");
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void NameIsSavedWithAUniqueNameMadeOnceAndSentWithTheBestScore()
	{
		PlayerPrefs.SetInt("AmbientOcculsion", 70);
		Open("MainMenu");
		Run("type Ann", "click MenuManager.NameUpdate");
		Assert.Equal("Ann", PlayerPrefs.GetString("Name"));
		string unique = PlayerPrefs.GetString("UniqueName");
		Assert.Matches(new Regex("^Ann[0-9]{3,5}$"), unique);
		Assert.False(Menu.nameInput.activeSelf);
		dreamloLeaderBoard.Score entry = dreamloLeaderBoard.GetSceneDreamloLeaderboard().ToListHighToLow()[0];
		Assert.Equal((unique, 70, "Ann"), (entry.playerName, entry.score, entry.shortText));
		Run("click MenuManager.NameUpdate", "type Bob", "click MenuManager.NameUpdate");
		Assert.Equal(unique, PlayerPrefs.GetString("UniqueName"));
		Assert.Equal("Bob", dreamloLeaderBoard.GetSceneDreamloLeaderboard().ToListHighToLow()[0].shortText);
	}

	[Fact]
	public void LeaderboardRowsHighToLowWithMedalsOwnRowAndRemovalOnClose()
	{
		PlayerPrefs.SetString("UniqueName", "me1");
		var board = dreamloLeaderBoard.GetSceneDreamloLeaderboard();
		for (int i = 1; i <= 5; i++) board.AddScore("p" + i, i * 10, 0, "P" + i);
		board.AddScore("me1", 25, 0, "Me");
		Open("MainMenu");
		Run("click MenuManager.LeaderboardLaunch", "frames 1");
		Transform rows = Menu.parentBoard.transform;
		Assert.Equal(7, rows.childCount);
		Assert.Equal("50", rows.GetChild(0).GetChild(3).GetComponent<Text>().text);
		Assert.True(rows.GetChild(0).GetChild(0).GetChild(0).GetChild(1).gameObject.activeSelf);
		Assert.True(rows.GetChild(2).GetChild(0).GetChild(0).GetChild(3).gameObject.activeSelf);
		Assert.Equal("4", rows.GetChild(3).GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text);
		Assert.Equal("Me", rows.GetChild(3).GetChild(2).GetComponent<Text>().text);
		Assert.Equal(102, ((Color32)rows.GetChild(3).GetComponent<Image>().color).a);
		Assert.Equal(255, ((Color32)rows.GetChild(4).GetComponent<Image>().color).a);
		board.AddScore("New", 1);
		Run("click MenuManager.LeaderboardLaunch", "frames 1");
		Assert.Equal(0, rows.childCount);
		Assert.False(Menu.leaderBoard.activeSelf);
	}

	[Fact]
	public void LeaderboardSaysLoadingWhileEmpty()
	{
		Open("MainMenu");
		dreamloLeaderBoard.Reset();
		Run("click MenuManager.LeaderboardLaunch", "frames 1");
		Assert.Equal("Loading...", Text("leaderLoadingText").text);
		Assert.Equal(0, Menu.parentBoard.transform.childCount);
		dreamloLeaderBoard.GetSceneDreamloLeaderboard().AddScore("Ann", 5);
		Run("frames 2");
		Assert.Equal(1, Menu.parentBoard.transform.childCount);
	}

	[Fact]
	public void PlayWaitsTwoSecondsThenLoadsPreGame()
	{
		Open("MainMenu");
		Run("click MenuManager.Play", "frames 118");
		Assert.Equal("MainMenu", ActiveScene);
		Assert.False(Menu.playButton.enabled);
		Run("frames 4");
		Assert.Equal("PreGame", ActiveScene);
	}

	[Fact]
	public void TutorialAndLinksAndCoinsButton()
	{
		Open("MainMenu");
		Run("click MenuManager.RatingButton", "click MenuManager.Facebook", "click MenuManager.Twitter", "click MenuManager.Tutorial");
		Application.platform = RuntimePlatform.Android;
		Run("click MenuManager.RatingButton");
		Assert.Equal(new[] { "https://www.microsoft.com/store/apps/STORE_APP_ID_PLACEHOLDER", "https://www.facebook.com/ExampleStudioPage/?fref=ts", "https://twitter.com/examplestudio", "market://details?id=APP_ID_PLACEHOLDER" },
			Regex.Matches(output.ToString(), "OpenURL: (\\S+)").Select(m => m.Groups[1].Value));
		Assert.Equal(1000, PlayerPrefs.GetInt("ViewPort"));
		Run("click MenuManager.TutorialSceneLoad", "frames 1");
		Assert.Equal("MainGameTutorial", ActiveScene);
	}

	[Fact]
	public void RemoveAdsUnpaidChangesNothingApprovedHidesTheButton()
	{
		Open("MainMenu");
		Run("click MenuManager.NoAdsIAP", "frames 2");
		Assert.True(Menu.removeAdButton.activeSelf);
		Assert.False(Advertising.IsAdRemoved());
		InAppPurchasing.approved = true;
		Run("click MenuManager.NoAdsIAP", "frames 2");
		Assert.False(Menu.removeAdButton.activeSelf);
		Assert.True(Advertising.IsAdRemoved());
	}

	[Fact]
	public void OwnedRemoveAdsHidesTheButtonAtStart()
	{
		InAppPurchasing.approved = true;
		InAppPurchasing.Purchase("Remove_Ads");
		PlayerLoop.Frame();
		Open("MainMenu");
		Assert.False(Menu.removeAdButton.activeSelf);
		Assert.True(Advertising.IsAdRemoved());
	}
}
