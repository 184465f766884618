// Stand-in for the game's server (not the real service): an HttpListener on 127.0.0.1 that answers
// from a JSON data file named at start and records the World Domination results posted to it.
//   GET  fanchallenge/player/<playerId>                          the player's fan-challenge details
//   GET  fanchallenge/scores/<thisWeek|lastWeek|allTime>/<playerId>  {"scores": [...], "goals": n}
//   POST worlddom                                                a World Domination result (JSON body)
// Unknown player or path: 404. Run: dotnet run --project stubs/GameServer -- <data.json> [port]
// The data (sample-data.json): "players" by id, each with "goals" per list and its "details";
// "scores" per list, entries of country, goals and previousPosition, ranked here by goals.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class GameServer {

	public readonly int port;
	public readonly List<JObject> worldDomResults = new List<JObject>();
	private readonly JObject data;
	private readonly HttpListener listener = new HttpListener();

	public string address { get { return "http://127.0.0.1:" + port + "/"; } }

	public static void Main (string[] args) {
		if (args.Length < 1) {
			Console.Error.WriteLine("usage: GameServer <data.json> [port]");
			Environment.Exit(2);
		}
		GameServer server = start(args[0], args.Length > 1 ? int.Parse(args[1]) : 0);
		Console.WriteLine("listening on " + server.address);
		Task.Delay(-1).Wait();
	}

	/// <summary>
	/// Starts serving dataFile; port 0 takes a free loopback port.
	/// </summary>
	public static GameServer start (string dataFile, int port) {
		if (port == 0) {
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		GameServer server = new GameServer(JObject.Parse(File.ReadAllText(dataFile)), port);
		server.listener.Start();
		Task.Run(server.loop);
		return server;
	}

	private GameServer (JObject data, int port) {
		this.data = data;
		this.port = port;
		listener.Prefixes.Add(address);
	}

	public void stop () {
		listener.Close();
	}

	private async Task loop () {
		while (listener.IsListening) {
			HttpListenerContext context;
			try {
				context = await listener.GetContextAsync();
			} catch (Exception) {
				return;
			}
			int status = 200;
			string reply;
			try {
				lock (data) {
					reply = answer(context.Request);
				}
			} catch (Exception e) {
				status = e is KeyNotFoundException ? 404 : 400;
				reply = JsonConvert.SerializeObject(new { error = e.Message });
			}
			byte[] bytes = Encoding.UTF8.GetBytes(reply);
			context.Response.StatusCode = status;
			context.Response.ContentType = "application/json";
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}
	}

	private string answer (HttpListenerRequest request) {
		string[] path = request.Url.AbsolutePath.Trim('/').Split('/');
		string route = request.HttpMethod + " " + string.Join("/", path.Take(2));
		if (route == "GET fanchallenge/player" && path.Length == 3) {
			return player(path[2])["details"].ToString(Formatting.None);
		}
		if (route == "GET fanchallenge/scores" && path.Length == 4) {
			return JsonConvert.SerializeObject(new { scores = rankedList(path[2]), goals = (int)player(path[3])["goals"][path[2]] });
		}
		if (route == "POST worlddom" && path.Length == 1) {
			JObject result = JObject.Parse(new StreamReader(request.InputStream).ReadToEnd());
			recordWorldDom(result);
			return "{}";
		}
		throw new KeyNotFoundException("no such path: " + request.HttpMethod + " " + request.Url.AbsolutePath);
	}

	private JObject player (string playerId) {
		JObject found = (JObject)data["players"][playerId];
		if (found == null) {
			throw new KeyNotFoundException("unknown player " + playerId);
		}
		return found;
	}

	/// <summary>
	/// The list by goals, most first, numbered from 1; change is the places climbed since previousPosition.
	/// </summary>
	private JArray rankedList (string list) {
		JArray entries = (JArray)data["scores"][list];
		if (entries == null) {
			throw new KeyNotFoundException("no list " + list);
		}
		JArray ranked = new JArray();
		int position = 1;
		foreach (JToken entry in entries.OrderByDescending(e => (int)e["goals"])) {
			int previous = (int?)entry["previousPosition"] ?? position;
			ranked.Add(new JObject { ["position"] = position, ["country"] = entry["country"], ["goals"] = entry["goals"], ["change"] = previous - position });
			position++;
		}
		return ranked;
	}

	/// <summary>
	/// Keeps the result and adds its goals to the player's and the country's this-week and all-time counts.
	/// </summary>
	private void recordWorldDom (JObject result) {
		JObject goals = (JObject)player((string)result["playerId"])["goals"];
		int scored = (int)result["playerGoals"];
		foreach (string list in new[] { "thisWeek", "allTime" }) {
			goals[list] = (int)goals[list] + scored;
			JArray entries = (JArray)data["scores"][list];
			JToken entry = entries.FirstOrDefault(e => (string)e["country"] == (string)result["country"]);
			if (entry == null) {
				entries.Add(new JObject { ["country"] = result["country"], ["goals"] = scored });
			} else {
				entry["goals"] = (int)entry["goals"] + scored;
			}
		}
		lock (worldDomResults) {
			worldDomResults.Add(result);
		}
		Console.WriteLine("worlddom " + result.ToString(Formatting.None));
	}
}
