// Stand-in for the Unity engine's application services (UnityEngine): scene loading, logging,
// PlayerPrefs on a file, Resources from a folder, WWW over real HTTP, and plain records of what
// was asked of a device or a service (quit, URLs, movies, quality, game services).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum RuntimePlatform { Android, IPhonePlayer }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

	public sealed class WaitForSeconds { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForEndOfFrame { }

	public static class Application
	{
		/// <summary>Always false: the scripts' editor branches fake purchases and ads.</summary>
		public static bool isEditor { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		public static int targetFrameRate { get; set; }
		/// <summary>Host side: the scene names in build order.</summary>
		public static string[] sceneNames = new string[0];
		public static bool quitRequested;
		public static readonly List<string> openedURLs = new List<string>();

		/// <summary>Takes effect at the end of the frame: every object not kept is destroyed, then the
		/// scene's builder runs.</summary>
		public static void LoadLevel(int index) { LoadLevel(sceneNames[index]); }
		public static void LoadLevel(string name) { Engine.RequestLevel(name); }
		public static void Quit() { quitRequested = true; }
		public static void OpenURL(string url) { openedURLs.Add(url); }
		internal static void Reset() { loadedLevel = 0; loadedLevelName = ""; sceneNames = new string[0]; quitRequested = false; openedURLs.Clear(); }
	}

	public static class Debug
	{
		public static readonly List<string> logs = new List<string>();
		/// <summary>Host side: also write the log to the console.</summary>
		public static bool echo;
		public static void Log(object message) { Write("" + message); }
		public static void LogWarning(object message) { Write("Warning: " + message); }
		public static void LogError(object message) { Write("Error: " + message); }
		static void Write(string line) { logs.Add(line); if (echo) Console.Error.WriteLine(line); }
	}

	public static class QualitySettings
	{
		internal static int level;
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
	}

	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

	/// <summary>A device: the movie is recorded as played and the call returns.</summary>
	public static class Handheld
	{
		public static readonly List<string> moviesPlayed = new List<string>();
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			moviesPlayed.Add(path);
			return true;
		}
	}

	/// <summary>Game services (a sign-in service): records what was reported and which dashboard was asked for.</summary>
	public static class Social
	{
		public static readonly List<string> scores = new List<string>();
		public static readonly List<string> achievements = new List<string>();
		public static readonly List<string> dashboards = new List<string>();
		public static void ReportScore(long score, string board, Action<bool> callback) { scores.Add(board + "=" + score); if (callback != null) callback(true); }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { achievements.Add(achievementID); if (callback != null) callback(true); }
		public static void ShowAchievementsUI() { dashboards.Add("achievements"); }
		public static void ShowLeaderboardUI() { dashboards.Add("leaderboards"); }
		internal static void Reset() { scores.Clear(); achievements.Clear(); dashboards.Clear(); }
	}

	/// <summary>Keeps its values in a file whose path the host sets (in memory when unset).</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();
		public static string path;

		public static int GetInt(string key, int defaultValue) { string v; return values.TryGetValue(key, out v) ? int.Parse(v) : defaultValue; }
		public static float GetFloat(string key, float defaultValue) { string v; return values.TryGetValue(key, out v) ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : defaultValue; }
		public static string GetString(string key, string defaultValue) { string v; return values.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value.ToString(); }
		public static void SetFloat(string key, float value) { values[key] = value.ToString(System.Globalization.CultureInfo.InvariantCulture); }
		public static void SetString(string key, string value) { values[key] = value; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteAll() { values.Clear(); }
		public static void Save()
		{
			if (path == null) return;
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, string> kv in values)
				sb.Append(Uri.EscapeDataString(kv.Key)).Append('\t').Append(Uri.EscapeDataString(kv.Value)).Append('\n');
			File.WriteAllText(path, sb.ToString());
		}
		/// <summary>Host side: forgets what is in memory and reads the file again (a restart).</summary>
		public static void Reload()
		{
			values.Clear();
			if (path == null || !File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] kv = line.Split('\t');
				if (kv.Length == 2) values[Uri.UnescapeDataString(kv[0])] = Uri.UnescapeDataString(kv[1]);
			}
		}
		internal static void Reset() { values.Clear(); path = null; }
	}

	/// <summary>Reads text assets from the Resources folder beside the running program.</summary>
	public static class Resources
	{
		public static Object Load(string path)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
			foreach (string ext in new[] { ".csv", ".txt", "" })
				if (File.Exists(Path.Combine(dir, path + ext)))
					return new TextAsset { name = path, text = File.ReadAllText(Path.Combine(dir, path + ext)) };
			return null;
		}
	}

	/// <summary>A real HTTP GET; it honours the HTTP_PROXY setting.</summary>
	public sealed class WWW : IDisposable
	{
		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		readonly Task task;
		byte[] data;
		string failure;

		public WWW(string url)
		{
			task = Task.Run(async () =>
			{
				try
				{
					HttpClientHandler handler = new HttpClientHandler();
					string proxy = Environment.GetEnvironmentVariable("HTTP_PROXY") ?? Environment.GetEnvironmentVariable("http_proxy");
					handler.Proxy = string.IsNullOrEmpty(proxy) ? null : new WebProxy(proxy);
					handler.UseProxy = handler.Proxy != null;
					using (HttpClient client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(20) })
					{
						HttpResponseMessage response = await client.GetAsync(url, cancel.Token);
						if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
						else data = await response.Content.ReadAsByteArrayAsync();
					}
				}
				catch (Exception e) { failure = e.Message; }
			});
		}
		public bool isDone { get { return task.IsCompleted; } }
		public string error { get { return isDone ? failure : null; } }
		public byte[] bytes { get { return data; } }
		public string text { get { return data == null ? "" : Encoding.UTF8.GetString(data); } }
		public Texture2D texture { get { return new Texture2D(data ?? new byte[0]); } }
		public void Dispose() { cancel.Cancel(); }
	}
}
