using System;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// The World Domination levels from Resources/matches.json, in play order.
/// </summary>
public static class MatchesStore {

	public static MatchData[] retrieveAllMatches () {
		TextAsset matches = Resources.Load("matches", typeof(TextAsset)) as TextAsset;
		return JsonConvert.DeserializeObject<MatchData[]>(matches.text);
	}

	/// <summary>
	/// A World Domination team is one met in a level.
	/// </summary>
	public static bool isWorldDomTeam (string teamId) {
		return Array.Exists(retrieveAllMatches(), match => match.opponentTeam == teamId);
	}
}
