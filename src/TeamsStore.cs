using System;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// The national teams from Resources/teams.json.
/// </summary>
public static class TeamsStore {

	/// <summary>
	/// null when no team has the id.
	/// </summary>
	public static TeamConfig retrieveTeamById (string id) {
		TextAsset teams = Resources.Load("teams", typeof(TextAsset)) as TextAsset;
		return Array.Find(JsonConvert.DeserializeObject<TeamConfig[]>(teams.text), team => team.id == id);
	}
}
