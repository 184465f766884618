using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;

/// <summary>
/// The host program: registers the scenes, loads "Menus", then runs commands from standard input,
/// one a line, until its end: tap NAME, swipe X1,Y1 X2,Y2 ..., wait SECONDS, show, load SCENE.
/// Addresses the game opens are printed as they open.
/// Optional arguments: the game server's address, then the player's id and country, then the
/// player's full name (settings that the fragment has no screen to set, but the country).
/// </summary>
public static class Program {
	public static void Main(string[] args) {
		if (args.Length > 0) {
			AppConfig.serverUrl = args[0];
		}
		if (args.Length > 2) {
			SettingsStore.storeSetting(SettingsIds.playerId, int.Parse(args[1]));
			SettingsStore.storeSetting(SettingsIds.country, args[2]);
		}
		if (args.Length > 3) {
			SettingsStore.storeSetting(SettingsIds.playerFullName, args[3]);
		}
		Scenes.register();
		EngineHost.loadScene("Menus");
		EngineHost.step();
		string line;
		while ((line = Console.ReadLine()) != null) {
			string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) {
				continue;
			}
			int opened = Application.openedUrls.Count;
			int facebookPosts = FacebookManager.instance.postedMessages.Count;
			int twitterPosts = TwitterManager.postedMessages.Count;
			try {
				run(words[0], words.Length > 1 ? words[1].Trim() : "");
			} catch (Exception e) {
				Console.WriteLine(words[0] + ": " + e.Message);
			}
			// The addresses the game opened, which a device would show in its browser.
			foreach (string url in Application.openedUrls.Skip(opened)) {
				Console.WriteLine("opened " + url);
			}
			// The messages posted through the social plug-ins.
			foreach (string message in FacebookManager.instance.postedMessages.Skip(facebookPosts)) {
				Console.WriteLine("facebook: " + message);
			}
			foreach (string message in TwitterManager.postedMessages.Skip(twitterPosts)) {
				Console.WriteLine("twitter: " + message);
			}
		}
	}

	private static void run(string command, string argument) {
		switch (command) {
		case "tap":
			EngineHost.tap(argument);
			break;
		case "swipe":
			string[] pairs = argument.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			Vector2[] points = new Vector2[pairs.Length];
			for (int i = 0; i < pairs.Length; i++) {
				string[] xy = pairs[i].Split(',');
				points[i] = new Vector2(number(xy[0]), number(xy[1]));
			}
			EngineHost.swipe(points);
			break;
		case "wait":
			// One frame a frame time of real time, so the server's replies arrive as in play.
			for (float waited = 0; waited < number(argument) - 1e-4f; waited += EngineHost.frameTime) {
				EngineHost.step();
				Thread.Sleep((int)(EngineHost.frameTime * 1000));
			}
			break;
		case "show":
			Console.Write(EngineHost.dump());
			break;
		case "load":
			EngineHost.loadScene(argument);
			EngineHost.step();
			break;
		default:
			Console.WriteLine("unknown command: " + command);
			break;
		}
	}

	private static float number(string text) {
		return float.Parse(text, CultureInfo.InvariantCulture);
	}
}
