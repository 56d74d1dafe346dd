/*
 * Listens for boss deaths. Two seconds after each one, it raises FinishedGameOnce, then raises
 * KillAllBosses if Steam reports all three boss kill achievements as unlocked.
 */
using System.Collections;
using Steamworks;
using UnityEngine;

public class BossExtraAchievements : MonoBehaviour {
	private AchievementsSystem _achievementsSystem;

	private void Start() {
		_achievementsSystem = FindObjectOfType<AchievementsSystem>();

		Singleton<EventsManager>.Instance.StartListening(EventsTypes.OnBossDie, VerifyKilledBosses);
	}

	private void VerifyKilledBosses() {
		// Each death starts its own coroutine, so two deaths within two seconds each run a check.
		StartCoroutine(DelayedVerification());
	}

	private IEnumerator DelayedVerification() {
		yield return new WaitForSeconds(2f);

		Singleton<EventsManager>.Instance.TriggerEvent(AchievementType.FinishedGameOnce);

		SteamUserStats.GetAchievement(AchievementType.KillGilgamesh.ToString(), out bool killedGilgamesh);
		SteamUserStats.GetAchievement(AchievementType.KillShiva.ToString(), out bool killedShiva);
		SteamUserStats.GetAchievement(AchievementType.KillMagicForger.ToString(), out bool killedMagicForger);

		if (killedGilgamesh && killedShiva && killedMagicForger) {
			Singleton<EventsManager>.Instance.TriggerEvent(AchievementType.KillAllBosses);

			// Once all three are in, it unsubscribes, so later boss deaths no longer raise either
			// event.
			Singleton<EventsManager>.Instance.StopListening(EventsTypes.OnBossDie, VerifyKilledBosses);
		}
	}
}
