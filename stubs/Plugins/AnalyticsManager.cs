// Stand-in for the analytics service's plugin (an outside service): logEvent records the event
// and its parameters and logs it; nothing is sent anywhere.
using System.Collections.Generic;
using UnityEngine;

public static class AnalyticsManager
{
	public static readonly List<string> events = new List<string>();

	public static void logEvent(string eventName)
	{
		events.Add(eventName);
		Debug.Log("Analytics: " + eventName);
	}

	public static void logEvent(string eventName, Dictionary<string, string> parameters)
	{
		List<string> pairs = new List<string>();
		foreach (KeyValuePair<string, string> kv in parameters) pairs.Add(kv.Key.Trim() + "=" + kv.Value);
		logEvent(eventName + " {" + string.Join(", ", pairs) + "}");
	}
}
