// Stand-in for the Flurry analytics Android plugin: events are written to the log.
using System.Collections.Generic;
using UnityEngine;

public static class FlurryAndroid
{
	public static void logEvent(string eventName)
	{
		Debug.Log("Flurry: " + eventName);
	}

	public static void logEvent(string eventName, bool isTimed)
	{
		Debug.Log("Flurry: " + eventName + (isTimed ? " (timed)" : ""));
	}

	public static void logEvent(string eventName, Dictionary<string, string> parameters)
	{
		if (parameters == null)
		{
			logEvent(eventName);
			return;
		}
		List<string> pairs = new List<string>();
		foreach (KeyValuePair<string, string> pair in parameters)
		{
			pairs.Add(pair.Key + "=" + pair.Value);
		}
		Debug.Log("Flurry: " + eventName + " {" + string.Join(", ", pairs) + "}");
	}

	/// <summary>
	/// No timer runs here, so no duration is recorded, unlike Flurry's timed events.
	/// </summary>
	public static void endTimedEvent(string eventName)
	{
		Debug.Log("Flurry: end " + eventName);
	}
}
