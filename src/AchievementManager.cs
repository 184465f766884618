using UnityEngine;

/// <summary>
/// Reports achievement progress (0..100 percent) through Unity's Social API, under the
/// AchievementIds name.
/// </summary>
public class AchievementManager
{
	private static AchievementManager _instance;

	public static AchievementManager instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new AchievementManager();
			}
			return _instance;
		}
	}

	public void updateAchievement(AchievementIds id, int progress)
	{
		Social.ReportProgress(id.ToString(), progress, success => {
			if (!success)
			{
				Debug.LogWarning("Achievement " + id + " not reported");
			}
		});
	}
}
