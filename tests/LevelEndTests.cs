/*
 * Checks what happens at or after a level's end: the pause menu, interstitials on retry, skipping
 * a level through a video, the success menu's stars, the zone-unlocked popup, Next after a zone's
 * last level, and the rate dialog and ad timing. HudTap taps through the HUD camera. SuccessMenu
 * starts the success menu directly at status 5, without playing the level to the gate.
 */
using UnityEngine;
using Xunit;

public class LevelEndTests : GameTest
{
	/// <summary>
	/// The pause and success buttons are drawn by the HUD camera, so taps go through it.
	/// </summary>
	static void HudTap(string path) { Tap(path, "HUD_Camera"); }

	static void Pause()
	{
		Key(KeyCode.P);
		// Half a second lets the pause screen slide into place.
		Engine.RunFor(0.5f);
	}

	/// <summary>The success menu as the end of the exit sequence starts it, up to its buttons.</summary>
	static void SuccessMenu()
	{
		// Setting the static status to 5 starts the success menu at that stage; 1.5 seconds bring
		// up its buttons.
		SuccessMenu_Script.successStatus = 5;
		Engine.RunFor(1.5f);
	}

	[Fact]
	public void PauseMenuResumesMutesOpensTheShopAndExits()
	{
		StartMenu();
		StartLevel(2, 3);
		Pause();
		Assert.Equal(new Vector3(0, 0, 20), Find("PauseScreen").transform.localPosition);
		Assert.Equal("Level 2-3", Get<UILabel>("PauseScreen/LevelNumber/Visual").text);
		// Mute turns off both sound and music, shows the off visual and saves soundEnabled as 0.
		HudTap("PauseScreen/Mute/PauseMuteButton");
		Assert.False(GameControler_Script.soundEnabled || GameControler_Script.musicEnabled);
		Assert.True(Find("PauseScreen/Mute/VisualOff").renderer.enabled);
		PlayerPrefs.Reload();
		Assert.Equal(0, PlayerPrefs.GetInt("soundEnabled", 1));
		// The shop opens inside the HUD group and blocks the pause buttons, so Resume is ignored
		// until the shop closes.
		HudTap("PauseScreen/Shop/PauseShopButton");
		Engine.Frames(3);
		Assert.Equal("HUD_Main_Group", Find("ShopScreen(Clone)").transform.parent.name);
		Assert.True(PauseMenu_Script.disableAllButtonClicks);
		HudTap("PauseScreen/Resume/ResumeButton");
		Assert.True(InGame_Script.gamePaused);
		HudTap("ShopBack/ShopBackButton");
		Assert.Null(Find("ShopScreen(Clone)"));
		HudTap("PauseScreen/Resume/ResumeButton");
		Engine.RunFor(0.5f);
		Assert.False(InGame_Script.gamePaused);
		Pause();
		// Exit returns to the menu's level select with zone 2 selected. On a fresh save, that
		// zone's first level shows its lock.
		HudTap("PauseScreen/Exit/PauseExitButton");
		Engine.Frames(3);
		Assert.Equal(Scenes.Menu, Application.loadedLevelName);
		Assert.Equal(Screens.levelSelectScreen, MenuSelect_Script.screenToLoad);
		Assert.Equal(2, LevelSelectScreen_Script.selectedZone);
		Assert.True(Find("Level1/Visual_Group/Lock").renderer.enabled);
	}

	[Fact]
	public void EveryThirdRetryShowsTheLevelEndAdButNotForCategoryA()
	{
		// Runs once with the default category and once with "A", restarting in between.
		foreach (string category in new[] { "", "A" })
		{
			Restart();
			GameControler_Script.categoryNumber = category;
			StartMenu();
			StartLevel(1, 2);
			Pause();
			// Retry from pause plus two HUD refreshes make three retries of level 1-2.
			HudTap("PauseScreen/Retry/RetryButton");
			SkipHelp();
			for (int i = 0; i < 2; i++)
			{
				Touch("HUD_Main_Group/HUD_Group/RightSide_HUD_Group/Refresh_Group/Refresh_Button");
				SkipHelp();
			}
			Assert.Equal("Level_1_2", Application.loadedLevelName);
			// With the default category, the third retry shows one interstitial, Level_2_End.
			// Category A shows none.
			Assert.Equal(category == "" ? new[] { "Level_2_End" } : new string[0], InterstitialAds.shown);
		}
	}

	[Fact]
	public void SkipLevelByVideoUnlocksAndLoadsTheNextLevel()
	{
		StartMenu();
		StartLevel(1, 3);
		Pause();
		// For level 1-3, the skip button is shown at y 20.
		Assert.Equal(20f, Find("PauseScreen/SkipLevel").transform.localPosition.y);
		HudTap("PauseScreen/SkipLevel/SkipLevelButton");
		// No closes the video offer and re-enables the pause buttons.
		HudTap("VideoNo/VideoNoButton");
		Assert.Null(Find("WatchVideoAd(Clone)"));
		Assert.False(PauseMenu_Script.disableAllButtonClicks);
		HudTap("PauseScreen/SkipLevel/SkipLevelButton");
		Input.MouseDown(Find("HUD_Camera").camera.WorldToScreenPoint(Find("VideoYes/VideoYesButton").transform.position));
		Engine.Frame();
		Input.MouseUp(Input.mousePosition);
		Engine.Frame();
		// Yes unlocks level 4 (index 3), silences music track 1 and shows one video.
		Assert.True(GameControler_Script.levelsZone1[3].unlockedFlag);
		Assert.Equal(0f, Get<Music_Manager_Script>("Music_Manager").musicList[1].volume);
		Assert.Single(VideoAds.shown);
		Engine.Frames(3);
		// Three frames later the music is back at 0.5, Level_1_4 is loaded and its saved entry
		// starts with "1,".
		Assert.Equal(0.5f, Get<Music_Manager_Script>("Music_Manager").musicList[1].volume);
		Assert.Equal("Level_1_4", Application.loadedLevelName);
		PlayerPrefs.Reload();
		Assert.StartsWith("1,", PlayerPrefs.GetString("levelsZone1_3", ""));
	}

	[Fact]
	public void SkipLevelIsOfferedOnlyWhereItHelps()
	{
		StartMenu();
		// Level 6 is unlocked in advance, so skipping level 5 would not help. Levels 1 and 11 do
		// not offer the skip either.
		GameControler_Script.levelsZone1[5].unlockedFlag = true;
		foreach (int level in new[] { 1, 11, 5 })
		{
			StartLevel(1, level);
			Pause();
			Assert.Equal(1000f, Find("PauseScreen/SkipLevel").transform.localPosition.y);
		}
		// A withdrawn video zone also hides the skip for a level that would otherwise offer it.
		VideoAds.withdrawn.Add(GameControler_Script.adColonyUnlockZoneID);
		StartLevel(1, 3);
		Pause();
		Assert.Equal(1000f, Find("PauseScreen/SkipLevel").transform.localPosition.y);
	}

	[Fact]
	public void SuccessRevealsStarsAndUnlocksAZoneAtTwentyStars()
	{
		StartMenu();
		// Levels 2 to 7 give 6 * 3 = 18 stars, and 2 from level 1 make 20, which unlocks zone 2.
		for (int i = 1; i < 7; i++) GameControler_Script.levelsZone1[i].starsCollected = 3;
		StartLevel(1, 1);
		InGame_Script.starsCollected = 2;
		ReachGate();
		Engine.RunFor(5f);
		// After 5 seconds the menu is at status 96, with two stars filled and the third empty.
		Assert.Equal(96, SuccessMenu_Script.successStatus);
		Assert.True(GameControler_Script.levelsZone2[0].unlockedFlag);
		Assert.True(Find("Star_Group_2/filled").renderer.enabled && !Find("Star_Group_2/empty").renderer.enabled);
		Assert.False(Find("Star_Group_3/filled").renderer.enabled);
		Assert.Equal(2, ZoneUnlockedPopup_Script.zoneNumberUnlocked);
		Engine.RunFor(4f);
		// The popup reaches status 60 and dims the success labels; Cancel restores them.
		Assert.Equal(60, ZoneUnlockedPopup_Script.startingStatus);
		Assert.True(Get<UILabel>("SuccessMenu/LevelNumber/Visual").color.a < 0.5f);
		HudTap("Cancel/UnlockedCancelButton");
		Assert.Equal(1f, Get<UILabel>("SuccessMenu/LevelNumber/Visual").color.a);
		Engine.RunFor(0.5f);
		// The menu then reaches status 100, and Next sits at y -55.
		Assert.Equal(100, SuccessMenu_Script.successStatus);
		Assert.Equal(-55f, Find("SuccessMenu/Next").transform.localPosition.y);
	}

	[Fact]
	public void ZoneUnlockedPopupPlaysTheNewZone()
	{
		StartMenu();
		// Level 2's 20 stars already meet zone 2's requirement, so the popup offers Play for
		// Level_2_1.
		GameControler_Script.levelsZone1[1].starsCollected = 20;
		StartLevel(1, 1);
		SuccessMenu();
		Engine.RunFor(4f);
		HudTap("Play/PlayButton");
		Engine.Frames(3);
		Assert.Equal("Level_2_1", Application.loadedLevelName);
	}

	[Fact]
	public void NextAfterTheLastLevelNeedsTheNextZone()
	{
		StartMenu();
		StartLevel(1, 11);
		SuccessMenu();
		// With zone 2 locked, Next opens a popup that needs 20 stars; Cancel re-enables the
		// buttons.
		HudTap("SuccessMenu/Next/NextButton");
		Engine.RunFor(1f);
		Assert.Equal("20", Get<UILabel>("NotEnoughStars/Text_Group/starsNeeded").text);
		HudTap("Cancel/NotEnoughCancelButton");
		Assert.False(SuccessMenu_Script.disableAllButtonClicks);
		HudTap("SuccessMenu/Next/NextButton");
		Engine.RunFor(1f);
		// Unlock Now opens the shop, and the levels button returns to level select on zone 1.
		HudTap("UnlockNow/UnlockNowButton");
		Engine.Frames(3);
		Assert.NotNull(Find("ShopScreen(Clone)"));
		HudTap("ShopBack/ShopBackButton");
		HudTap("LevelsMenu/LevelsMenuButton");
		Engine.Frames(3);
		Assert.Equal(Screens.levelSelectScreen, MenuSelect_Script.screenToLoad);
		Assert.Equal(1, LevelSelectScreen_Script.selectedZone);

		// Once zone 2 is unlocked, Next stays on 1-11 for 2 seconds and then loads Level_2_1.
		GameControler_Script.levelsZone2[0].unlockedFlag = true;
		StartLevel(1, 11);
		SuccessMenu();
		HudTap("SuccessMenu/Next/NextButton");
		Engine.RunFor(2f);
		Assert.Equal("Level_1_11", Application.loadedLevelName);
		Engine.RunFor(3f);
		Assert.Equal("Level_2_1", Application.loadedLevelName);
	}

	[Fact]
	public void RateDialogComesOnTheThirdFifthLevelAndAnAdAtMostEveryTenMinutes()
	{
		StartMenu();
		GameControler_Script.webData = "<p>\nB\n1.0\nhttp://rate.example/game";
		GameControler_Script.htmlPading = 1;
		AndroidDialogAndToastBinding dialog = AndroidDialogAndToastBinding.instance;
		// The -1 round presses no button: the success leaves rateNumber at 1 and shows no dialog.
		// Setting it to 2 makes the next success open dialog string 5 and reset it to 1.
		foreach (int button in new[] { -1, 2, 0 })
		{
			StartLevel(1, 5);
			SuccessMenu();
			if (button < 0) { Assert.Null(dialog.dialog); Assert.Equal(1, GameControler_Script.rateNumber); GameControler_Script.rateNumber = 2; continue; }
			Assert.Equal(Localization_Script.instance.dialogBoxStrings[5], dialog.dialog[1]);
			Assert.Equal(1, GameControler_Script.rateNumber);
			dialog.Press(button);
			// Button 2 keeps showRateDialog true, while button 0 clears it and saves 0. Over both
			// presses, exactly one URL is opened: the last line of webData.
			Assert.Equal(button == 2, GameControler_Script.showRateDialog);
			GameControler_Script.rateNumber = 2;
		}
		Assert.Equal(new[] { "http://rate.example/game" }, Application.openedURLs);
		PlayerPrefs.Reload();
		Assert.Equal(0, PlayerPrefs.GetInt("showRateDialog", 1));
		Assert.Empty(InterstitialAds.shown);

		// Clearing adTime allows an ad, yet two successes in a row give only one interstitial,
		// Level_3_End.
		SuccessMenu_Script.adTime = -1000f;
		StartLevel(1, 3);
		SuccessMenu();
		StartLevel(1, 4);
		SuccessMenu();
		Assert.Equal(new[] { "Level_3_End" }, InterstitialAds.shown);
		// Category A gets no interstitial even with the timer cleared.
		GameControler_Script.categoryNumber = "A";
		SuccessMenu_Script.adTime = -1000f;
		StartLevel(1, 6);
		SuccessMenu();
		Assert.Single(InterstitialAds.shown);
	}
}
