/*
 * Drives the menu scene through simulated taps, key presses, mouse drags and frame steps, then
 * checks static menu state, object positions and the ad, social and movie records the game leaves
 * behind. Each class derives from GameTest and uses its StartMenu, Tap, Key, Find and Get helpers,
 * which look objects up by hierarchy path. Fields such as screenToLoad, disableAllClicks and the
 * controller's unlock and level data are static. Tests that check a second case call Restart
 * first, and they set any static field the menu reads at startup before calling StartMenu.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void HelpScreenTurnsSlidesAndGoesBack()
	{
		StartMenu();
		Tap("MainDocs/DocsButton");
		// The same 30-frame wait follows every opening of the docs ring; the ring test below shows
		// this is enough for MainGC to leave its closed position before its buttons are tapped.
		Engine.Frames(30);
		Tap("MainHelp/HelpButton");
		Assert.Equal(Screens.HelpScreen, MenuSelect_Script.screenToLoad);
		// On the first slide the left arrow sits at y 1000, the offset these tests expect for
		// elements out of view, and one tap right brings it to 0.
		Assert.Equal(1000f, Find("HelpLeft").transform.localPosition.y);
		Tap("HelpRight/RightButton");
		Assert.Equal(0f, Find("HelpLeft").transform.localPosition.y);
		// One step right puts the slide group at -35.6; two left taps then end on the first slide
		// at 0, so the second tap does not move past it.
		Assert.Equal(-35.6f, Find("Help_Group").transform.localPosition.x, 3);
		Tap("HelpLeft/LeftButton");
		Tap("HelpLeft/LeftButton");
		Assert.Equal(0f, Find("Help_Group").transform.localPosition.x, 3);
		// The right arrow key behaves like the right button and shows the left arrow again.
		Key(KeyCode.RightArrow);
		Assert.Equal(0f, Find("HelpLeft").transform.localPosition.y);
		Tap("HelpBack/BackButton");
		Assert.Equal(Screens.mainScreen, MenuSelect_Script.screenToLoad);
	}
}

public class MainScreenTests : GameTest
{
	[Fact]
	public void ArrowKeysMoveTheHighlightAndReturnPressesIt()
	{
		StartMenu();
		// One press moves the highlight from tap-to-start to the shop: the highlighted item is
		// scaled above 1 and the previous one goes back to 1, and Return opens the highlighted
		// item.
		Key(KeyCode.RightArrow);
		Assert.True(Find("MainShop").transform.localScale.x > 1f);
		Assert.Equal(1f, Find("MainTapToStart").transform.localScale.x);
		Key(KeyCode.Return);
		Assert.NotNull(Find("ShopScreen(Clone)"));
	}

	[Fact]
	public void DocsRingDashboardsMoreGamesAndExit()
	{
		StartMenu();
		Transform gc = Find("MainGC").transform;
		// The closed position is kept so that each way of closing the ring can be checked against
		// it.
		Vector3 closed = gc.localPosition;
		Tap("MainDocs/DocsButton");
		Engine.Frames(30);
		Assert.NotEqual(closed, gc.localPosition);
		// A press at screen point 480,600, away from the ring's buttons, closes the ring, as the
		// check against closed shows.
		Input.MouseDown(new Vector3(480, 600, 0));
		Engine.Frame();
		Engine.Frames(30);
		Assert.Equal(closed, gc.localPosition);
		Tap("MainDocs/DocsButton");
		Engine.Frames(30);
		// Tapping one of the ring's own buttons also leaves it closed.
		Tap("MainGC/GCButton");
		Engine.Frames(30);
		Assert.Equal(closed, gc.localPosition);
		Tap("MainDocs/DocsButton");
		Engine.Frames(30);
		Tap("MainGCLB/GCLBButton");
		// The combined button asks for two dashboards, achievements then leaderboards, in that
		// order.
		Assert.Equal(new[] { "achievements", "leaderboards" }, Social.dashboards);
		Engine.Frames(30);
		Tap("MainMoreApps/MoreAppsButton");
		Assert.Contains("moreApps_mainMenu", InterstitialAds.shown);
		Engine.Frames(30);
		// Escape on the main screen opens an exit prompt that blocks clicks; No destroys it and
		// unblocks them, and Yes requests quit.
		Key(KeyCode.Escape);
		Assert.True(MenuSelect_Script.disableAllClicks);
		Tap("ExitNo/ExitNoButton");
		Assert.Null(Find("ExitGame(Clone)"));
		Assert.False(MenuSelect_Script.disableAllClicks);
		Key(KeyCode.Escape);
		Tap("ExitYes/ExitYesButton");
		Assert.True(Application.quitRequested);

		Restart();
		// The MAC build type is set before the menu starts; Escape still brings up the exit
		// prompt.
		GameControler_Script.currentAndroidBuildType = androidBuildType.MAC;
		StartMenu();
		Key(KeyCode.Escape);
		Assert.NotNull(Find("ExitGame(Clone)"));
	}

	[Fact]
	public void CreditsScrollAndReturn()
	{
		StartMenu();
		Tap("MainDocs/DocsButton");
		Engine.Frames(30);
		Tap("MainCredits/CreditsButton");
		Assert.Equal(Screens.CreditScreen, MenuSelect_Script.screenToLoad);
		Assert.True(MenuSelect_Script.disableAllClicks);
		// The credits text group moves up while the screen is open, so after 20 frames its y is
		// larger.
		float y = Find("CreditScreen/Text_Group").transform.localPosition.y;
		Engine.Frames(20);
		Assert.True(Find("CreditScreen/Text_Group").transform.localPosition.y > y);
		// Escape returns to the main screen, unblocks clicks and removes the credits screen.
		Key(KeyCode.Escape);
		Assert.Equal(Screens.mainScreen, MenuSelect_Script.screenToLoad);
		Assert.False(MenuSelect_Script.disableAllClicks);
		Assert.Null(Find("CreditScreen/Text_Group"));
	}

	[Fact]
	public void RemoveAdsOfferSlidesInOnceReadyButNotForCategoryA()
	{
		StartMenu();
		// With the online file marked as read, three seconds let the menu cache the Remove_Ads
		// interstitial and slide the offer in to (-8, 8, 0).
		GameControler_Script.onlineFileRead = true;
		Engine.RunFor(3f);
		Assert.Contains("Remove_Ads", InterstitialAds.cached);
		Assert.Equal(new Vector3(-8, 8, 0), Find("MainRemoveAds").transform.localPosition);
		// Accepting shows the ad, moves the offer out to x 1000 and unblocks clicks.
		Tap("MainRemoveAds/RemoveAdsButton");
		Tap("RemoveAdsYes/RemoveAdsYesButton");
		Assert.Contains("Remove_Ads", InterstitialAds.shown);
		Assert.Equal(1000f, Find("MainRemoveAds").transform.localPosition.x);
		Assert.False(MenuSelect_Script.disableAllClicks);

		Restart();
		// With category A the offer stays at x 1000 even though the ad is cached.
		GameControler_Script.categoryNumber = "A";
		StartMenu();
		GameControler_Script.onlineFileRead = true;
		InterstitialAds.Cache("Remove_Ads");
		Engine.RunFor(3f);
		Assert.Equal(1000f, Find("MainRemoveAds").transform.localPosition.x);
	}

	[Fact]
	public void BatchOfferGrantsItsRoomsOnTheNextMenu()
	{
		GameControler_Script.currentAndroidBuildType = androidBuildType.badaBazar;
		// The redeemed offer joins two unlock items with ^ and carries a title and body text; the
		// offer is not applied on this first menu load.
		BillingPlugin.RedeemOffer("UNLOCK_ROOM_2^UNLOCK_ROOM_3", "A gift", "Two rooms are yours");
		StartMenu();
		Assert.Null(Find("BatchOffer(Clone)"));
		Assert.False(GameControler_Script.zone2Unlock);
		// Reloading the menu onto zone select with clicks blocked still shows no popup after three
		// frames, so the offer waits until clicks are allowed.
		MenuSelect_Script.screenToLoad = Screens.ZoneSelectScreen;
		MenuSelect_Script.disableAllClicks = true;
		Engine.LoadScene(Scenes.Menu);
		Engine.Frames(3);
		Assert.Null(Find("BatchOffer(Clone)"));
		// One frame after clicks are unblocked both rooms unlock, zone 2 and the first zone 3
		// level, but not the hard zone; the popup shows the body text and blocks clicks until Yes.
		MenuSelect_Script.disableAllClicks = false;
		Engine.Frame();
		Assert.True(GameControler_Script.zone2Unlock && GameControler_Script.levelsZone3[0].unlockedFlag);
		Assert.False(GameControler_Script.hardZone1Unlock);
		Assert.Equal("Two rooms are yours", Get<UILabel>("BatchOffer(Clone)/Text").text);
		Assert.True(MenuSelect_Script.disableAllClicks);
		Tap("BatchYes/BatchYesButton");
		Assert.Null(Find("BatchOffer(Clone)"));
		Assert.False(MenuSelect_Script.disableAllClicks);
	}

	[Fact]
	public void MusicFollowsMenuLevelsAndMute()
	{
		StartMenu();
		AudioSource[] tracks = Get<Music_Manager_Script>("Music_Manager").musicList;
		// The first track plays on the main screen at volume 0.5.
		Assert.Equal(0.5f, tracks[0].volume);
		Tap("MainTapToStart/TapToStartButton");
		Engine.Frames(3);
		// On zone select, muting drops both tracks to 0 within a second; unmuting brings the
		// second track to 0.5 on the next frame while the first stays silent.
		GameControler_Script.musicEnabled = false;
		Engine.RunFor(1f);
		Assert.Equal(new[] { 0f, 0f }, new[] { tracks[0].volume, tracks[1].volume });
		GameControler_Script.musicEnabled = true;
		Engine.Frame();
		Assert.Equal(new[] { 0f, 0.5f }, new[] { tracks[0].volume, tracks[1].volume });
		SkipHelp();
		// Reaching the gate dips the second track below 0.2, and within five more seconds it
		// climbs back to 0.5.
		ReachGate();
		Engine.RunFor(1f);
		Assert.True(tracks[1].volume < 0.2f);
		Engine.RunFor(5f);
		Assert.Equal(0.5f, tracks[1].volume, 2);
		// Muting again silences both tracks on the next frame.
		GameControler_Script.musicEnabled = false;
		Engine.Frame();
		Assert.Equal(new[] { 0f, 0f }, new[] { tracks[0].volume, tracks[1].volume });
	}
}

public class ZoneSelectTests : GameTest
{
	void OpenZoneSelect()
	{
		// A saved record for zone 1's first level is written before the menu starts, so zone
		// select shows stars and level select shows that level as played.
		PlayerPrefs.SetString("levelsZone1_0", "1,1,2,1,0");
		StartMenu();
		Tap("MainTapToStart/TapToStartButton");
		Engine.Frames(2);
	}

	[Fact]
	public void SwipeSnapsToAZoneAndZonesOpenTheirLevels()
	{
		OpenZoneSelect();
		// 2/33 counts the seeded stars against the zone's total; locked zone 2 hides its star
		// group at y 1000 and greys its title, checked as equal red and green.
		Assert.Equal("2/33", Get<UILabel>("Zone1/Stars_Group/starsCollected").text);
		Assert.Equal(new Vector3(0f, 1000f, 0f), Find("Zone2/Stars_Group").transform.localPosition);
		Color grey = Get<UILabel>("Zone2/Visual_Group/title").color;
		Assert.Equal(grey.r, grey.g);
		Input.MouseDown(new Vector3(700, 300, 0));
		Engine.Frame();
		// Dragging from x 700 to 450 in 50-pixel steps, one per frame, and releasing makes the
		// group snap to the second zone at about -21.5 within two seconds.
		for (int x = 650; x >= 450; x -= 50) { Input.mousePosition = new Vector3(x, 300, 0); Engine.Frame(); }
		Input.MouseUp(new Vector3(450, 300, 0));
		Engine.RunFor(2f);
		Assert.Equal(-21.5f, Find("ZoneSelectZonesGroup/Visual_Group").transform.localPosition.x, 1);
		// Tapping locked zone 2 stays on zone select; after Escape to the main screen, zoneToStart
		// is still 2 from the swipe.
		Tap("Zone2/ZoneButton2");
		Assert.Equal(Screens.ZoneSelectScreen, MenuSelect_Script.screenToLoad);
		Key(KeyCode.Escape);
		Assert.Equal(Screens.mainScreen, MenuSelect_Script.screenToLoad);
		Assert.Equal(2, ZoneSelectScreen_Script.zoneToStart);
		// Both static zone fields are set back to 1 so the next visit starts on zone 1, whose
		// button leads to level select for zone 1.
		ZoneSelectScreen_Script.zoneToStart = ZoneSelectScreen_Script.zoneToDisplay = 1;
		Tap("MainTapToStart/TapToStartButton");
		Engine.Frame();
		Tap("Zone1/ZoneButton1");
		Assert.Equal(Screens.levelSelectScreen, MenuSelect_Script.screenToLoad);
		Assert.Equal(1, LevelSelectScreen_Script.selectedZone);
	}

	[Fact]
	public void PreviewPlaysOrIsSkippedAndBuyOpensTheShop()
	{
		// Both fields are set before the menu opens so zone select starts on zone 2.
		ZoneSelectScreen_Script.zoneToStart = ZoneSelectScreen_Script.zoneToDisplay = 2;
		OpenZoneSelect();
		// The preview plays the zone 2 movie; one frame later clicks are allowed, the video group
		// is at y 1000 and completion has been logged once.
		Tap("Preview2/PreviewButton2");
		Assert.Equal("preview_zone2.mp4", Handheld.moviesPlayed[0]);
		Engine.Frame();
		Assert.False(MenuSelect_Script.disableAllClicks);
		Assert.Equal(1000f, Find("ZoneSelectScreen/VideoGroup").transform.localPosition.y);
		Assert.Single(Debug.logs.FindAll(l => l == "Video playback complete"));
		// A full click at the pointer blocks clicks; a press at the screen origin then unblocks
		// them and logs that the skip button ended playback.
		Input.MouseDown(Input.mousePosition);
		Engine.Frame();
		Input.MouseUp(Input.mousePosition);
		Engine.Frame();
		Assert.True(MenuSelect_Script.disableAllClicks);
		Input.MouseDown(Vector3.zero);
		Engine.Frame();
		Assert.False(MenuSelect_Script.disableAllClicks);
		Assert.Contains("Video playback ended by Skip Button", Debug.logs);
		Input.MouseUp(Vector3.zero);
		// Releasing and waiting does not log completion a second time.
		Engine.Frames(3);
		Assert.Single(Debug.logs.FindAll(l => l == "Video playback complete"));
		// Buy for zone 2 opens the shop with automaticPurchase set to 2 and clicks blocked.
		Tap("Buy2/BuyButton2");
		Assert.Equal(2, Get<Shop_Script>("ShopScreen(Clone)").automaticPurchase);
		Assert.True(MenuSelect_Script.disableAllClicks);
	}
}

public class LevelSelectTests : GameTest
{
	[Fact]
	public void LevelsShowLocksStarsAndOpenByVideoOrLoad()
	{
		PlayerPrefs.SetString("levelsZone1_0", "1,1,2,1,0");
		StartMenu();
		Tap("MainTapToStart/TapToStartButton");
		Engine.Frame();
		Tap("Zone1/ZoneButton1");
		// Level 1 is unlocked with two stars; locked level 2 shows both a lock and a video badge,
		// level 3 has no badge, and labels run up to 11.
		Assert.False(Find("Level1/Visual_Group/Lock").renderer.enabled);
		Assert.True(Find("Level1/Visual_Group/Star_2").renderer.enabled && !Find("Level1/Visual_Group/Star_3").renderer.enabled);
		Assert.True(Find("Level2/Visual_Group/Lock").renderer.enabled && Find("Level2/Visual_Group/Video").renderer.enabled);
		Assert.False(Find("Level3/Visual_Group/Video").renderer.enabled);
		Assert.Equal("11", Get<UILabel>("Level11/Visual_Group/Number").text);
		// Level 3, beyond the next locked level, offers no video.
		Tap("Level3/LevelButton3");
		Assert.Null(Find("WatchVideoAd(Clone)"));
		// With the unlock zone withdrawn from the video ads, accepting closes the prompt without
		// unlocking, unblocks clicks and leaves the menu music at 0.5.
		VideoAds.withdrawn.Add(GameControler_Script.adColonyUnlockZoneID);
		Tap("Level2/LevelButton2");
		Tap("VideoYes/VideoYesButton");
		Assert.Null(Find("WatchVideoAd(Clone)"));
		Assert.False(MenuSelect_Script.disableAllClicks || GameControler_Script.levelsZone1[1].unlockedFlag);
		Assert.Equal(0.5f, Get<Music_Manager_Script>("Music_Manager").musicList[0].volume);
		// Once the video is available again, accepting unlocks level 2 after two frames, clears
		// its lock and moves the video badge to level 3.
		VideoAds.withdrawn.Clear();
		Tap("Level2/LevelButton2");
		Tap("VideoYes/VideoYesButton");
		Engine.Frames(2);
		Assert.True(GameControler_Script.levelsZone1[1].unlockedFlag);
		Assert.False(Find("Level2/Visual_Group/Lock").renderer.enabled);
		Assert.True(Find("Level3/Visual_Group/Video").renderer.enabled);
		Assert.Null(Find("WatchVideoAd(Clone)"));
		// The jigsaw back button and then Escape lead back to zone select.
		Tap("LevelSelectJigsaw/JigsawButton");
		Assert.Equal(Screens.JigsawScreen, MenuSelect_Script.screenToLoad);
		Tap("JigsawBack/JigsawBackButton");
		Key(KeyCode.Escape);
		Assert.Equal(Screens.ZoneSelectScreen, MenuSelect_Script.screenToLoad);
		// The now unlocked level 2 loads its scene straight from level select.
		Tap("Zone1/ZoneButton1");
		Tap("Level2/LevelButton2");
		Engine.Frames(2);
		Assert.Equal("Level_1_2", Application.loadedLevelName);
	}
}
