// The engine's part: the scenes, as the engine would load them from the game's scene files (which
// are not written). Each builder makes the objects the scripts look up, attaches the real scripts
// and sets what the editor would have set on them. No game logic lives here.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds every scene as objects in code. Engine runs a registered builder when that scene loads,
/// and Program then finds objects by name and path, so the names, nesting and positions here are
/// what commands and reports depend on.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Program compares Application.loadedLevelName with this name to tell the menu from a level.
	/// </summary>
	public const string Menu = "Menu";

	/// <summary>The scene list in build order: the menu, then every level of zones 1, 2, 3 and 4.</summary>
	public static void Register()
	{
		// The menu comes first, then 44 level names; for example, zone 2 level 7 gives
		// "Level_2_7". Every level shares BuildLevel, so all levels have the same layout.
		Engine.AddScene(Menu, BuildMenu);
		for (int zone = 1; zone <= 4; zone++)
			for (int level = 1; level <= 11; level++)
				Engine.AddScene("Level_" + zone + "_" + level, BuildLevel);
	}

	// ---- building blocks ----
	/// <summary>Finds or makes the object at path under parent (a/b/c makes the missing ones).</summary>
	public static GameObject Make(Transform parent, string path, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = null;
		// Walks the path one name at a time. Existing objects are reused and missing ones are
		// created under the previous one, so calling Make(s, "a/b") twice still yields one a and
		// one b.
		foreach (string part in path.Split('/'))
		{
			// With no parent, the first name is looked up with GameObject.Find, so a root made
			// earlier (such as Level_Stage_Group for the HUD camera) becomes the parent instead of
			// a second root.
			Transform found = parent == null ? (GameObject.Find(part) == null ? null : GameObject.Find(part).transform) : parent.Find(part);
			if (found == null)
			{
				go = new GameObject(part);
				if (parent != null) go.transform.parent = parent;
				// A new intermediate object starts at its parent's origin; only the last object of
				// the path is placed below.
				go.transform.localPosition = Vector3.zero;
			}
			else go = found.gameObject;
			parent = go.transform;
		}
		// Only the last object gets x, y and z, and it gets them even when it already existed, so
		// calling Make again on a path moves that object, by default back to the origin.
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}
	static GameObject Root(string name, float x = 0, float y = 0, float z = 0) { return Make(null, name, x, y, z); }
	/// <summary>
	/// Reuses the component already on the object, so calling a builder again on the same object
	/// does not stack a duplicate.
	/// </summary>
	static T Add<T>(GameObject go) where T : Component, new() { return go.GetComponent<T>() ?? go.AddComponent<T>(); }
	static Renderer Show(Transform parent, string path, bool enabled = true)
	{
		// Looks the path up first and falls back to Make only when it is missing, so marking an
		// existing object visible never resets its position the way Make would.
		Renderer r = Add<Renderer>(parent.Find(path) != null ? parent.Find(path).gameObject : Make(parent, path));
		r.enabled = enabled;
		return r;
	}
	static UILabel Label(Transform parent, string path, string text = "")
	{
		// Same lookup as Show, so a label can be put on an object that is already placed without
		// moving it.
		UILabel l = Add<UILabel>(parent.Find(path) != null ? parent.Find(path).gameObject : Make(parent, path));
		l.text = text;
		return l;
	}
	/// <summary>A button as the screens have them: a group holding the collider and a Visual_Group.</summary>
	static Transform Button(Transform screen, string group, string button, float x, float y, float size = 3f, int layer = 0, float z = 0)
	{
		// The group carries the position, and the button child carries the scale, layer and
		// collider. For example, Button(s, "MainShop", "ShopButton", 14, -8) puts MainShop at (14,
		// -8, 0) and gives ShopButton a 3 by 3 BoxCollider; the tap path is MainShop/ShopButton.
		GameObject g = Make(screen, group, x, y, z);
		GameObject b = Make(g.transform, button);
		b.transform.localScale = new Vector3(size, size, 1f);
		b.layer = layer;
		Add<BoxCollider>(b);
		// The visual hangs under the group, beside the button rather than inside it, so the
		// button's scale does not apply to it.
		Show(g.transform, "Visual_Group/Visual");
		return b.transform;
	}
	static Texture Tex(string name) { return new Texture2D { name = name }; }
	static Material Mat(string name) { return new Material { name = name }; }
	/// <summary>
	/// Rises from 0 to 1.1 at the midpoint and settles at 1. Each call makes a new curve object.
	/// </summary>
	static AnimationCurve Curve() { return new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1.1f), new Keyframe(1, 1)); }
	/// <summary>
	/// Only z is set, which puts the popups at z -20 and the settings at z -10.
	/// </summary>
	static GameObject Prefab(string name, float z = 0) { GameObject p = Engine.MakePrefab(new GameObject(name)); p.transform.localPosition = new Vector3(0, 0, z); return p; }
	static Camera Cam(string path, bool orthographic, float size, float x, float y, float z)
	{
		// Because the camera is created with Make(null, path), a path such as
		// "Level_Stage_Group/HUD_Camera" nests it under an existing root while still letting
		// GameObject.Find reach it by its last name.
		Camera c = Add<Camera>(Make(null, path, x, y, z));
		c.orthographic = orthographic;
		c.orthographicSize = size;
		return c;
	}
	static Texture2D[] Flags()
	{
		Texture2D[] flags = new Texture2D[8];
		// Makes eight textures, each named "flag_" plus the name of the language value whose
		// number is its index, 0 to 7.
		for (int i = 0; i < 8; i++) flags[i] = new Texture2D { name = "flag_" + (language)i };
		return flags;
	}

	/// <summary>The kept objects: made once, found again in later scenes.</summary>
	static void KeptObjects()
	{
		// The menu scene holds a GameController; the copy that finds one kept already destroys itself.
		GameObject gc = new GameObject("GameController");
		GameControler_Script control = gc.AddComponent<GameControler_Script>();
		// The extras are added only if the new script is still enabled right after AddComponent.
		// That way they land on the controller that stays, not on a duplicate made by loading the
		// menu again.
		if (control.enabled)
		{
			gc.AddComponent<Ach_Script>();
			control.whiteAlphaFlash = Prefab("WhiteAlphaFlash");
			control.tapSound = gc.AddComponent<AudioSource>();
		}
		// Each kept object is looked up by name and made only when absent, so going back to the
		// menu never creates second copies.
		if (GameObject.Find("Localization") == null) Root("Localization").AddComponent<Localization_Script>();
		if (GameObject.Find("AndroidManager") == null) Root("AndroidManager").AddComponent<AndroidManager_Script>();
		if (GameObject.Find("IAP") == null) Root("IAP").AddComponent<IAP_Script>();
		if (GameObject.Find("Music_Manager") == null)
		{
			GameObject music = Root("Music_Manager");
			Music_Manager_Script mm = music.AddComponent<Music_Manager_Script>();
			// The music manager gets two separate AudioSources on its own object as its music
			// list.
			mm.musicList = new[] { music.AddComponent<AudioSource>(), music.AddComponent<AudioSource>() };
		}
	}

	static void SoundManager()
	{
		GameObject go = Root("Sound_Manager");
		Sound_Manager_Script sm = go.AddComponent<Sound_Manager_Script>();
		sm.sounds = new AudioSource[12];
		// Creates twelve children, each named after the soundsList value of its index and each
		// carrying an AudioSource, so sounds[i] is the source for value i. This runs in the menu
		// and in every level.
		for (int i = 0; i < sm.sounds.Length; i++) sm.sounds[i] = Add<AudioSource>(Make(go.transform, ((soundsList)i).ToString()));
	}

	// ---- the menu scene ----
	public static void BuildMenu()
	{
		KeptObjects();
		SoundManager();
		// The camera is orthographic with a half-height of 12, at z -100. Program uses "Main
		// Camera" for the screen point of every menu object.
		Camera cam = Cam("Main Camera", true, 12f, 0, 0, -100);
		GameObject menuGroup = Root("MenuGroup");
		Transform menu = menuGroup.transform;
		MenuSelect_Script select = menuGroup.AddComponent<MenuSelect_Script>();
		// The screens sit at different heights: main at 0, level select at -200, help at -600,
		// zone select at -800, jigsaw at -1000 and credits at 5000. Only objects whose point lands
		// inside the camera's view count as shown in reports and taps.
		select.menuList = new[] { MainScreen(menu, cam, select), LevelSelect(menu, cam, select), Credits(menu, select), Help(menu, cam, select), ZoneSelect(menu, cam, select), Jigsaw(menu, cam, select) };
		select.shopPrefab = Shop();
		select.watchVideoAdPrefab = Popup<WatchVideoAd_Script>("WatchVideoAd", new[] { "VideoNo", "VideoYes" }, "VideoAdDesc");
		select.settingsScreen = Settings();
		// A single language-picker prefab is assigned to both the menu script and the settings
		// screen's script.
		select.languageSelectPrefab = select.settingsScreen.GetComponent<SettingsScreen_Script>().languageSelectPrefab = LanguagePicker();
		select.batchOfferPrefab = Popup<BatchOfferGroup_Script>("BatchOffer", new[] { "BatchYes" });
		// These labels go directly under the prefab, not under Texts as Popup puts its own.
		Label(select.batchOfferPrefab.transform, "Title");
		Label(select.batchOfferPrefab.transform, "Text");
		select.highlighter = Prefab("Highlighter");
		select.highlighter.AddComponent<Highlighter_Script>();
		Make(select.highlighter.transform, "visual");
	}

	/// <summary>A popup prefab whose buttons are named group + "Button", with labels named after menu keys.</summary>
	static GameObject Popup<T>(string name, string[] buttons, params string[] texts) where T : MonoBehaviour, new()
	{
		GameObject p = Prefab(name, -20);
		List<Transform> list = new List<Transform>();
		// Buttons are spaced 10 apart from x -5, all at y -5, so a two-button popup has them at -5
		// and 5. For example, "ExitYes" becomes ExitYes/ExitYesButton at (5, -5).
		for (int i = 0; i < buttons.Length; i++) list.Add(Button(p.transform, buttons[i], buttons[i] + "Button", -5 + 10 * i, -5));
		foreach (string t in texts) Label(p.transform, "Texts/" + t);
		T script = p.AddComponent<T>();
		// Reflection needs T to have a public field named buttonTlist that accepts a Transform
		// array. Without one, GetField returns null and SetValue throws.
		typeof(T).GetField("buttonTlist").SetValue(script, list.ToArray());
		return p;
	}

	static GameObject MainScreen(Transform menu, Camera cam, MenuSelect_Script select)
	{
		Transform s = Make(menu, "MainScreen").transform;
		Label(s, "LostTwins");
		Transform[] b = {
			Button(s, "MainTapToStart", "TapToStartButton", 0, -4, 5), Button(s, "MainCredits", "CreditsButton", 0, 0, 1.8f),
			Button(s, "MainMute", "MuteButton", 0, 0, 1.8f), Button(s, "MainHelp", "HelpButton", 0, 0, 1.8f),
			Button(s, "MainShop", "ShopButton", 14, -8), Button(s, "MainGC", "GCButton", 0, 0, 1.8f),
			Button(s, "MainDocs", "DocsButton", -14, -8), Button(s, "MainMoreApps", "MoreAppsButton", 14, 8),
			Button(s, "MainExit", "ExitButton", -14, 8), Button(s, "MainGCLB", "GCLBButton", 0, 0, 1.8f),
			Button(s, "MainRemoveAds", "RemoveAdsButton", -8, 8) };
		// The five small round buttons all sit at (0, 0) with size 1.8; each also gets a shadow
		// renderer in its Visual_Group.
		foreach (string ring in new[] { "MainGC", "MainGCLB", "MainHelp", "MainMute", "MainCredits" }) Show(s, ring + "/Visual_Group/shadow");
		// The mute button's off, on and options visuals are nested under its one Visual.
		foreach (string v in new[] { "VisualOff", "VisualOn", "Options" }) Show(s, "MainMute/Visual_Group/Visual/" + v);
		Show(s, "docs_bg_hor_group/bg");
		Show(s, "docs_bg_vert_group/bg");
		MainScreen_Script main = s.gameObject.AddComponent<MainScreen_Script>();
		main.buttonTlist = b;
		main.cam = cam;
		main.menuSelectScript_H = select;
		main.googleAch = Tex("googleAch");
		main.googleLeaderboard = Tex("googleLeaderboard");
		main.amazonGC = Tex("amazonGC");
		main.exitGamePrefab = Popup<ExitGame_Script>("ExitGame", new[] { "ExitNo", "ExitYes" }, "ExitDesc");
		// The main screen keeps its own remove-ads prefab; Shop builds a separate one with the
		// same layout.
		main.removeAdsPrefab = Popup<RemoveAds_Script>("RemoveAds", new[] { "RemoveAdsNo", "RemoveAdsYes" }, "RemoveAdsTitle", "RemoveAdsDesc");
		return s.gameObject;
	}

	static GameObject LevelSelect(Transform menu, Camera cam, MenuSelect_Script select)
	{
		Transform s = Make(menu, "LevelSelectScreen", 0, -200).transform;
		Label(s, "FamilyPictures");
		LevelSelectScreen_Script ls = s.gameObject.AddComponent<LevelSelectScreen_Script>();
		ls.buttonTlist = new[] { Button(s, "LevelSelectBack", "LevelSelectBackButton", -15, 9), Button(s, "LevelSelectJigsaw", "JigsawButton", 15, 9) };
		ls.levelButtonsTList = new Transform[11];
		for (int i = 0; i < 11; i++)
		{
			// Levels are laid out in two rows: the first six at y 3 and the rest at y -5, with x =
			// -12.5 + 5 * (i % 6). For example, i = 7 puts Level8 at (-7.5, -5); each row's x runs
			// from -12.5 to 12.5.
			Transform b = Button(s, "Levels_Group/Level" + (i + 1), "LevelButton" + (i + 1), -12.5f + 5 * (i % 6), i < 6 ? 3 : -5);
			// b.parent is the LevelN group, so the lock, video and star visuals sit beside the
			// button in that group's Visual_Group.
			foreach (string v in new[] { "Lock", "Video", "Star_1", "Star_2", "Star_3" }) Show(b.parent, "Visual_Group/" + v);
			Label(b.parent, "Visual_Group/Number");
			ls.levelButtonsTList[i] = b;
		}
		ls.cam = cam;
		ls.menuSelectScript_H = select;
		return s.gameObject;
	}

	static GameObject Credits(Transform menu, MenuSelect_Script select)
	{
		Transform s = Make(menu, "CreditScreen", 0, 5000, -5).transform;
		Label(s, "Text_Group/CreditsTitle");
		s.gameObject.AddComponent<CreditScreen_Script>().menuSelectScript_H = select;
		return s.gameObject;
	}

	static GameObject Help(Transform menu, Camera cam, MenuSelect_Script select)
	{
		Transform s = Make(menu, "HelpScreen", 0, -600).transform;
		Make(s, "Help_Group");
		foreach (string t in new[] { "HelpDoorTitle", "HelpDoorText", "HelpControlsTitle", "HelpShuffleTitle", "HelpCratesTitle", "HelpGatesTitle", "HelpBalloonsTitle" }) Label(s, "Help_Group/" + t);
		HelpScreen_Script h = s.gameObject.AddComponent<HelpScreen_Script>();
		h.buttonTlist = new[] { Button(s, "HelpBack", "BackButton", -15, 9), Button(s, "HelpLeft", "LeftButton", -15, 0), Button(s, "HelpRight", "RightButton", 15, 0) };
		h.cam = cam;
		h.menuSelectScript_H = select;
		return s.gameObject;
	}

	static GameObject ZoneSelect(Transform menu, Camera cam, MenuSelect_Script select)
	{
		Transform s = Make(menu, "ZoneSelectScreen", 0, -800).transform;
		ZoneSelectScreen_Script z = s.gameObject.AddComponent<ZoneSelectScreen_Script>();
		z.buttonTlist = new[] { Button(s, "ZoneSelectBack", "ZoneSelectBackButton", -15, 9), Button(s, "ZoneSelectShop", "ZoneSelectShopButton", 15, 9) };
		string[] zones = { "Zone1", "Zone2", "Zone3", "ZoneHard" };
		z.zoneButtonsTList = new Transform[4];
		z.buyButtonsTList = new Transform[3];
		z.previewButtonsTList = new Transform[3];
		for (int i = 0; i < 4; i++)
		{
			// Page i sits at x 21.5 * i inside Visual_Group, the spacing Program divides by to
			// report the zone in view. For example, Visual_Group at x -43 gives page 3.
			Transform page = Make(s, "ZoneSelectZonesGroup/Visual_Group/" + zones[i], 21.5f * i, 0).transform;
			// This uses the same path and position as the page above, so Make reuses the page and
			// leaves it where it is.
			z.zoneButtonsTList[i] = Button(s, "ZoneSelectZonesGroup/Visual_Group/" + zones[i], "ZoneButton" + (i + 1), 21.5f * i, 0, 6);
			Label(page, "Visual_Group/title").color = new Color(0.9f, 0.5f, 0.2f, 1f);
			Make(page, "Visual_Group/CollectEnoughStars");
			Label(page, "Stars_Group/starsCollected");
			// Zone 1 has no buy or preview button; zones 2 to 4 fill slots 0 to 2 of the
			// three-slot lists.
			if (i == 0) continue;
			// Within 3.5 of the page's centre, so they are off the screen while a neighbour page is in view.
			z.buyButtonsTList[i - 1] = Button(page, "Buy" + (i + 1), "BuyButton" + (i + 1), 3, -7, 2);
			z.previewButtonsTList[i - 1] = Button(page, "Preview" + (i + 1), "PreviewButton" + (i + 1), -3, -7, 2);
		}
		Make(s, "ZoneSelectSelectorGroup/Selector_Group");
		for (int i = 1; i <= 5; i++) Make(s, "ZoneSelectSelectorGroup/Dots_Group/dot" + i);
		// VideoGroup starts 1000 units above the screen.
		Make(s, "VideoGroup", 0, 1000);
		z.cam = cam;
		z.menuSelectScript_H = select;
		return s.gameObject;
	}

	static GameObject Jigsaw(Transform menu, Camera cam, MenuSelect_Script select)
	{
		Transform s = Make(menu, "JigsawScreen", 0, -1000).transform;
		Jigsaw_Script j = s.gameObject.AddComponent<Jigsaw_Script>();
		// The four jigsaw buttons are stacked at x -15, at y 9, 3, -3 and -9, each with size 1.5.
		j.buttonTlist = new[] { Button(s, "JigsawBack", "JigsawBackButton", -15, 9, 1.5f), Button(s, "JigsawHelp", "JigsawHelpButton", -15, 3, 1.5f),
			Button(s, "JigsawShuffle", "ShuffleButton", -15, -3, 1.5f), Button(s, "JigsawSave", "SaveButton", -15, -9, 1.5f) };
		Make(s, "JigsawBack/highlighter_transform");
		// The help overlay starts 1000 units up and 2 units toward the camera.
		Make(s, "helpFG", 0, 1000, -2);
		Label(s, "helpFG/JigsawHelpDesc");
		Make(s, "Busy_Group/icon");
		Label(s, "Busy_Group/text");
		Label(s, "CollectAllText/JigsawCollectAll");
		Label(s, "SolveText/JigsawSolveFirst");
		Transform g = Make(s, "JigsawGroup", 3, 0).transform;
		// The full picture's renderer starts disabled.
		Show(g, "main", false);
		Make(g, "highlighter_transform");
		for (int i = 1; i <= 11; i++)
		{
			// Makes eleven pieces, g1 to g11, each on layer 9 with a 4.8-unit collider and a
			// renderer. Program lays the pieces' index values into a grid of twelve cells, four
			// across and three down.
			GameObject piece = Make(g, "g" + i + "/piece");
			piece.layer = 9;
			piece.transform.localScale = new Vector3(4.8f, 4.8f, 1f);
			Add<BoxCollider>(piece);
			Show(g, "g" + i + "/piece");
		}
		j.zoneImages = new[] { Tex("zone1"), Tex("zone2"), Tex("zone3"), Tex("zone4") };
		j.missingPieceA = Tex("missingA");
		j.missingPieceB = Tex("missingB");
		j.cam = cam;
		j.menuSelectScript_H = select;
		return s.gameObject;
	}

	static GameObject Shop()
	{
		// Each call builds a separate shop prefab; the level scenes call this too.
		GameObject p = Prefab("ShopScreen", -20);
		Transform s = p.transform;
		Shop_Script shop = p.AddComponent<Shop_Script>();
		shop.buttonTlist = new[] { Button(s, "ShopBack", "ShopBackButton", -15, 9), Button(s, "ShopRestore", "RestoreButton", 15, 9),
			Button(s, "ShopRemoveAds", "ShopRemoveAdsButton", 15, -9), Button(s, "Busy_Group/closeButton", "CloseButton", 0, -6, 2, 0, -1) };
		Make(s, "Busy_Group/icon");
		Label(s, "Busy_Group/text");
		shop.buyButtonsTList = new Transform[4];
		for (int i = 1; i <= 4; i++)
		{
			// The frames sit at x = -15 + 6i, so the four land at -9, -3, 3 and 9. Slot i - 1
			// holds Frame_i's buy button.
			shop.buyButtonsTList[i - 1] = Button(s, "Frames_Group/Frame_" + i, "buy" + i, -15 + 6 * i, 0, 3);
			Make(s, "Frames_Group/Frame_" + i + "/bought");
			Label(s, "Frames_Group/Frame_" + i + "/price");
		}
		foreach (string t in new[] { "ShopRoom2Title", "ShopAtticTitle", "ShopMysteryTitle", "ShopAllUnlockTitle" }) Label(s, "Texts/" + t);
		shop.removeAdsPrefab = Popup<RemoveAds_Script>("RemoveAds", new[] { "RemoveAdsNo", "RemoveAdsYes" }, "RemoveAdsTitle", "RemoveAdsDesc");
		return p;
	}

	static GameObject Settings()
	{
		GameObject p = Prefab("SettingsScreen", -10);
		Transform s = p.transform;
		SettingsScreen_Script set = p.AddComponent<SettingsScreen_Script>();
		set.buttonTlist = new[] { Button(s, "Back", "SettingsBackButton", -12, 8), Button(s, "Music", "MusicButton", -6, 3), Button(s, "Sound", "SoundButton", 6, 3),
			Button(s, "QualityLow", "LowButton", -8, -3), Button(s, "QualityMedium", "MediumButton", 0, -3), Button(s, "QualityHigh", "HighButton", 8, -3),
			Button(s, "Language", "LanguageButton", 0, -8) };
		// The five toggle groups each get a Tick renderer next to their Visual.
		foreach (string g in new[] { "Music", "Sound", "QualityLow", "QualityMedium", "QualityHigh" }) Show(s, g + "/Visual_Group/Tick");
		Show(s, "Language/Visual_Group/icon");
		foreach (string t in new[] { "Settings", "Music", "Sound", "Quality", "Low", "Medium", "High" }) Label(s, "Texts/" + t);
		set.flagTextures = Flags();
		return p;
	}

	static GameObject LanguagePicker()
	{
		GameObject p = Prefab("LanguageSelect", -20);
		LanguageSelect_Script ls = p.AddComponent<LanguageSelect_Script>();
		ls.buttonTlist = new Transform[8];
		// The languages are in two rows of four: x = -9 + 6 * (i % 4) gives -9, -3, 3 and 9, with
		// y 3 for buttons 0 to 3 and -4 for buttons 4 to 7.
		for (int i = 0; i < 8; i++) ls.buttonTlist[i] = Button(p.transform, "Lang" + i, "LangButton" + i, -9 + 6 * (i % 4), i < 4 ? 3 : -4);
		Make(p.transform, "BG");
		Label(p.transform, "Texts/LanguageTitle");
		return p;
	}

	// ---- a level scene (Level_<zone>_<level>) ----
	public static void BuildLevel()
	{
		SoundManager();
		Transform stage = Root("Level_Stage_Group").transform;
		// The HUD camera and the HUD root both sit at x 5000, far from the board. The half-height
		// of 100 fits HUD positions in the tens and hundreds, and Program picks this camera for
		// anything under HUD_Main_Group.
		Camera hudCam = Cam("Level_Stage_Group/HUD_Camera", true, 100f, 5000, 0, -200);
		Add<AudioSource>(Root("InGame_Music"));
		// The loading screen exists but its renderer starts off.
		Add<Renderer>(Root("LoadingScreen")).enabled = false;

		// the board: three cells side by side, the middle one empty; each room has its ground (layer 8)
		Transform parts = Root("Level_Parts_Group").transform;
		parts.gameObject.AddComponent<Shuffle_Script>().columns = 3;
		// Part1 sits at x -20 with a 16-wide ground centred 2 to its right, at world x -18. Part2
		// sits at x 20 with a 20-wide ground centred on it, leaving the middle cell at x 0 empty.
		Transform room1 = Room(parts, "Part1", -20, 2, 16), room2 = Room(parts, "Part2", 20, 0, 20);
		// The death trigger is 100 wide at y -7, under both rooms and the empty cell, on layer 12
		// like the spikes.
		GameObject death = Root("Bottom_Death_Collider", 0, -7);
		death.layer = 12;
		death.transform.localScale = new Vector3(100, 1, 4);
		Add<BoxCollider>(death).isTrigger = true;
		Root("Objects_Group").AddComponent<Objects_Script>();

		// Both characters start at y -4.5 over Part1's ground, the boy at x -23 and the girl at x
		// -20.
		Character("Boy", "boy_anim", "Box03", -23);
		Character("Girl", "girl_anim", "girl", -20);

		// The final gate sits in Part2 at local (3, -4.5), which is world x 23. Its three centre
		// points are one unit up: one in the middle and one a unit to each side.
		Transform gate = Make(room2, "Final_Gate_Group", 3, -4.5f).transform;
		Make(gate, "centerPosition", 0, 1);
		Make(gate, "centerPositionForBoy", -1, 1);
		Make(gate, "centerPositionForGirl", 1, 1);
		foreach (string a in new[] { "FinalGate_boylHead", "FinalGate_girlHead", "FinalGate_main" }) Add<Animation>(Make(gate, "Finalgate/" + a));
		gate.gameObject.AddComponent<Final_Gate_Script>().successConfettiParticles = Prefab("SuccessConfetti");

		// Named "Camera": Program falls back to this name when no Main Camera exists. It is a
		// perspective camera with a field of view of 40, at z -30.
		Camera worldCam = Cam("Camera", false, 5f, 0, 0, -30);
		worldCam.fieldOfView = 40f;
		worldCam.gameObject.AddComponent<Camera_Script>();

		GameObject controller = Root("Main_Controller");
		InGame_Script game = controller.AddComponent<InGame_Script>();
		controller.AddComponent<Input_Script>();
		game.starOffMaterial = Mat("starOff");
		game.starOnMaterial = Mat("starOn");
		game.loadingTexture = Tex("loading");
		game.wormHoleParticles = Prefab("WormHole");
		game.successFlare = Prefab("SuccessFlare");
		game.successFlare.AddComponent<LensFlare>();
		// The level gets its own shop, video-ad popup and localization prefab, separate from the
		// menu's.
		game.shopPrefab = Shop();
		game.watchVideoAdPrefab = Popup<WatchVideoAd_Script>("WatchVideoAd", new[] { "VideoNo", "VideoYes" }, "VideoAdDesc");
		game.localizationPrefab = Prefab("Localization");
		game.localizationPrefab.AddComponent<Localization_Script>();

		Hud(hudCam);
		// LevelObjects finds Objects_Group by name, so it has to run after that root is created
		// above.
		LevelObjects(room1, room2);

		GameObject help = Root("Help_Slides");
		Make(help.transform, "slide1");
		Make(help.transform, "slide2");
		help.AddComponent<Help_Script>();
		Add<Renderer>(Root("LevelStart_Fade")).gameObject.AddComponent<LevelStart_Fade_Script>();
	}

	/// <summary>A room of the board: its ground (layer 8), groundWidth wide, centred at groundX.</summary>
	static Transform Room(Transform parts, string name, float x, float groundX, float groundWidth)
	{
		// Each room gets a Part_Script on the object that is placed at x.
		GameObject part = Make(parts, name, x, 0);
		part.AddComponent<Part_Script>();
		GameObject ground = Make(part.transform, "Ground", groundX, -5);
		ground.layer = 8;
		ground.transform.localScale = new Vector3(groundWidth, 1, 4);
		Add<BoxCollider>(ground);
		return part.transform;
	}

	static void Character(string name, string animName, string meshName, float x)
	{
		// The character root sits at (x, -4.5) with a collider, and its centerPosition is one unit
		// up.
		GameObject c = Root(name, x, -4.5f);
		Add<BoxCollider>(c);
		Make(c.transform, "centerPosition", 0, 1);
		Add<Animation>(Make(c.transform, animName));
		Show(c.transform, animName + "/" + meshName);
		// The collider, glow and shadow plane are separate roots at the same starting spot, not
		// children of the character.
		Add<BoxCollider>(Root(name + "_Collider", x, -4.5f));
		Root(name + "_Glow", x, -4.5f);
		Root("ShadowPlane" + name, x, -4.5f);
		c.AddComponent<CharacterMovement_Script>();
	}

	static void Hud(Camera hudCam)
	{
		Transform hud = Make(null, "HUD_Main_Group", 5000, 0).transform;
		string l = "HUD_Group/LeftSide_HUD_Group/", r = "HUD_Group/RightSide_HUD_Group/";
		for (int i = 1; i <= 3; i++) Show(hud, l + "HUD_Stars_Group/HUD_Star_" + i);
		Show(hud, l + "HUD_Image_Group/HUD_ImageEmpty");
		// The empty picture icon starts shown and the full one hidden.
		Show(hud, l + "HUD_Image_Group/HUD_ImageFull", false);
		Make(hud, l + "LeftRight_Group/LeftRight_BG");
		HudButton(hud, l + "LeftRight_Group/Left_Group", "Left", -130, -75);
		HudButton(hud, l + "LeftRight_Group/Right_Group", "Right", -90, -75);
		HudButton(hud, l + "Zoom_Group", "Zoom", -125, -20);
		HudButton(hud, r + "Jump_Group", "Jump", 125, -75);
		Make(hud, r + "Jump_Group/Jump_Visual_Group/Jump_Visual");
		HudButton(hud, r + "CharSwitch_Group", "CharSwitch", 125, -20);
		Show(hud, r + "CharSwitch_Group/CharSwitch_Visual_Group/Boy_Char");
		Show(hud, r + "CharSwitch_Group/CharSwitch_Visual_Group/Girl_Char");
		HudButton(hud, r + "Refresh_Group", "Refresh", 125, 85);
		// Pause_Group sits at (0, 85, 50); its button below is 20 units across on layer 11, the
		// same layer as the HUD buttons.
		Make(hud, "HUD_Group/Pause_Group", 0, 85, 50);
		GameObject pause = Make(hud, "HUD_Group/Pause_Group/Pause_Button");
		pause.transform.localScale = new Vector3(20, 20, 1);
		pause.layer = 11;
		Add<BoxCollider>(pause);
		// This sets LeftRight_Group's position last. The Left and Right groups under it were
		// already made with their own positions, and Make moves only the last object of the path.
		Make(hud, "HUD_Group/LeftSide_HUD_Group/LeftRight_Group", 0, 0, 50);

		Show(hud, "FloatingIconGroup/floatingImageIcon");
		Make(hud, "FloatingIconGroup/floatingImageIconEnd");
		Label(hud, "ImageCollection_Group/scaleGroup/text");
		Label(hud, "Success_Title_Group/Title");

		// The pause screen sits 400 units left of the HUD's centre. Program reports a panel only
		// while its point falls inside the screen.
		Transform p = Make(hud, "PauseScreen", -400, 0, 20).transform;
		Label(p, "Title");
		Label(p, "LevelNumber/Visual");
		PauseMenu_Script pm = p.gameObject.AddComponent<PauseMenu_Script>();
		pm.buttonTlist = new[] { Button(p, "Resume", "ResumeButton", 0, 20, 1, 0, -5), Button(p, "Retry", "RetryButton", 0, -35, 20, 0, -5), Button(p, "Exit", "PauseExitButton", -120, -80, 20),
			Button(p, "Mute", "PauseMuteButton", 120, -80, 20), Button(p, "Shop", "PauseShopButton", 120, 60, 20), Button(p, "SkipLevel", "SkipLevelButton", 0, 20, 20, 0, -5) };
		Show(p, "Mute/VisualOff");
		Show(p, "Mute/VisualOn");

		Transform s = Make(hud, "SuccessMenu", -400, 0, 20).transform;
		Label(s, "LevelNumber/Visual");
		// Each of the three stars gets filled, empty and glow renderers.
		for (int i = 1; i <= 3; i++) foreach (string v in new[] { "filled", "empty", "glow" }) Show(s, "Stars_Group/Star_Group_" + i + "/" + v);
		SuccessMenu_Script sm = s.gameObject.AddComponent<SuccessMenu_Script>();
		sm.buttonTlist = new[] { Button(s, "Next", "NextButton", 60, -125, 20), Button(s, "Retry", "SuccessRetryButton", -60, -125, 20), Button(s, "Exit", "SuccessExitButton", 0, -125, 20),
			Button(s, "Mute", "SuccessMuteButton", 120, 80, 20), Button(s, "Shop", "SuccessShopButton", -120, 80, 20) };
		Show(s, "Mute/VisualOff");
		Show(s, "Mute/VisualOn");
		sm.successStarParticles = Prefab("StarParticles");
		sm.successStarMaterial = Mat("successStar");

		// The three panels nested in SuccessMenu (next zone, zone unlocked and not enough stars)
		// start 1000 units up at z -30.
		Transform g = Make(s, "GoingToNextZone", 0, 1000, -30).transform;
		GoingToNextZone_Script next = g.gameObject.AddComponent<GoingToNextZone_Script>();
		Show(g, "UnlockedZone_Group/UnlockedZone");
		Make(g, "Text_Group");
		Show(g, "BG");
		next.zoneMaterials = new[] { Mat("zone2"), Mat("zone3"), Mat("zone4") };
		// Each script gets one curve object shared by all three of its fields.
		next.easeInOutElastic = next.sinCurve = next.scaleCurve = Curve();

		Transform u = Make(s, "ZoneUnlockedPopup", 0, 1000, -30).transform;
		ZoneUnlockedPopup_Script zu = u.gameObject.AddComponent<ZoneUnlockedPopup_Script>();
		zu.buttonTlist = new[] { Button(u, "Play", "PlayButton", 40, -60, 20), Button(u, "Cancel", "UnlockedCancelButton", -40, -60, 20) };
		Show(u, "UnlockedZone_Group/UnlockedZone");
		Label(u, "Text_Group/NewRoomUnlocked");
		Show(u, "BG");
		Show(u, "rays");
		zu.zoneMaterials = new[] { Mat("zone2"), Mat("zone3"), Mat("zone4") };
		zu.easeInOutElastic = zu.sinCurve = zu.scaleCurve = Curve();

		Transform n = Make(s, "NotEnoughStars", 0, 1000, -30).transform;
		NotEnoughStarsGroup_Script ns = n.gameObject.AddComponent<NotEnoughStarsGroup_Script>();
		ns.buttonTlist = new[] { Button(n, "UnlockNow", "UnlockNowButton", -60, -60, 20), Button(n, "LevelsMenu", "LevelsMenuButton", 0, -60, 20), Button(n, "Cancel", "NotEnoughCancelButton", 60, -60, 20) };
		Label(n, "Text_Group/NeedMoreStars");
		Label(n, "Text_Group/starsNeeded");
	}

	static void HudButton(Transform hud, string group, string name, float x, float y)
	{
		// The group sits at (x, y, 50); its button child below is 30 units across on layer 11 with
		// a BoxCollider.
		Make(hud, group, x, y, 50);
		Make(hud, group + "/" + name + "_Visual_Group");
		GameObject b = Make(hud, group + "/" + name + "_Button");
		b.transform.localScale = new Vector3(30, 30, 1);
		b.layer = 11;
		Add<BoxCollider>(b);
	}

	/// <summary>Three stars, the crate and the balloons in Objects_Group (they ride in their room
	/// while zoomed out); the spikes' pit, the teddy and the stand in the first room; the plate and
	/// the gate in the second, the hidden picture above it.</summary>
	static void LevelObjects(Transform room1, Transform room2)
	{
		// Objects_Group sits at the origin, so the positions below are world positions.
		Transform objects = GameObject.Find("Objects_Group").transform;
		Star(objects, "Star_1", -17, -4);
		Star(objects, "Star_2", 16, -4);
		// Star_1 lies over Part1's ground and Star_2 over Part2's; Star_3 is above the boy's
		// starting x.
		Star(objects, "Star_3", -23, -2.6f);

		GameObject crate = Make(objects, "Crate", 11, -3);
		crate.layer = 2;
		// The crate's collider centre is half a unit above its position.
		Add<BoxCollider>(crate).center = new Vector3(0, 0.5f, 0);
		Add<Rigidbody>(crate);
		crate.AddComponent<Crate_Script>();

		// a trigger for the characters, and solid for the crate
		GameObject spikes = Make(room1, "Spikes", -8, -6);
		spikes.layer = 12;
		spikes.transform.localScale = new Vector3(4, 1, 4);
		spikes.AddComponent<BoxCollider>().isTrigger = true;
		// The spikes get two BoxColliders, the trigger one and a solid one, on the same object.
		spikes.AddComponent<BoxCollider>();

		GameObject balloon = Prefab("Balloon");
		// Program counts objects with the "balloons" tag to report the balloons in a level.
		balloon.tag = "balloons";
		Add<CapsuleCollider>(balloon).isTrigger = true;
		Add<Rigidbody>(balloon);
		// The string's anchor point hangs one unit below the balloon.
		Make(balloon.transform, "visual_group/String/anchor_point", 0, -1);
		Show(balloon.transform, "visual_group/visual");
		Balloon_Script bs = balloon.AddComponent<Balloon_Script>();
		bs.particles = Prefab("BalloonParticles");
		Show(bs.particles.transform, "balloonParticles");
		// The stand sits at local (6, -4) in Part1, which is world x -14.
		GameObject stand = Make(room1, "Balloon_Stand", 6, -4);
		Add<BoxCollider>(stand).isTrigger = true;
		Balloon_Stand_Script st = stand.AddComponent<Balloon_Stand_Script>();
		st.balloonPrefab = balloon;
		st.balloonTextures = new[] { Tex("red"), Tex("blue"), Tex("green"), Tex("orange") };

		// The plate group sits at local (-1, -4.5) in Part2, which is world x 19.
		Transform plates = Make(room2, "Plate_Group", -1, -4.5f).transform;
		GameObject plate = Make(plates, "Plate/Button_Trigger");
		// This raises Plate, the trigger's parent, by 0.6; Make placed only the last part,
		// Button_Trigger.
		plate.transform.parent.localPosition = new Vector3(0, 0.6f, 0);
		Add<BoxCollider>(plate).isTrigger = true;
		Make(plates, "Plate/Button_Group");
		// Program reads this collider's enabled flag to report the gate as closed or open.
		Add<BoxCollider>(Make(plates, "Gate_Main_Group/gate_collider", 4, 2));
		Show(plates, "Gate_Main_Group/Gate_Scale_Group/Main_Gate");
		Show(plates, "Gate_Main_Group/Gate_Scale_Group/Lower_Glow");
		// The plate script is added only after Button_Group and the gate exist beside it.
		plate.AddComponent<Pressure_Plate_Script>();

		// The hidden picture is a root at (20, -1), above Part2's centre, on layer 16.
		GameObject picture = Root("Hidden_Picture", 20, -1);
		picture.layer = 16;
		picture.transform.localScale = new Vector3(2, 2, 1);
		Add<BoxCollider>(picture);
		Add<Renderer>(picture);
		JigsawImage_Script ji = picture.AddComponent<JigsawImage_Script>();
		ji.hudParticles = Prefab("HudParticles");
		ji.easeInOutElastic = ji.sinCurve = ji.scaleCurve = Curve();

		// The teddy sits at local (-5, -4) in Part1, which is world x -25.
		GameObject teddy = Make(room1, "Teddy", -5, -4);
		Add<BoxCollider>(teddy).isTrigger = true;
		teddy.AddComponent<Teddy_Collider_Script>();
	}

	static void Star(Transform objects, string name, float x, float y)
	{
		GameObject star = Make(objects, name, x, y);
		// Each star is a trigger collider carrying a Star_Script.
		Add<BoxCollider>(star).isTrigger = true;
		star.AddComponent<Star_Script>();
	}
}
