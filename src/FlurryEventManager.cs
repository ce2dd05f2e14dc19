/*
 * Sends analytics events to Flurry on Android; the three-argument overload first wraps its single
 * parameter name and value in a new dictionary.
 */
using System.Collections.Generic;

public static class FlurryEventManager
{
	public static void LogEvent(string eventName, Dictionary<string, string> parameters = null)
	{
		FlurryAndroid.logEvent(eventName, parameters);
	}

	public static void LogEvent(string eventName, string paramName, string paramValue)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add(paramName, paramValue);
		FlurryAndroid.logEvent(eventName, parameters);
	}
}
