/*
 * Checks what the game keeps across a restart or a scene load: level progress, jigsaw state,
 * quality, audio and language settings, purchases, star-based zone unlocks and the online settings
 * file. State is changed through the controller's Save methods or through the shop and levels.
 * Then Restart runs and a new GameControler_Script is added on a GameController object, and the
 * tests check what it reads back. So each value checked after the reload depends on the save or
 * purchase made before it. One test serves a temporary folder over a local FileServer and polls
 * frames until the controller's read finishes or logs a failure.
 */
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

public class ProgressTests : GameTest
{
	[Fact]
	public void ProgressAndSettingsSurviveARestart()
	{
		StartMenu();
		// A fresh menu has eleven zone 1 levels with only the first unlocked, and the first levels
		// of zone 2 and hard zone 1 locked.
		Assert.Equal(11, GameControler_Script.levelsZone1.Length);
		Assert.True(GameControler_Script.levelsZone1[0].unlockedFlag);
		Assert.False(GameControler_Script.levelsZone1[1].unlockedFlag || GameControler_Script.levelsZone2[0].unlockedFlag || GameControler_Script.levelsZoneHard1[0].unlockedFlag);
		// Clearing level 1-1 with two stars marks it cleared and unlocks level 1-2; both results
		// are checked after the reload.
		StartLevel(1, 1);
		InGame_Script.starsCollected = 2;
		ReachGate();
		GameControler_Script.levelsZone1[0].imageCollected = true;
		GameControler_Script.instance.SaveStats();
		GameControler_Script.jigsawSolvedZone1 = true;
		GameControler_Script.jigsawSequenceZone1[0] = 5;
		GameControler_Script.instance.SaveJigsaw();
		GameControler_Script.qualitySetting = 1;
		GameControler_Script.instance.SaveQualitySettings();
		// Music off and German are stored by SaveData; sound is never changed here, so it reads
		// back as enabled.
		GameControler_Script.musicEnabled = false;
		GameControler_Script.currentLanugage = language.German;
		GameControler_Script.instance.SaveData();

		Restart();
		new GameObject("GameController").AddComponent<GameControler_Script>();
		Level first = GameControler_Script.levelsZone1[0];
		Assert.True(first.clearedFlag && first.imageCollected && GameControler_Script.levelsZone1[1].unlockedFlag);
		Assert.Equal(2, first.starsCollected);
		Assert.True(GameControler_Script.jigsawSolvedZone1);
		Assert.Equal(5, GameControler_Script.jigsawSequenceZone1[0]);
		Assert.Equal(1, GameControler_Script.qualitySetting);
		Assert.False(GameControler_Script.musicEnabled);
		Assert.True(GameControler_Script.soundEnabled);
		Assert.Equal(language.German, GameControler_Script.currentLanugage);
	}

	[Fact]
	public void SettingsPopupTogglesAndSaves()
	{
		StartMenu();
		AudioSource tap = GameControler_Script.instance.tapSound;
		Tap("MainDocs/DocsButton");
		Engine.Frames(30);
		Tap("MainMute/MuteButton");
		// The mute button opens the settings popup, which blocks other clicks until Back is
		// tapped.
		Assert.True(MenuSelect_Script.disableAllClicks);
		Tap("Music/MusicButton");
		Assert.False(GameControler_Script.musicEnabled);
		Assert.False(Find("Music/Visual_Group/Tick").renderer.enabled);
		Engine.Frame();
		Assert.Equal(0f, Get<Music_Manager_Script>("Music_Manager").musicList[0].volume);
		Tap("Sound/SoundButton");
		// With sound off, tapping a quality button plays no tap sound, so timesPlayed does not
		// change.
		int taps = tap.timesPlayed;
		Tap("QualityLow/LowButton");
		Assert.Equal(taps, tap.timesPlayed);
		// Low sets quality 1 in both the controller and QualitySettings and moves the tick from
		// High to Low.
		Assert.Equal(1, GameControler_Script.qualitySetting);
		Assert.Equal(1, QualitySettings.GetQualityLevel());
		Assert.True(Find("QualityLow/Visual_Group/Tick").renderer.enabled && !Find("QualityHigh/Visual_Group/Tick").renderer.enabled);
		Tap("Back/SettingsBackButton");
		Assert.False(MenuSelect_Script.disableAllClicks);
		PlayerPrefs.Reload();
		// The defaults 1 and 3 differ from the expected values, so a key that was never saved
		// would fail these checks; both audio flags were saved as 0.
		Assert.Equal(0, PlayerPrefs.GetInt("musicEnabled", 1) + PlayerPrefs.GetInt("soundEnabled", 1));
		Assert.Equal(1, PlayerPrefs.GetInt("qualitySetting", 3));
	}

	[Fact]
	public void ScenesLoadFromTheMenuAndBack()
	{
		StartMenu();
		GameControler_Script controller = GameControler_Script.instance;
		// On a fresh save tap-to-start loads Level_1_1 directly, and the listed objects are still
		// present after the scene change.
		Tap("MainTapToStart/TapToStartButton");
		Engine.Frames(2);
		Assert.Equal("Level_1_1", Application.loadedLevelName);
		Assert.Equal(1, InGame_Script.currentZoneNumber);
		foreach (string kept in new[] { "GameController", "Music_Manager", "IAP", "AndroidManager", "Localization" }) Assert.NotNull(Find(kept));
		// Setting successStatus to 5 and waiting 1.5 seconds brings up the success menu, whose
		// buttons are tapped through the HUD camera.
		SuccessMenu_Script.successStatus = 5;
		Engine.RunFor(1.5f);
		Tap("SuccessMenu/Next/NextButton", "HUD_Camera");
		Engine.Frames(2);
		Assert.Equal("Level_1_2", Application.loadedLevelName);
		SuccessMenu_Script.successStatus = 5;
		Engine.RunFor(1.5f);
		Tap("SuccessMenu/Retry/SuccessRetryButton", "HUD_Camera");
		Engine.Frames(2);
		Assert.Equal("Level_1_2", Application.loadedLevelName);
		SuccessMenu_Script.successStatus = 5;
		Engine.RunFor(1.5f);
		// Exit returns to the menu onto level select, keeping the same controller and only one of
		// it.
		Tap("SuccessMenu/Exit/SuccessExitButton", "HUD_Camera");
		Engine.Frames(3);
		Assert.Equal(Scenes.Menu, Application.loadedLevelName);
		Assert.Same(controller, GameControler_Script.instance);
		Assert.Single(Object.FindObjectsOfType(typeof(GameControler_Script)));
		Assert.Equal(Screens.levelSelectScreen, MenuSelect_Script.screenToLoad);

		// Once level 1-1 is cleared, tap-to-start opens zone select instead of a level.
		GameControler_Script.levelsZone1[0].clearedFlag = true;
		Key(KeyCode.Escape);
		Key(KeyCode.Escape);
		Tap("MainTapToStart/TapToStartButton");
		Assert.Equal(Screens.ZoneSelectScreen, MenuSelect_Script.screenToLoad);
	}

	[Fact]
	public void ZonesOpenByStarsWhenTheMenuLoads()
	{
		StartMenu();
		// Seven zone 1 levels at 3 stars give 21, and level 11 of hard zone 1 adds 20, so the
		// total is 41.
		for (int i = 0; i < 7; i++) GameControler_Script.levelsZone1[i].starsCollected = 3;
		GameControler_Script.levelsZoneHard1[10].starsCollected = 20;
		Assert.Equal(41, GameControler_Script.GetTotalStarsCollected());
		// Reloading the menu recounts stars: 41 opens zones 2 and 3 but not hard zone 1.
		Engine.LoadScene(Scenes.Menu);
		Engine.Frames(2);
		Assert.True(GameControler_Script.levelsZone2[0].unlockedFlag && GameControler_Script.levelsZone3[0].unlockedFlag);
		Assert.False(GameControler_Script.levelsZoneHard1[0].unlockedFlag);
	}

	[Fact]
	public void PurchasesUnlockZonesAndAreSaved()
	{
		StartMenu();
		Tap("MainShop/ShopButton");
		Engine.Frame();
		Shop_Script shop = Get<Shop_Script>("ShopScreen(Clone)");
		// Product 1 unlocks zone 3 and its first level only, and shows the bought mark on Frame_2.
		shop.PurchaseSuccess(1);
		Assert.True(GameControler_Script.zone3Unlock && GameControler_Script.levelsZone3[0].unlockedFlag);
		Assert.False(GameControler_Script.zone2Unlock || GameControler_Script.levelsZone2[0].unlockedFlag);
		Assert.Equal(0f, Find("Frames_Group/Frame_2/bought").transform.localPosition.y);
		// Product 3 is read back after the reload as the global unlock, together with zone 2, hard
		// zone 1 and their first levels.
		shop.PurchaseSuccess(3);
		Restart();
		new GameObject("GameController").AddComponent<GameControler_Script>();
		Assert.True(GameControler_Script.globalUnlock && GameControler_Script.zone2Unlock && GameControler_Script.hardZone1Unlock);
		Assert.True(GameControler_Script.levelsZone2[0].unlockedFlag && GameControler_Script.levelsZoneHard1[0].unlockedFlag);
	}

	[Fact]
	public void OnlineFileIsReadAtStartOrLeftUnread()
	{
		string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
		File.WriteAllText(Path.Combine(folder, "online.txt"), "<html>\n<body>\nA\n2.0\nhttp://rate.example/game\n");
		using (FileServer server = new FileServer(folder))
		{
			GameControler_Script.onlineFileURL = server.Url + "online.txt";
			StartMenu();
			// Polls up to 400 frames with 5 ms sleeps, about two seconds, until the read flag is
			// set.
			for (int i = 0; i < 400 && !GameControler_Script.onlineFileRead; i++) { Thread.Sleep(5); Engine.Frame(); }
			Assert.Equal(2, GameControler_Script.htmlPading);
			Assert.Equal("A", GameControler_Script.categoryNumber);
			Assert.Equal("http://rate.example/game", GameControler_Script.webData.Split('\n')[GameControler_Script.htmlPading + 2]);

			Restart();
			// A missing file is logged as not read, onlineFileRead stays false and the category
			// stays empty.
			GameControler_Script.onlineFileURL = server.Url + "missing.txt";
			StartMenu();
			for (int i = 0; i < 400 && !Debug.logs.Exists(l => l.StartsWith("Online file not read")); i++) { Thread.Sleep(5); Engine.Frame(); }
			Assert.False(GameControler_Script.onlineFileRead);
			Assert.Equal("", GameControler_Script.categoryNumber);
		}
	}

	[Fact]
	public void ReplayKeepsBestStarsAndLastLevelUnlocksNothing()
	{
		StartMenu();
		// Replaying with one star keeps the stored three and still unlocks the next level.
		GameControler_Script.levelsZone1[2].starsCollected = 3;
		StartLevel(1, 3);
		InGame_Script.starsCollected = 1;
		ReachGate();
		Assert.Equal(3, GameControler_Script.levelsZone1[2].starsCollected);
		Assert.True(GameControler_Script.levelsZone1[3].unlockedFlag);
		// Clearing level 11, the last of zone 1, does not unlock the first level of zone 2.
		StartLevel(1, 11);
		ReachGate();
		Assert.True(GameControler_Script.levelsZone1[10].clearedFlag);
		Assert.False(GameControler_Script.levelsZone2[0].unlockedFlag);
	}
}
