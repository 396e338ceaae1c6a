// Stand-ins for the two ad networks' plugins (ad services, not rebuilt): interstitials and
// "more apps" pages by location, and rewarded video by zone. Caching a location makes it
// available and showing records it; a video shows and, at the next frame, reports finished to
// the callback the game gave it.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class InterstitialAds
{
	public static readonly HashSet<string> cached = new HashSet<string>();
	public static readonly List<string> shown = new List<string>();

	public static void Cache(string location) { cached.Add(location); }
	public static bool HasCached(string location) { return cached.Contains(location); }
	public static void Show(string location)
	{
		shown.Add(location);
		cached.Remove(location);
	}
	public static void Reset() { cached.Clear(); shown.Clear(); }
}

public static class VideoAds
{
	/// <summary>Host side: zones with no video to show.</summary>
	public static readonly HashSet<string> withdrawn = new HashSet<string>();
	public static readonly List<string> shown = new List<string>();

	public static bool IsAvailable(string zoneId) { return !withdrawn.Contains(zoneId); }
	public static void Show(string zoneId, Action<bool> onFinished)
	{
		bool play = IsAvailable(zoneId);
		if (play) shown.Add(zoneId);
		Engine.Post(() => onFinished(play));
	}
	public static void Reset() { withdrawn.Clear(); shown.Clear(); }
}
