using UnityEngine;

// The game's facade to the OpenFeint service: achievements, the challenge score and the dashboard.
public class OpenFeintFacade
{
	public static void OpenFeintSubmitAchievement(int achievementId)
	{
		OpenFeint.SubmitAchievement(achievementId);
	}

	public static void OpenFeintSubmitScore(int score)
	{
		OpenFeint.SubmitScore(score);
	}

	public static void OpenFeintOpenDashboard()
	{
		OpenFeint.OpenDashboard();
	}
}
