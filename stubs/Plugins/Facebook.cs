// Stand-in for the Facebook posting plug-in: records each message it is asked to post.
using System.Collections.Generic;

public class FacebookManager {

	public static FacebookManager instance = new FacebookManager();

	public List<string> postedMessages = new List<string>();

	public void postMessage (string message, object completionHandler = null) {
		postedMessages.Add(message);
	}
}
