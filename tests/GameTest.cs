using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh engine, fresh game statics and an empty save, with the host's
/// scene list, and ends with no exception thrown by a script.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string prefsFile = Path.GetTempFileName();

	protected GameTest()
	{
		File.Delete(prefsFile);
		Restart();
	}

	/// <summary>The game starts again: a new engine and fresh statics, over the same save file.</summary>
	protected void Restart()
	{
		Engine.Reset();
		foreach (Type t in typeof(GameControler_Script).Assembly.GetTypes())
			ResetStatics(t);
		foreach (Type t in new[] { typeof(AnalyticsManager), typeof(InvDatabase), typeof(AndroidDialogAndToastBinding) })
			ResetStatics(t);
		InterstitialAds.Reset();
		VideoAds.Reset();
		BillingPlugin.Reset();
		UnityEngine.Random.InitState(7);
		GameControler_Script.onlineFileURL = "http://127.0.0.1:9/online.txt";
		PlayerPrefs.path = prefsFile;
		PlayerPrefs.Reload();
		Scenes.Register();
	}

	static readonly Dictionary<FieldInfo, object> initial = new Dictionary<FieldInfo, object>();

	/// <summary>Puts every static field back to the value it had before the first test (lists are emptied).</summary>
	static void ResetStatics(Type t)
	{
		if (t.IsGenericTypeDefinition || t.Name.Contains("<")) return;
		foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		{
			if (f.IsLiteral) continue;
			object now = f.GetValue(null), first;
			if (!initial.TryGetValue(f, out first)) initial[f] = first = Copy(now);
			if (f.IsInitOnly) { if (now is IList && !(now is Array)) ((IList)now).Clear(); }
			else f.SetValue(null, Copy(first));
		}
	}

	static object Copy(object value)
	{
		Array a = value as Array;
		if (a == null) return value;
		a = (Array)a.Clone();
		MethodInfo clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		for (int i = 0; i < a.Length; i++)
			if (a.GetValue(i) != null && !a.GetType().GetElementType().IsValueType && !(a.GetValue(i) is string)) a.SetValue(clone.Invoke(a.GetValue(i), null), i);
		return a;
	}

	public virtual void Dispose()
	{
		File.Delete(prefsFile);
		Assert.Empty(Engine.errors);
	}

	protected static GameObject Find(string path) { return GameObject.Find(path); }
	protected static T Get<T>(string path) where T : Component { return GameObject.Find(path).GetComponent<T>(); }

	/// <summary>Mouse down and up over the object, as seen by the camera at cameraPath.</summary>
	protected static void Tap(string path, string cameraPath = "Main Camera")
	{
		Vector3 p = Find(cameraPath).camera.WorldToScreenPoint(Find(path).transform.position);
		Input.MouseDown(p);
		Engine.Frame();
		Input.MouseUp(p);
		Engine.Frame();
	}

	/// <summary>A finger on a HUD button for one frame, then lifted.</summary>
	protected static void Touch(string path)
	{
		Input.SetTouches(Find("HUD_Camera").camera.WorldToScreenPoint(Find(path).transform.position));
		Engine.Frame();
		Input.SetTouches();
		Engine.Frames(2);
	}

	protected static void Key(KeyCode key)
	{
		Input.PressKey(key);
		Engine.Frame();
	}

	/// <summary>The menu as the game starts it; skipPicker saves a language chosen earlier.</summary>
	protected static void StartMenu(bool skipPicker = true)
	{
		if (skipPicker) { PlayerPrefs.SetInt("firsttimeGameOpened", 0); PlayerPrefs.Save(); }
		Engine.LoadScene(Scenes.Menu);
		Engine.Frames(3);
	}

	/// <summary>Puts the object at the target's x and at y (a character on the ground by default)
	/// and runs a frame, in which the engine sends the trigger and collision messages.</summary>
	protected static void PutAt(string mover, string target, float y = -4.5f)
	{
		Find(mover).transform.position = new Vector3(Find(target).transform.position.x, y, 0);
		Engine.Frame();
	}

	/// <summary>Both characters step onto their marks at the gate, which starts the level's success.</summary>
	protected static void ReachGate()
	{
		PutAt("Boy", "centerPositionForBoy");
		PutAt("Girl", "centerPositionForGirl");
	}

	/// <summary>A level scene with its help slides tapped away.</summary>
	protected static void StartLevel(int zone, int level)
	{
		Engine.LoadScene("Level_" + zone + "_" + level);
		SkipHelp();
	}

	/// <summary>Taps the level's help slides away.</summary>
	protected static void SkipHelp()
	{
		Engine.Frames(2);
		Input.MouseUp(Vector3.zero);
		Engine.Frame();
		Input.MouseUp(Vector3.zero);
		Engine.Frames(40);
	}
}
