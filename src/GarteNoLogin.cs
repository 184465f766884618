using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// Client of the game's server: HTTP and JSON at AppConfig.serverUrl. Each answer comes in a
/// later frame on the game's thread, so handlers attached after the call still hear it: the Complete
/// event with the reply, or the Failed event on any error or refused connection.
/// </summary>
public class GarteNoLogin {

	private static readonly HttpClient client = new HttpClient();

	public event Action<FanChallengePlayerStatusData> retrieveFanChallengePlayerDetailsComplete;
	public event Action<string> retrieveFanChallengePlayerDetailsFailed;
	public event Action<FanChallengeData> retrieveFanChallengeScoreListComplete;
	public event Action retrieveFanChallengeScoreListFailed;

	public async void retrieveFanChallengePlayerDetails (int playerId) {
		FanChallengePlayerStatusData details;
		try {
			details = await request<FanChallengePlayerStatusData>("fanchallenge/player/" + playerId, null);
		} catch (Exception e) {
			if (retrieveFanChallengePlayerDetailsFailed != null) {
				retrieveFanChallengePlayerDetailsFailed(e.Message);
			}
			return;
		}
		if (retrieveFanChallengePlayerDetailsComplete != null) {
			retrieveFanChallengePlayerDetailsComplete(details);
		}
	}

	public void retrieveThisWeekFanChallengeScoreList (int playerId) {
		retrieveScoreList("thisWeek", playerId);
	}

	public void retrieveLastWeekFanChallengeScoreList (int playerId) {
		retrieveScoreList("lastWeek", playerId);
	}

	public void retrieveAllTimeFanChallengeScoreList (int playerId) {
		retrieveScoreList("allTime", playerId);
	}

	/// <summary>
	/// Posts a World Domination result; nobody waits on it, so a failure is only logged.
	/// </summary>
	public async void sendWorldDom (WorldDomScoreData data) {
		try {
			await request<object>("worlddom", data);
		} catch (Exception e) {
			Debug.LogWarning("World Domination result not sent: " + e.Message);
		}
	}

	private async void retrieveScoreList (string list, int playerId) {
		FanChallengeData scores;
		try {
			scores = await request<FanChallengeData>("fanchallenge/scores/" + list + "/" + playerId, null);
		} catch (Exception) {
			if (retrieveFanChallengeScoreListFailed != null) {
				retrieveFanChallengeScoreListFailed();
			}
			return;
		}
		if (retrieveFanChallengeScoreListComplete != null) {
			retrieveFanChallengeScoreListComplete(scores);
		}
	}

	/// <summary>
	/// Yields a frame first, so nothing is raised inside the call; the awaiting caller resumes on
	/// the game's thread.
	/// </summary>
	private async Task<T> request<T> (string path, object body) {
		await Task.Yield();
		string url = AppConfig.serverUrl.TrimEnd('/') + "/" + path;
		HttpResponseMessage response;
		if (body == null) {
			response = await client.GetAsync(url).ConfigureAwait(false);
		} else {
			StringContent content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
			response = await client.PostAsync(url, content).ConfigureAwait(false);
		}
		response.EnsureSuccessStatusCode();
		return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync().ConfigureAwait(false));
	}
}
