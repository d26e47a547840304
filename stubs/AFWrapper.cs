// Stand-in for the analytics wrapper (AFWrapper): records and prints each event; nothing is sent.
using System;
using System.Collections.Generic;

public static class AFWrapper
{
	internal static readonly List<string> events = new List<string>();

	public static void TrackEvent(string eventName, string eventValue)
	{
		events.Add(eventName);
		Console.WriteLine("Analytics event: " + eventName + " = " + eventValue);
	}

	internal static void Reset() => events.Clear();
}
