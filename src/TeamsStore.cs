using System;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// The national teams from Resources/teams.json.
/// </summary>
public static class TeamsStore {

	public static TeamConfig[] retrieveAllTeams () {
		TextAsset teams = Resources.Load("teams", typeof(TextAsset)) as TextAsset;
		return JsonConvert.DeserializeObject<TeamConfig[]>(teams.text);
	}

	/// <summary>
	/// null when no team has the id.
	/// </summary>
	public static TeamConfig retrieveTeamById (string id) {
		return Array.Find(retrieveAllTeams(), team => team.id == id);
	}
}
