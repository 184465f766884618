// Stand-in for the Twitter posting plug-in, behaving as if the Twitter app is missing: the message
// is recorded and nothing opens, so the game never pauses for the hand-off.
using System.Collections.Generic;

public class TwitterManager {

	public static List<string> postedMessages = new List<string>();

	public static void postMessage (string message) {
		postedMessages.Add(message);
	}
}
