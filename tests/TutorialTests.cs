/*
 * Covers the tutorial run. At teleports the player to a height and steps one frame, so the hints
 * and the hand-off to the main game are checked by height alone. Other tests steer with held keys
 * or let the player hit the block, with MenuManager.tutLevel counting the hits.
 */
using UnityEngine;
using Xunit;

public class TutorialTests : GameTest
{
	static PlayerControllerTutorial Player => Find<PlayerControllerTutorial>();

	void At(float y)
	{
		Player.transform.position = new Vector3(0, y, 0);
		Run("frames 1");
	}

	[Fact]
	public void HintsByHeightAndDeviceThenTheGameAt105()
	{
		Open("MainGameTutorial");
		// Opening the tutorial saves FirstGame as 1 and pauses audio.
		Assert.Equal(1, PlayerPrefs.GetInt("FirstGame"));
		Assert.True(AudioListener.pause);
		At(20);
		Assert.True(Player.insPC.activeSelf);
		Assert.False(Player.insMob.activeSelf);
		// At 82 the keyboard hint is gone but "let's start" has not appeared; it shows by 90, and
		// 106 loads MainGame.
		At(82);
		Assert.False(Player.insPC.activeSelf);
		Assert.False(Player.letsStart.activeSelf);
		At(90);
		Assert.True(Player.letsStart.activeSelf);
		At(106);
		Assert.Equal("MainGame", ActiveScene);
	}

	[Fact]
	public void HandheldShowsTheTouchHint()
	{
		SystemInfo.deviceType = DeviceType.Handheld;
		Open("MainGameTutorial");
		At(20);
		Assert.True(Player.insMob.activeSelf);
		Assert.False(Player.insPC.activeSelf);
	}

	[Fact]
	public void KeysDrawALineThatPassesTheBlock()
	{
		Open("MainGameTutorial");
		// Holding D for 20 frames after 120 steers right past the block, so no hit is counted.
		Run("frames 120", "hold D", "frames 20", "release D", "frames 300");
		Assert.Equal("MainGameTutorial", ActiveScene);
		Assert.True(Player.transform.position.y > 50);
		Assert.True(Player.transform.position.x > 2);
		Assert.Equal(0, MenuManager.tutLevel);
	}

	[Fact]
	public void AHitRestartsAndTheThirdGoesToTheGame()
	{
		Open("MainGameTutorial");
		Run("frames 300");
		// Without steering, the player hits the block; the scene restarts with tutLevel 1 and the
		// player back low.
		Assert.Equal(("MainGameTutorial", 1), (ActiveScene, MenuManager.tutLevel));
		Assert.True(Player.transform.position.y < 10);
		// A hit with tutLevel already 2 goes on to MainGame.
		MenuManager.tutLevel = 2;
		Run("frames 300");
		Assert.Equal("MainGame", ActiveScene);
	}

	[Fact]
	public void HomeAndRestart()
	{
		Open("MainGameTutorial");
		Run("click PlayerControllerTutorial.Home", "frames 1");
		Assert.Equal("MainMenu", ActiveScene);
		CoinsAdsManager.generalObs = 4;
		PlayerPrefs.SetInt("DistSave", 40);
		Open("MainGameTutorial");
		Run("click PlayerControllerTutorial.Restart", "frames 1");
		// Restart leaves the tutorial for MainGame and clears generalObs and DistSave.
		Assert.Equal(("MainGame", 0, 0), (ActiveScene, CoinsAdsManager.generalObs, PlayerPrefs.GetInt("DistSave")));
	}
}
