/*
 * Tracks two staff achievements. After each staff pickup it waits half a second and raises
 * CollectAllStaffs once Steam reports the four staff collection achievements as unlocked, then
 * stops checking pickups. On each boss death it records which spell types the player holds, and
 * raises FinishedWithAllStaffs when all five types are recorded.
 */
using System.Collections;
using Steamworks;
using UnityEngine;

public class StaffsExtraAchievements : MonoBehaviour {
	private AchievementsSystem _achievementsSystem;

	private void Start() {
		_achievementsSystem = FindObjectOfType<AchievementsSystem>();

		Singleton<EventsManager>.Instance.StartListening(EventsTypes.OnTakeStaff, VerifyCollectedStaffs);
		Singleton<EventsManager>.Instance.StartListening(EventsTypes.OnBossDie, FinishWithAllStaffsHandler);
	}

	private void VerifyCollectedStaffs() {
		// Each pickup starts its own coroutine, so quick pickups each run their own check.
		StartCoroutine(DelayedVerification());
	}

	private IEnumerator DelayedVerification() {
		yield return new WaitForSeconds(0.5f);

		SteamUserStats.GetAchievement(AchievementType.CollectFireStaff.ToString(), out bool collectedFireStaff);
		SteamUserStats.GetAchievement(AchievementType.CollectFrostStaff.ToString(), out bool collectedFrostStaff);
		SteamUserStats.GetAchievement(AchievementType.CollectArcaneStaff.ToString(), out bool collectedArcaneStaff);
		SteamUserStats.GetAchievement(AchievementType.CollectThunderStaff.ToString(), out bool collectedThunderStaff);

		if (collectedFireStaff && collectedFrostStaff && collectedArcaneStaff && collectedThunderStaff) {
			Singleton<EventsManager>.Instance.TriggerEvent(AchievementType.CollectAllStaffs);

			Singleton<EventsManager>.Instance.StopListening(EventsTypes.OnTakeStaff, VerifyCollectedStaffs);
		}
	}

	private void FinishWithAllStaffsHandler() {
		PlayerSpellsManager psm = FindObjectOfType<PlayerSpellsManager>();

		// Each held spell type sets its stat to 1, and types not held keep their current value, so
		// holdings accumulate across boss deaths.
		for (int i = 0; i < psm.ContainedSpells.Length; i++) {
			if (psm.ContainedSpells[i] == SpellsTypes.Arcane) {
				SteamUserStats.SetStat("FinishedWithArcaneStaff", 1);
			}

			if (psm.ContainedSpells[i] == SpellsTypes.Basic) {
				SteamUserStats.SetStat("FinishedWithBasicStaff", 1);
			}

			if (psm.ContainedSpells[i] == SpellsTypes.Fire) {
				SteamUserStats.SetStat("FinishedWithFireStaff", 1);
			}

			if (psm.ContainedSpells[i] == SpellsTypes.Frost) {
				SteamUserStats.SetStat("FinishedWithFrostStaff", 1);
			}

			if (psm.ContainedSpells[i] == SpellsTypes.Thunder) {
				SteamUserStats.SetStat("FinishedWithThunderStaff", 1);
			}
		}

		// This code only ever sets these stats to 1, so a sum of 5 needs all five types: for
		// example, Fire and Frost at one boss death, then Arcane, Basic and Thunder at a later
		// one.
		SteamUserStats.GetStat("FinishedWithArcaneStaff", out int arcaneStaffStat);
		SteamUserStats.GetStat("FinishedWithBasicStaff", out int basicStaffStat);
		SteamUserStats.GetStat("FinishedWithFireStaff", out int fireStaffStat);
		SteamUserStats.GetStat("FinishedWithFrostStaff", out int frostStaffStat);
		SteamUserStats.GetStat("FinishedWithThunderStaff", out int thunderStaffStat);

		if (arcaneStaffStat + basicStaffStat + fireStaffStat + frostStaffStat + thunderStaffStat >= 5) {
			Singleton<EventsManager>.Instance.TriggerEvent(AchievementType.FinishedWithAllStaffs);
		}
	}
}
