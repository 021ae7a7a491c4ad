// Stand-in for the Flurry analytics plug-in for Android (FlurryAndroid), called by FlurryLogHelper:
// sessions and events are kept in a record (for the Host and tests to read) and logged.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FlurryAndroid
{
	/// <summary>Every session start/end and event, as one line each, in order.</summary>
	public static List<string> Events = new List<string>();

	public static void onStartSession(string apiKey)
	{
		Record("session start");
	}

	public static void onEndSession()
	{
		Record("session end");
	}

	public static void logEvent(string eventName)
	{
		Record("event " + eventName);
	}

	public static void logEvent(string eventName, Dictionary<string, string> parameters)
	{
		Record("event " + eventName + " {" + string.Join(", ", parameters.Select(kv => kv.Key + "=" + kv.Value)) + "}");
	}

	static void Record(string line)
	{
		Events.Add(line);
		Debug.Log("Flurry: " + line);
	}
}
