/*
 * Raises the configured achievement event when this object is disabled, provided the player took
 * no damage since it was last enabled and Steam is initialized. Each enable clears the record and
 * resubscribes to player damage, and disabling unsubscribes.
 */
using UnityEngine;

public class FlawlesslyKilledAchievementChecker : MonoBehaviour {
	public AchievementType AchievementOnDeath;

	private bool _flawlesslyKilled = true;



	private void OnEnable() {
		_flawlesslyKilled = true;
		Singleton<EventsManager>.Instance.StartListening(EventsTypes.OnPlayerDamage, WatchPlayerHit);
	}

	private void OnDisable() {
		VerifyCompletion();
	}



	public void VerifyCompletion() {
		if (Singleton<EventsManager>.Instance != null) {
			Singleton<EventsManager>.Instance.StopListening(EventsTypes.OnPlayerDamage, WatchPlayerHit);
		}

		if (SteamManager.Initialized && _flawlesslyKilled && Singleton<EventsManager>.Instance != null) {
			Singleton<EventsManager>.Instance.TriggerEvent(AchievementOnDeath);
		}
	}

	private void WatchPlayerHit() {
		_flawlesslyKilled = false;
	}
}
