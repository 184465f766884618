using UnityEngine;
using Newtonsoft.Json.Linq;

/// <summary>
/// Reads Resources/formations.json: the cameras a half is played from and the defenders' places
/// of each formation, by id.
/// </summary>
public static class FormationsStore
{
	public static CameraPosition retrieveCameraPosition(int id)
	{
		return find("cameras", id).ToObject<CameraPosition>();
	}

	public static Vector3[] retrieveFormation(int id)
	{
		return find("formations", id)["defenders"].ToObject<Vector3[]>();
	}

	private static JToken find(string list, int id)
	{
		TextAsset asset = Resources.Load("formations", typeof(TextAsset)) as TextAsset;
		foreach (JToken entry in JObject.Parse(asset.text)[list])
		{
			if ((int)entry["id"] == id)
				return entry;
		}
		return null;
	}
}
