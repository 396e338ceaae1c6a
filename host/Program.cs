// The start: does the engine's part for the game. It loads the menu scene, runs frames, feeds
// the player's input and prints what the game did and what the outside stand-ins were asked to do.
// No game logic lives here.
//
//   dotnet run --project host -- [--fresh] ["command" ...]
//
// Commands (one per argument, or one per line on standard input when there are none):
//   tap [object path]            a tap on the object (e.g. "tap MainShop/ShopButton"), or on the screen
//   touch <object path> [secs]   a finger on the object, held that long (one frame by default), then lifted
//   drag <object path> <dx> <dy> the mouse pressed on the object, moved by dx, dy pixels, released
//   key <key>                    a key press (Escape, Return, LeftArrow, ...)
//   dialog <positive|negative|neutral>  presses that button of the native dialog on screen
//   wait <seconds>               lets the game run
//   show                         prints the whole state, not only what changed
// tap, touch and drag reach only an object whose point is on the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	static Dictionary<string, string> shown = new Dictionary<string, string>();
	static readonly Dictionary<string, int> seen = new Dictionary<string, int>();
	static readonly string[] popups = { "ShopScreen", "WatchVideoAd", "SettingsScreen", "LanguageSelect", "BatchOffer", "ExitGame", "RemoveAds" };
	static readonly string[] panels = { "PauseScreen", "pause", "SuccessMenu", "success", "ZoneUnlockedPopup", "zone unlocked", "GoingToNextZone", "next zone", "NotEnoughStars", "not enough stars" };
	static readonly string[] levelState = { "character", "boy", "girl", "view", "room ", "balloons", "plate's gate", "stars", "picture", "paused", "level finished" };
	static readonly string[] views = { "zoomed in", "zooming out", "zoomed out", "zooming in" };
	/// <summary>A blank placeholder picture (1x1 white PNG) for every wallpaper the jigsaw asks for.</summary>
	const string blankPicture = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAACklEQVR4nGP4DwABAQEAsTj2FAAAAABJRU5ErkJggg==";

	public static int Main(string[] args)
	{
		Engine.Reset();
		Scenes.Register();
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "game-host-prefs.txt");
		if (args.Contains("--fresh")) File.Delete(PlayerPrefs.path);
		PlayerPrefs.Reload();
		AndroidDialogAndToastBinding.galleryFolder = Path.Combine(Path.GetTempPath(), "game-host-gallery");

		// The game's web server, here: its online file says category B (ads on) and where to rate,
		// and the wallpapers are blank pictures. The wallpaper host is reached through HTTP_PROXY.
		string site = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "game-host-site")).FullName;
		File.WriteAllText(Path.Combine(site, "online_file.txt"), "B\n1.0\nhttp://rate.example/game\n");
		Directory.CreateDirectory(Path.Combine(site, "LT_Data"));
		foreach (string size in new[] { "640x960", "640x1136", "768x1024", "1536x2048" })
			for (int zone = 1; zone <= 4; zone++)
				File.WriteAllBytes(Path.Combine(site, "LT_Data", "wallpaper_" + size + "_" + zone), Convert.FromBase64String(blankPicture));
		using (FileServer server = new FileServer(site))
		{
			GameControler_Script.onlineFileURL = server.Url + "online_file.txt";
			Environment.SetEnvironmentVariable("HTTP_PROXY", server.Url);
			Engine.LoadScene(Scenes.Menu);
			Run("wait 0.5");
			IEnumerable<string> commands = args.Where(a => a != "--fresh");
			if (!commands.Any()) commands = ReadLines();
			foreach (string command in commands)
				if (!Run(command)) break;
		}
		return Engine.errors.Count == 0 ? 0 : 1;
	}

	static IEnumerable<string> ReadLines()
	{
		string line;
		while ((line = Console.ReadLine()) != null) yield return line;
	}

	/// <summary>Runs one command and reports; false once the game has quit.</summary>
	static bool Run(string command)
	{
		string[] words = command.Trim().Split(new[] { ' ' }, 2);
		string argument = words.Length > 1 ? words[1].Trim() : "";
		string[] parts = argument.Split(' ');
		Console.WriteLine("> " + command.Trim());
		switch (words[0])
		{
			case "tap":
				GameObject target = argument == "" ? null : Shown(argument);
				if (argument != "" && target == null) return true;
				Vector3 p = target == null ? new Vector3(Screen.width / 2, Screen.height / 2, 0) : ScreenPoint(target);
				Input.MouseDown(p);
				Engine.Frame();
				Input.MouseUp(p);
				Engine.Frames(10);
				break;
			case "touch":
				float seconds = 0f;
				bool held = parts.Length > 1 && float.TryParse(parts[parts.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds);
				GameObject finger = Shown(held ? string.Join(" ", parts.Take(parts.Length - 1)) : argument);
				if (finger == null) return true;
				Input.SetTouches(ScreenPoint(finger));
				if (held) Engine.RunFor(seconds);
				else Engine.Frame();
				Input.SetTouches();
				Engine.Frames(10);
				break;
			case "drag":
				GameObject dragged = parts.Length < 3 ? null : Shown(string.Join(" ", parts.Take(parts.Length - 2)));
				if (dragged == null) return true;
				Vector3 from = ScreenPoint(dragged);
				Vector3 by = new Vector3(float.Parse(parts[parts.Length - 2], CultureInfo.InvariantCulture), float.Parse(parts[parts.Length - 1], CultureInfo.InvariantCulture), 0);
				Input.MouseDown(from);
				Engine.Frame();
				for (int i = 1; i <= 10; i++) { Input.mousePosition = from + by * (i / 10f); Engine.Frame(); }
				Input.MouseUp(from + by);
				Engine.Frames(10);
				break;
			case "dialog":
				int button = Array.IndexOf(new[] { "positive", "negative", "neutral" }, argument);
				if (AndroidDialogAndToastBinding.instance.dialog == null || button < 0) { Console.WriteLine("  no such dialog button is shown"); return true; }
				AndroidDialogAndToastBinding.instance.Press(button);
				Engine.Frames(10);
				break;
			case "key":
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), argument));
				Engine.Frames(10);
				break;
			case "wait":
				Engine.RunFor(float.Parse(argument, CultureInfo.InvariantCulture));
				break;
			case "show":
				shown.Clear();
				break;
			default:
				Console.WriteLine("  commands: tap [path], touch <path> [seconds], drag <path> <dx> <dy>, key <key>, dialog <positive|negative|neutral>, wait <seconds>, show");
				return true;
		}
		Report();
		if (!Application.quitRequested) return true;
		Console.WriteLine("  the game quit");
		return false;
	}

	/// <summary>The object a finger can reach: found by name and on the screen.</summary>
	static GameObject Shown(string path)
	{
		GameObject go = Shows(path);
		if (go == null) Console.WriteLine("  no object " + path + " is shown");
		return go;
	}

	static Vector3 ScreenPoint(GameObject go) { return CameraFor(go).WorldToScreenPoint(go.transform.position); }

	static Camera CameraFor(GameObject go)
	{
		string cam = go.transform.root.name == "HUD_Main_Group" ? "HUD_Camera" : GameObject.Find("Main Camera") != null ? "Main Camera" : "Camera";
		return GameObject.Find(cam).camera;
	}

	/// <summary>Prints what changed: the scene and screen, the popups open, the settings, and the
	/// texts of the labels on screen.</summary>
	static void Report()
	{
		Dictionary<string, string> now = new Dictionary<string, string>();
		now["scene"] = Application.loadedLevelName;
		if (Application.loadedLevelName == Scenes.Menu) now["screen"] = MenuSelect_Script.screenToLoad.ToString();
		foreach (string popup in popups)
			if (Shows(popup + "(Clone)") != null) now["popup " + popup] = "open";
		if (Application.loadedLevelName == Scenes.Menu && MenuSelect_Script.screenToLoad == Screens.levelSelectScreen)
		{
			Level[][] zones = { GameControler_Script.levelsZone1, GameControler_Script.levelsZone2, GameControler_Script.levelsZone3, GameControler_Script.levelsZoneHard1 };
			Level[] levels = zones[LevelSelectScreen_Script.selectedZone - 1];
			now["levels open in zone " + LevelSelectScreen_Script.selectedZone] = string.Join(" ", Enumerable.Range(1, levels.Length).Where(i => levels[i - 1].unlockedFlag));
		}
		// The zone page in view, from the zones group's position: one page every 21.5 units.
		if (Application.loadedLevelName == Scenes.Menu && MenuSelect_Script.screenToLoad == Screens.ZoneSelectScreen)
			now["zone in view"] = "" + (Mathf.RoundToInt(-GameObject.Find("ZoneSelectZonesGroup/Visual_Group").transform.localPosition.x / 21.5f) + 1);
		if (Application.loadedLevelName == Scenes.Menu && MenuSelect_Script.screenToLoad == Screens.JigsawScreen)
		{
			string[] cells = Enumerable.Repeat("-", 12).ToArray();
			Piece[] pieces = GameObject.Find("MenuGroup/JigsawScreen").GetComponent<Jigsaw_Script>().allPieces;
			for (int i = 0; pieces != null && i < pieces.Length; i++) cells[pieces[i].index - 1] = "" + (i + 1);
			now["jigsaw"] = string.Join(" / ", Enumerable.Range(0, 3).Select(row => string.Join(" ", cells.Skip(4 * row).Take(4))));
		}
		if (Application.loadedLevelName != Scenes.Menu && InGame_Script.instance)
		{
			now["character"] = InGame_Script.currentCharacter.name;
			now["boy"] = Place(InGame_Script.instance.boyTransform);
			now["girl"] = Place(InGame_Script.instance.girlTransform);
			now["view"] = views[Camera_Script.cameraState / 10 - 1];
			foreach (Transform room in GameObject.Find("Level_Parts_Group").transform) now["room " + room.name] = Place(room);
			now["balloons"] = "" + GameObject.FindGameObjectsWithTag("balloons").Length;
			GameObject gate = GameObject.Find("Plate_Group/Gate_Main_Group/gate_collider");
			if (gate != null) now["plate's gate"] = gate.collider.enabled ? "closed" : "open";
			now["stars"] = "" + InGame_Script.starsCollected;
			now["picture"] = JigsawImage_Script.imageCollectedInThisLevel ? "collected" : "not collected";
			now["paused"] = InGame_Script.gamePaused ? "yes" : "no";
			now["level finished"] = InGame_Script.levelSuccess ? "yes" : "no";
			for (int i = 0; i < panels.Length; i += 2)
				if (Shows(panels[i]) != null) now["panel " + panels[i + 1]] = "shown";
		}
		now["music"] = GameControler_Script.musicEnabled ? "on" : "off";
		now["sound"] = GameControler_Script.soundEnabled ? "on" : "off";
		now["quality"] = "" + GameControler_Script.qualitySetting;
		now["language"] = "" + GameControler_Script.currentLanugage;
		now["zones open"] = string.Join(" ", new[] { GameControler_Script.levelsZone1, GameControler_Script.levelsZone2, GameControler_Script.levelsZone3, GameControler_Script.levelsZoneHard1 }
			.Select((zone, i) => zone[0].unlockedFlag ? "" + (i + 1) : null).Where(z => z != null));
		string[] dialog = AndroidDialogAndToastBinding.instance.dialog;
		if (dialog != null) now["dialog"] = dialog[0] + " / " + dialog[1] + " / buttons: " + dialog[2] + ", " + dialog[3] + ", " + dialog[4];
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType(typeof(UILabel)))
			if (label.text != "" && OnScreen(label.gameObject)) now["label " + PathOf(label.transform)] = label.text;
		foreach (KeyValuePair<string, string> kv in now)
			if (!shown.ContainsKey(kv.Key) || shown[kv.Key] != kv.Value) Console.WriteLine("  " + kv.Key + ": " + kv.Value);
		foreach (string gone in shown.Keys.Where(k => !now.ContainsKey(k) && !k.StartsWith("label") && !levelState.Any(k.StartsWith))) Console.WriteLine("  " + gone + ": gone");
		Recorded("page opened", Application.openedURLs);
		Recorded("dashboard shown", Social.dashboards);
		Recorded("score reported", Social.scores);
		Recorded("achievement reported", Social.achievements);
		Recorded("movie played", Handheld.moviesPlayed);
		Recorded("interstitial shown", InterstitialAds.shown);
		Recorded("video shown", VideoAds.shown);
		Recorded("store call", BillingPlugin.calls);
		Recorded("store answer", BillingPlugin.answers);
		Recorded("stored in the gallery", AndroidDialogAndToastBinding.stored);
		foreach (Exception e in Engine.errors) Console.WriteLine("  error: " + e.Message);
		Engine.errors.Clear();
		shown = now;
	}

	/// <summary>Prints what the stand-in recorded since the last report.</summary>
	static void Recorded(string what, List<string> records)
	{
		int from;
		seen.TryGetValue(what, out from);
		for (int i = from; i < records.Count; i++) Console.WriteLine("  " + what + ": " + records[i]);
		seen[what] = records.Count;
	}

	static string Place(Transform t) { return string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0})", t.position.x, t.position.y); }

	/// <summary>The active object found by name, when it is on screen; else null.</summary>
	static GameObject Shows(string name)
	{
		GameObject go = GameObject.Find(name);
		return go != null && OnScreen(go) ? go : null;
	}

	static bool OnScreen(GameObject go)
	{
		Vector3 p = CameraFor(go).WorldToScreenPoint(go.transform.position);
		return p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
	}

	static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }
}
