// The start: does the engine's part for the game's menu. It loads the menu scene, runs frames,
// feeds the player's input and prints what the game did. No game logic lives here.
//
//   dotnet run --project host -- [--fresh] ["command" ...]
//
// Commands (one per argument, or one per line on standard input when there are none):
//   tap [object path]   a tap on the object (e.g. "tap MainShop/ShopButton"), or on the screen
//   key <key>           a key press (Escape, Return, LeftArrow, ...)
//   wait <seconds>      lets the game run
//   show                prints the whole state, not only what changed
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	static Dictionary<string, string> shown = new Dictionary<string, string>();

	public static int Main(string[] args)
	{
		Engine.Reset();
		Scenes.Register();
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "game-host-prefs.txt");
		if (args.Contains("--fresh")) File.Delete(PlayerPrefs.path);
		PlayerPrefs.Reload();
		AndroidDialogAndToastBinding.galleryFolder = Path.Combine(Path.GetTempPath(), "game-host-gallery");

		// The game's web server, here: its online file says category B (ads on) and where to rate.
		string site = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "game-host-site")).FullName;
		File.WriteAllText(Path.Combine(site, "online_file.txt"), "B\n1.0\nhttp://rate.example/game\n");
		using (FileServer server = new FileServer(site))
		{
			GameControler_Script.onlineFileURL = server.Url + "online_file.txt";
			Engine.LoadScene(Scenes.Menu);
			Run("wait 0.5");
			IEnumerable<string> commands = args.Where(a => a != "--fresh");
			if (!commands.Any()) commands = ReadLines();
			foreach (string command in commands) Run(command);
		}
		return Engine.errors.Count == 0 ? 0 : 1;
	}

	static IEnumerable<string> ReadLines()
	{
		string line;
		while ((line = Console.ReadLine()) != null) yield return line;
	}

	static void Run(string command)
	{
		string[] words = command.Trim().Split(new[] { ' ' }, 2);
		string argument = words.Length > 1 ? words[1].Trim() : "";
		Console.WriteLine("> " + command.Trim());
		switch (words[0])
		{
			case "tap":
				GameObject target = argument == "" ? null : GameObject.Find(argument);
				if (argument != "" && target == null) { Console.WriteLine("  no object " + argument + " is shown"); return; }
				Vector3 p = target == null ? new Vector3(Screen.width / 2, Screen.height / 2, 0) : CameraFor(target).WorldToScreenPoint(target.transform.position);
				Input.MouseDown(p);
				Engine.Frame();
				Input.MouseUp(p);
				Engine.Frames(10);
				break;
			case "key":
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), argument));
				Engine.Frames(10);
				break;
			case "wait":
				Engine.RunFor(float.Parse(argument, System.Globalization.CultureInfo.InvariantCulture));
				break;
			case "show":
				shown.Clear();
				break;
			default:
				Console.WriteLine("  commands: tap [path], key <key>, wait <seconds>, show");
				return;
		}
		Report();
	}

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
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Select(t => ((Transform)t).gameObject))
			if (go.transform.parent == null && go.name.EndsWith("(Clone)") && go.transform.position.x < 500 && !go.name.StartsWith("WhiteAlphaFlash") && !go.name.StartsWith("Highlighter"))
				now["popup " + go.name.Replace("(Clone)", "")] = "open";
		if (Application.loadedLevelName == Scenes.Menu && MenuSelect_Script.screenToLoad == Screens.levelSelectScreen)
		{
			Level[][] zones = { GameControler_Script.levelsZone1, GameControler_Script.levelsZone2, GameControler_Script.levelsZone3, GameControler_Script.levelsZoneHard1 };
			Level[] levels = zones[LevelSelectScreen_Script.selectedZone - 1];
			now["levels open in zone " + LevelSelectScreen_Script.selectedZone] = string.Join(" ", Enumerable.Range(1, levels.Length).Where(i => levels[i - 1].unlockedFlag));
		}
		now["music"] = GameControler_Script.musicEnabled ? "on" : "off";
		now["sound"] = GameControler_Script.soundEnabled ? "on" : "off";
		now["quality"] = "" + GameControler_Script.qualitySetting;
		now["language"] = "" + GameControler_Script.currentLanugage;
		now["zones open"] = string.Join(" ", new[] { GameControler_Script.levelsZone1, GameControler_Script.levelsZone2, GameControler_Script.levelsZone3, GameControler_Script.levelsZoneHard1 }
			.Select((zone, i) => zone[0].unlockedFlag ? "" + (i + 1) : null).Where(z => z != null));
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType(typeof(UILabel)))
			if (label.text != "" && OnScreen(label.gameObject)) now["label " + PathOf(label.transform)] = label.text;
		foreach (KeyValuePair<string, string> kv in now)
			if (!shown.ContainsKey(kv.Key) || shown[kv.Key] != kv.Value) Console.WriteLine("  " + kv.Key + ": " + kv.Value);
		foreach (string gone in shown.Keys.Where(k => !now.ContainsKey(k) && !k.StartsWith("label"))) Console.WriteLine("  " + gone + ": gone");
		foreach (Exception e in Engine.errors) Console.WriteLine("  error: " + e.Message);
		Engine.errors.Clear();
		shown = now;
	}

	static bool OnScreen(GameObject go)
	{
		Vector3 p = CameraFor(go).WorldToScreenPoint(go.transform.position);
		return p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
	}

	static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }
}
