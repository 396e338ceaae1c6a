/*
 * Checks the language picker and the localized strings. It covers the picker on first launch, the
 * picker opened from settings in the menu and inside a level, a level loaded without the menu, and
 * the shape of the string tables.
 */
using System;
using UnityEngine;
using Xunit;

public class LanguageTests : GameTest
{
	[Fact]
	public void FirstLaunchPicksALanguageThatStays()
	{
		// Passing false leaves firsttimeGameOpened unset, so the picker appears and blocks menu
		// clicks.
		StartMenu(false);
		Assert.NotNull(Find("LanguageSelect(Clone)"));
		Assert.True(MenuSelect_Script.disableAllClicks);
		// Button 1 picks French. The strings change at once, even on the level select screen,
		// which is still inactive.
		Tap("Lang1/LangButton1");
		Assert.Null(Find("LanguageSelect(Clone)"));
		Assert.False(MenuSelect_Script.disableAllClicks);
		Assert.Equal(language.French, GameControler_Script.currentLanugage);
		Assert.Equal("Connexion", Localization_Script.instance.menuStrings[27]);
		Assert.Equal("Enfin réunis", Get<UILabel>("MainScreen/LostTwins").text);
		Transform levelSelect = Find("MenuGroup").transform.Find("LevelSelectScreen");
		Assert.False(levelSelect.gameObject.activeSelf);
		Assert.Equal("Photos de famille", levelSelect.Find("FamilyPictures").GetComponent<UILabel>().text);

		// Restart keeps the save file, so the next launch skips the picker and stays in French.
		Restart();
		StartMenu(false);
		Assert.Null(Find("LanguageSelect(Clone)"));
		Assert.Equal("Enfin réunis", Get<UILabel>("MainScreen/LostTwins").text);
	}

	[Fact]
	public void SettingsOpenThePickerOverThem()
	{
		StartMenu();
		Tap("MainDocs/DocsButton");
		Engine.Frames(30);
		Tap("MainMute/MuteButton");
		Tap("Language/LanguageButton");
		Assert.NotNull(Find("LanguageSelect(Clone)"));
		Assert.True(SettingsScreen_Script.disableAllClicks);
		// Escape closes only the picker and leaves the settings screen open.
		Key(KeyCode.Escape);
		Assert.Null(Find("LanguageSelect(Clone)"));
		Assert.NotNull(Find("SettingsScreen(Clone)"));
		Tap("Language/LanguageButton");
		// Button 3 picks Spanish, which updates the settings labels and the flag icon and
		// re-enables settings clicks.
		Tap("Lang3/LangButton3");
		Assert.Equal("Música", Get<UILabel>("SettingsScreen(Clone)/Texts/Music").text);
		Assert.Equal("flag_Spanish", Find("Language/Visual_Group/icon").renderer.material.mainTexture.name);
		Assert.False(SettingsScreen_Script.disableAllClicks);

		// The menu's settings prefab is put into a level's HUD group, and the picker still opens
		// when tapped through the HUD camera.
		GameObject settings = Get<MenuSelect_Script>("MenuGroup").settingsScreen;
		StartLevel(1, 1);
		Transform inLevel = ((GameObject)UnityEngine.Object.Instantiate(settings)).transform;
		inLevel.parent = Find("HUD_Main_Group").transform;
		inLevel.localPosition = new Vector3(0, 0, -120);
		Engine.Frame();
		Tap("Language/LanguageButton", "HUD_Camera");
		Assert.NotNull(Find("LanguageSelect(Clone)"));
	}

	[Fact]
	public void LevelPlayedAloneMakesItsOwnLocalization()
	{
		// A level loaded without the menu creates its own Localization and shows English text.
		StartLevel(2, 7);
		Assert.NotNull(Find("Localization(Clone)"));
		Assert.Equal("Level 2-7", Get<UILabel>("PauseScreen/LevelNumber/Visual").text);
		Assert.False(InGame_Script.loadedFromMenu);
		ReachGate();
		Engine.RunFor(5f);
		// Finishing such a level writes no save file and does not mark the level cleared.
		Assert.False(System.IO.File.Exists(prefsFile));
		Assert.False(GameControler_Script.levelsZone2[6].clearedFlag);
	}

	[Fact]
	public void EveryRowHasEveryLanguageInEnumOrder()
	{
		foreach (Type keys in new[] { typeof(menuKeys), typeof(dialogBoxKeys) })
		{
			// Each row starts with its key name, in the key enum's order, followed by one
			// non-empty cell for each language value.
			string[][] rows = Localization_Script.ReadTable(keys.Name == "menuKeys" ? "menuStrings" : "dialogBoxStrings");
			string[] names = Enum.GetNames(keys);
			Assert.Equal(names.Length, rows.Length);
			for (int i = 0; i < rows.Length; i++)
			{
				Assert.Equal(names[i], rows[i][0]);
				Assert.Equal(1 + Enum.GetNames(typeof(language)).Length, rows[i].Length);
				Assert.DoesNotContain("", rows[i]);
			}
		}
		// These two rows carry "@@" in every language column from 1 to 8.
		foreach (menuKeys key in new[] { menuKeys.LevelNumber, menuKeys.JigsawNumCollected })
			for (int i = 1; i < 9; i++) Assert.Contains("@@", Localization_Script.ReadTable("menuStrings")[(int)key][i]);
	}
}
