/*
 * Plays the main run scene frame by frame: tests steer the player with touch and key commands,
 * place obstacles and coins at set distances ahead, and read the HUD, the finish and revive
 * panels, static counters and PlayerPrefs. Most tests switch off the obstacle spawner, so only
 * placed objects can be hit. Crash puts a blocking obstacle just ahead and waits for the finish
 * screen and revive panel. Static fields on MenuManager, CoinsAdsManager and PlayerController
 * carry values across scene loads, so tests seed and read them next to saved keys.
 */
using System.Linq;
using EasyMobile;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RunTests : GameTest
{
	static PlayerController Player => Find<PlayerController>();
	static ObstacleSpanner Spawner => Find<ObstacleSpanner>();
	static float Y => Player.transform.position.y;

	/// <summary>MainGame with the spawner stopped, so only what a test places is ahead.</summary>
	void OpenQuietRun()
	{
		Open("MainGame");
		// A reloaded scene has a new spawner, so runs reopened by revive must switch it off again.
		Spawner.enabled = false;
	}

	/// <summary>
	/// The height is relative to the player's current Y, so "ahead" stays correct however far the
	/// run has climbed.
	/// </summary>
	static GameObject Place(GameObject prefab, float x, float ahead)
		=> Object.Instantiate(prefab, new Vector3(x, Y + ahead, 0), Quaternion.Euler(0, 0, 0));

	void Crash()
	{
		// Obstacle 3 at x 2, one unit ahead, is hit. The 30 frames cover the 20-frame slowdown and
		// the 10 more frames before the revive panel shows.
		Place(Spawner.obstacles[3], 2, 1);
		Run("frames 30");
	}

	[Fact]
	public void PlayerClimbsDrawsALineByTouchAndFollowsIt()
	{
		OpenQuietRun();
		Run("frames 60");
		// Sixty frames climb to 9.15; the distance label truncates that to 9.
		Assert.Equal(9.15f, Y, 2);
		Assert.Equal("9", Text("distanceText").text);
		Run("touch 600", "frames 20");
		Assert.NotNull(Host.Active<LineRenderer>().Find(l => l.gameObject.name == "line(Clone)"));
		float pointerX = Player.pointer.transform.position.x;
		// A touch at 600 puts the pointer right of 1. After release, the player slides onto the
		// pointer's x; a touch at 100 lands further left.
		Assert.True(pointerX > 1);
		Run("untouch", "frames 60");
		Assert.Equal(pointerX, Player.transform.position.x, 3);
		Run("touch 100", "frames 20", "untouch", "frames 60");
		Assert.True(Player.transform.position.x < pointerX);
	}

	[Fact]
	public void HandheldSteersByKeys()
	{
		// Set before the scene opens. Holding A then moves the pointer left past -1, the line's
		// second point follows it, and the Instructions text is absent.
		SystemInfo.deviceType = DeviceType.Handheld;
		OpenQuietRun();
		Run("hold A", "frames 20");
		float pointerX = Player.pointer.transform.position.x;
		Assert.True(pointerX < -1);
		Assert.Equal(pointerX, Host.Active<LineRenderer>().Find(l => l.gameObject.name == "line(Clone)").positions[1].x, 3);
		Run("release A", "frames 60");
		Assert.Equal(pointerX, Player.transform.position.x, 3);
		Assert.Null(Text("Instructions"));
	}

	[Fact]
	public void HudShowsObjectivesRevivePriceBoostersAndTheChosenCharacter()
	{
		// obj2No 4 shows "Score 1200 in a run". SB 2 displays as level 4, an unset CB hides its
		// level label, and the first revive costs 25.
		PlayerPrefs.SetInt("obj2No", 4);
		PlayerPrefs.SetInt("SB", 2);
		PlayerPrefs.SetInt("SelectedChar", 2);
		PlayerPrefs.SetInt("CharColor", 1);
		OpenQuietRun();
		Run("frames 1");
		Assert.Equal("Score 1200 in a run", Text("obj2Text").text);
		Assert.Equal("25", Player.coinPayable.text);
		Assert.Equal("4", Text("SBDisplayLevel").text);
		Assert.Null(Text("CBDisplayLevel"));
		Assert.Equal(("2", "0"), (Text("scoreBoosterText").text, Text("coinBoosterText").text));
		Transform characters = Player.charMods.transform;
		// Only the selected character's model is active, and CharColor 1 tints it red.
		Assert.Equal(new[] { false, false, true, false }, Enumerable.Range(0, 4).Select(i => characters.GetChild(i).gameObject.activeSelf));
		Assert.Equal(new Color32(242, 72, 82, 255), (Color32)characters.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().color);
	}

	[Fact]
	public void SmallBehavioursPinTheCameraAndEffectsAndClearWhatIsSpawned()
	{
		OpenQuietRun();
		// A coin 30 ahead and an obstacle 300 ahead.
		GameObject coin = Place(Spawner.Coin, 3, 30);
		GameObject high = Place(Spawner.obstacles[4], 0, 300);
		Run("touch 600", "frames 20", "untouch", "frames 60");
		Assert.True(Player.transform.position.x > 1);
		// Steering right moves the player but leaves the camera and the explosion effect at x 0.
		Assert.Equal(0, Camera.main.transform.position.x, 3);
		Assert.Equal(0, Player.explode.transform.position.x, 3);
		Run("frames 420");
		// A destroyed Unity object converts to false, so this checks the passed coin was removed
		// while the far obstacle still exists.
		Assert.False(coin);
		Assert.True(high);
		Assert.Null(Host.Active<LineRenderer>().Find(l => l.gameObject.name == "line(Clone)"));
		Run("frames 420");
		Assert.False(high);
	}

	[Fact]
	public void ObstaclesEveryTwoSecondsByHeightWithCoinsBetweenAndBackgroundByHeight()
	{
		Open("MainGame");
		// Nothing spawns in 119 frames. By 121 frames exactly one obstacle exists, about 40 above
		// the player.
		Run("frames 119");
		Assert.DoesNotContain(Host.Active<Animation>(), a => a.gameObject.name.StartsWith("Obstacle"));
		Run("frames 2");
		Animation obstacle = Host.Active<Animation>().Single(a => a.gameObject.name == "Obstacle(Clone)");
		Assert.Equal(Y + 40, obstacle.transform.position.y, 0);
		Assert.True(((Color32)Spawner.backMat.color).b > 0);
		// At height 500 the spawned obstacles sit above 530, and their names are matched by
		// suffix. The background gains red where it was blue low down.
		Player.transform.position = new Vector3(0, 500, 0);
		Run("frames 122");
		Assert.Contains(Host.Active<Animation>(), a => a.gameObject.name.EndsWith("Obstacle(Clone)") && a.transform.position.y > 530);
		Assert.True(((Color32)Spawner.backMat.color).r > 0);
	}

	[Fact]
	public void CoinsSpawnBetweenConsecutiveObstacles()
	{
		Open("MainGame");
		BoxCollider2D coin = null;
		// Waits in 120-frame steps, up to ten, until a coin or mini coin appears.
		for (int i = 0; i < 10 && coin == null; i++)
		{
			Run("frames 120");
			coin = Host.Active<BoxCollider2D>().Find(c => c.tag == "Coins" || c.tag == "MiniCoins");
		}
		float[] obstacles = Host.Active<Animation>().Where(a => a.gameObject.name == "Obstacle(Clone)").Select(a => a.transform.position.y).OrderBy(y => y).ToArray();
		// Heights are sorted, so the coin must lie between the two highest obstacles.
		Assert.InRange(coin.transform.position.y, obstacles[^2], obstacles[^1]);
	}

	/// <summary>The player passes the scene's own obstacle at an offset from its centre; the gap's edges are 2 either side.</summary>
	[Theory]
	[InlineData(0.85f, false, "Near miss! +48", 1, 0)]
	[InlineData(0.65f, false, "Too close! +46", 0, 1)]
	[InlineData(0, false, "+40", 0, 0)]
	[InlineData(-1.2f, true, "Near miss! +49", 1, 0)]
	public void NearMissesScoreByTheGap(float offset, bool middleBlock, string label, int nearMisses, int tooClose)
	{
		OpenQuietRun();
		// Child 2 is the middle block, shown only in the last case.
		Place(Spawner.obstacles[3], offset, 2).transform.GetChild(2).gameObject.SetActive(middleBlock);
		Run("frames 30");
		// A pass at the centre pays 40. At 0.85 it is a near miss worth 48, at 0.65 a "too close"
		// worth 46, and at -1.2 with the block a near miss worth 49.
		Assert.Equal(label, Text("floatingScore").text);
		Assert.Equal(label.Split('+')[1], Text("ScoreText").text);
		// Each pass counts once in generalObs, plus once in whichever of the two counters applies.
		Assert.Equal((1, nearMisses, tooClose), (CoinsAdsManager.generalObs, CoinsAdsManager.nearMiss, CoinsAdsManager.tooClose));
	}

	[Fact]
	public void CoinsAdd100AndMiniCoins5WithALabelAndEffects()
	{
		OpenQuietRun();
		Place(Spawner.Coin, 0, 2);
		Place(Spawner.Coin, 0, 3);
		Run("frames 30");
		Assert.Equal(("200", "2"), (Text("ScoreText").text, Text("coinText").text));
		// Each coin adds 100, and the two labels stack on separate lines.
		Assert.Equal("+100\n+100", Text("floatingScore").text);
		Assert.True(Player.explode.GetComponent<ParticleSystem>().isPlaying);
		Run("frames 60");
		Place(Spawner.miniCoins, 0, 2);
		Run("frames 30");
		// The mini coin adds 5: 200 + 5 = 205.
		Assert.Equal(("205", "+5"), (Text("ScoreText").text, Text("floatingScore").text));
		Assert.True(Player.miniPart.isPlaying);
	}

	[Fact]
	public void CrashSlowsDownOffersReviveThenFinishesOnceWithBoostersApplied()
	{
		PlayerPrefs.SetInt("ViewPort", 7);
		PlayerPrefs.SetInt("ScoreSave", 100);
		PlayerPrefs.SetInt("CB", 1);
		PlayerPrefs.SetInt("SB", 1);
		PlayerPrefs.SetInt("DB", 1);
		PlayerPrefs.SetString("UniqueName", "Ann123");
		MenuManager.prevCoins = 3;
		OpenQuietRun();
		Place(Spawner.obstacles[3], 2, 1);
		Run("frames 20");
		Assert.True(Time.timeScale < 1);
		Assert.True(Player.finishScreen.activeSelf);
		Assert.False(Player.ReviveObj.activeSelf);
		Run("frames 10");
		Assert.True(Player.ReviveObj.activeSelf);
		// prevCoins 3 with CB at 1 gives 6 coins. The banked balance is 7 + 6 = 13, and the saved
		// score 100 ends as 800 with the boosters.
		Assert.Equal(("6", "800"), (Text("coinsAmountFinal").text, Text("finishScore").text));
		// With DB at 1, the final distance shown is twice the truncated height.
		Assert.Equal(((int)Y * 2).ToString(), Text("distanceAmountFinal").text);
		// 800 is saved under AmbientOcculsion and sent to the leaderboard; the boosters are then
		// cleared to 0.
		Assert.Equal((13, 800), (PlayerPrefs.GetInt("ViewPort"), PlayerPrefs.GetInt("AmbientOcculsion")));
		Assert.Equal(800, dreamloLeaderBoard.GetSceneDreamloLeaderboard().ToListHighToLow()[0].score);
		Assert.Equal((0, 0, 0), (PlayerPrefs.GetInt("SB"), PlayerPrefs.GetInt("CB"), PlayerPrefs.GetInt("DB")));
		Assert.Equal(1, PlayerPrefs.GetInt("obj1Tr"));
		// The double-coin button offers 12, that is 6 × 2.
		Assert.Equal("12", Player.doubleCoinButton.transform.GetChild(0).GetComponent<Text>().text);
		Run("frames 60");
		// Sixty more frames leave the balance at 13, so the finish ran once. Events were sent for
		// the 300, 500 and 800 milestones in order.
		Assert.Equal(13, PlayerPrefs.GetInt("ViewPort"));
		Assert.Equal(new[] { "score300", "score500", "score800" }, AFWrapper.events);
	}

	[Fact]
	public void MissionsMarkTheirSlots()
	{
		PlayerPrefs.SetInt("obj2No", 3);
		PlayerPrefs.SetInt("obj3No", 2);
		PlayerPrefs.SetInt("DB", 1);
		PlayerPrefs.SetInt("ScoreSave", 50);
		OpenQuietRun();
		Crash();
		// With these settings slots 2 and 3 are marked, while slot 1 keeps its unset default and
		// stays 0.
		Assert.Equal((0, 1, 1), (PlayerPrefs.GetInt("obj1Tr"), PlayerPrefs.GetInt("obj2Tr"), PlayerPrefs.GetInt("obj3Tr")));
	}

	[Fact]
	public void LiveMissionIsMarkedWhileRunning()
	{
		PlayerPrefs.SetInt("obj1No", 10);
		OpenQuietRun();
		// At height 200 the slot is marked within two frames, without a crash.
		Player.transform.position = new Vector3(0, 200, 0);
		Run("frames 2");
		Assert.Equal(1, PlayerPrefs.GetInt("obj1Tr"));
		Assert.Equal("Completed!", Text("obj1Text").text);
	}

	[Fact]
	public void MilestonesAreSentOnceAndTheInterstitialComesFromTheThirdFinish()
	{
		PlayerPrefs.SetInt("ScoreSave", 320);
		// With the count preset to 2, the first crash shows no interstitial and the second one
		// does.
		PlayerController.finishGameCount = 2;
		OpenQuietRun();
		Crash();
		Assert.DoesNotContain("Interstitial ad shown", output.ToString());
		PlayerPrefs.SetInt("ScoreSave", 320);
		OpenQuietRun();
		Crash();
		Assert.Contains("Interstitial ad shown", output.ToString());
		// Both runs pass 320, yet score300 is recorded once.
		Assert.Equal(new[] { "score300" }, AFWrapper.events);
	}

	[Fact]
	public void ReviveCostsFivePowerPlayCountAndCarriesDistanceAndScore()
	{
		PlayerPrefs.SetInt("ViewPort", 200);
		MenuManager.prevCoins = 2;
		OpenQuietRun();
		Run("frames 60");
		Crash();
		int distance = (int)Y;
		Run("click PlayerController.Revive", "frames 1");
		Assert.Equal(("MainGame", 3), (ActiveScene, MenuManager.playCount));
		// The crash banks 2 coins and the revive costs 25: 200 + 2 - 25 = 177. The distance so far
		// is saved to DistSave.
		Assert.Equal((177, 2, distance), (PlayerPrefs.GetInt("ViewPort"), MenuManager.prevCoins, PlayerPrefs.GetInt("DistSave")));
		Run("frames 1");
		Spawner.enabled = false;
		// The reloaded run starts with the score and distance carried over, and the next revive
		// costs 125.
		Assert.Equal(("125", "200", distance.ToString()), (Player.coinPayable.text, Text("ScoreText").text, Text("distanceText").text));
		Run("frames 60");
		Crash();
		// The second run's height adds to the carried distance.
		distance += (int)Y;
		Assert.Equal(distance.ToString(), Text("distanceAmountFinal").text);
		Run("click PlayerController.Revive", "frames 2");
		// 177 + 2 banked - 125 = 54.
		Assert.Equal((54, distance.ToString()), (PlayerPrefs.GetInt("ViewPort"), Text("distanceText").text));
	}

	[Fact]
	public void ReviveWithTooFewCoinsSaysSo()
	{
		PlayerPrefs.SetInt("ViewPort", 20);
		OpenQuietRun();
		Crash();
		Run("click PlayerController.Revive", "frames 1");
		Assert.Equal("MainGame", ActiveScene);
		// 20 coins are under the 25-coin price, so the scene stays and nothing is charged.
		Assert.NotNull(Text("notEnoughCoins"));
		Assert.Equal(20, PlayerPrefs.GetInt("ViewPort"));
	}

	[Fact]
	public void NoReviveClosesThePanelForGood()
	{
		OpenQuietRun();
		Crash();
		Run("click PlayerController.NoRevive", "frames 30");
		// After NoRevive, 30 frames pass without the revive panel returning.
		Assert.False(Player.ReviveObj.activeSelf);
		Assert.True(Player.finishScreen.activeSelf);
	}

	[Fact]
	public void DoubleCoinsByRewardedAdBanksTheCoinsAgain()
	{
		MenuManager.prevCoins = 4;
		OpenQuietRun();
		Crash();
		// The crash banks the 4 coins carried in prevCoins.
		Assert.Equal(4, PlayerPrefs.GetInt("ViewPort"));
		Run("click PlayerController.DoubleCoinShowRewardAd", "frames 1");
		// The ad doubles the shown amount to 8 and banks 4 more, then hides its button.
		Assert.Equal(("8", 8), (Text("coinsAmountFinal").text, PlayerPrefs.GetInt("ViewPort")));
		Assert.False(Player.doubleCoinButton.activeSelf);
	}

	[Fact]
	public void EscapePausesAndResumesAndAfterACrashGoesHome()
	{
		OpenQuietRun();
		Run("press Escape");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Player.pauseScreen.activeSelf);
		float y = Y;
		Run("frames 10");
		// Time is stopped, so ten frames leave the height unchanged.
		Assert.Equal(y, Y);
		Run("click PlayerController.Pause");
		Assert.Equal(1, Time.timeScale);
		Assert.False(Player.pauseScreen.activeSelf);
		Crash();
		Run("press Escape");
		Assert.Equal("MainMenu", ActiveScene);
	}

	[Fact]
	public void HomeAndRestart()
	{
		OpenQuietRun();
		Run("click PlayerController.Home", "frames 1");
		Assert.Equal("MainMenu", ActiveScene);
		CoinsAdsManager.nearMiss = 3;
		MenuManager.prevCoins = 5;
		MenuManager.playCount = 3;
		PlayerPrefs.SetInt("ScoreSave", 90);
		OpenQuietRun();
		Run("click PlayerController.Restart", "frames 2");
		// Restart reloads MainGame. playCount reads 2, prevCoins and nearMiss are cleared, and the
		// score starts at 0 despite ScoreSave 90.
		Assert.Equal(("MainGame", 2, 0, 0), (ActiveScene, MenuManager.playCount, MenuManager.prevCoins, CoinsAdsManager.nearMiss));
		Assert.Equal("0", Text("ScoreText").text);
	}
}
