// The start: does the engine's part for the game's menu. It loads the menu scene, runs frames and
// feeds the player's input, given as commands in the arguments or on standard input, and prints
// what the game did.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		Engine.Reset();
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "game-host-prefs.txt");
		PlayerPrefs.Reload();
		Scenes.Register();
		Engine.LoadScene(Scenes.Menu);
		Engine.Frames(5);
		Console.WriteLine(Describe());
		return 0;
	}

	static string Describe() { return "screen: " + MenuSelect_Script.screenToLoad; }
}
