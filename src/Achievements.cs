using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Queues achievements during a run and reports them together to the platform's service.
/// </summary>
public static class Achievements {
	private static List<string> pending = new List<string>();

	public static void prepareAchievementForUnlock(string id) {
		pending.Add(id);
	}

	public static void unlockPendingAchievements() {
		foreach (string id in pending) {
			Social.ReportProgress(id, 100.0, null);
		}
		pending.Clear();
	}
}
