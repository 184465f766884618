// Stand-in for the Flurry analytics plug-in: records the events it is asked to log.
using System.Collections.Generic;

public static class FlurryAnalytics {

	/// <summary>
	/// Each logged event's name and parameters (empty when it has none), oldest first.
	/// </summary>
	public static List<KeyValuePair<string, Dictionary<string, string>>> events = new List<KeyValuePair<string, Dictionary<string, string>>>();

	public static void logEvent(string eventName, bool isTimed) {
		logEventWithParameters(eventName, new Dictionary<string, string>(), isTimed);
	}

	public static void logEventWithParameters(string eventName, Dictionary<string, string> parameters, bool isTimed) {
		events.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, parameters));
	}
}
