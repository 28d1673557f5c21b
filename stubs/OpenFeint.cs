// Stand-in for the OpenFeint service (it can't be had here): it keeps what it is sent, in memory, and logs each call.
using System.Collections.Generic;
using UnityEngine;

public static class OpenFeint {
	public static readonly List<int> achievements = new List<int>();
	public static readonly List<int> scores = new List<int>();
	public static bool dashboardOpened;

	public static void SubmitAchievement(int achievementId) {
		Debug.Log("OpenFeint: achievement " + achievementId);
		achievements.Add(achievementId);
	}
	public static void SubmitScore(int score) {
		Debug.Log("OpenFeint: score " + score);
		scores.Add(score);
	}
	public static void OpenDashboard() {
		Debug.Log("OpenFeint: dashboard");
		dashboardOpened = true;
	}
}
