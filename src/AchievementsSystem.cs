/*
 * Connects game events to Steam achievements. When enabled, it builds the achievement list, loads
 * each entry's progress from Steam, subscribes one delegate per achievement type with
 * EventsManager, and removes the subscriptions of achievements that are already unlocked. Each
 * triggering event then raises progress. Plain achievements unlock through SteamAchievementsHelper
 * and unsubscribe, while stat-backed ones only mark the stats as dirty. Update pushes dirty stats
 * to Steam at most once per frame, so several events in one frame cost one StoreStats call.
 */
using System.Collections.Generic;
using Steamworks;
using UnityEngine;

public class AchievementsSystem : Singleton<AchievementsSystem> {
	public List<AchievementData> AchievementsData = new List<AchievementData>();

	private SteamAchievementsHelper _steamAchievementsHelper;
	private bool _storeStats = false;

	private void OnEnable() {
		if (!SteamManager.Initialized) {
			return;
		}

		AchievementsDefinitionHelper.DefineAchievements(AchievementsData);
		LoadAchievementsProgress();
		// This must run before StopListeningToCompletedAchievements, which needs each entry's
		// stored delegate to unsubscribe it.
		CreateAchievementsDelegates();
		StopListeningToCompletedAchievements();

		_steamAchievementsHelper = FindObjectOfType<SteamAchievementsHelper>();
		_steamAchievementsHelper.Initialize(AchievementsData);
	}

	private void Update() {
		if (_storeStats) {
			StoreStats();
		}
	}

	private void LoadAchievementsProgress() {
		if (!SteamManager.Initialized) {
			return;
		}
	
		for (int i = 0; i < AchievementsData.Count; i++) {
			if (AchievementsData[i].StatsName == string.Empty) {
				SteamUserStats.GetAchievement(AchievementsData[i].Type.ToString(), out bool value);
				// A plain achievement loads as 1 if Steam reports it unlocked, else as 0.
				AchievementsData[i].CurrentProgress = (value) ? 1 : 0;

				if (value) {
					AchievementsData[i].CurrentProgress = 1;
				}
			}
			else {
				SteamUserStats.GetStat(AchievementsData[i].StatsName, out int currentProgress);
				AchievementsData[i].CurrentProgress = currentProgress;
			}
		}
	}

	private void CreateAchievementsDelegates() {
		for (int i = 0; i < AchievementsData.Count; i++) {
			// The entry is copied per iteration because the for-loop index is one shared variable;
			// a lambda capturing i would read its final value, Count, and go out of range.
			AchievementData localData = AchievementsData[i];
			EventsManager.MyDelegate myDelegate = delegate {
				EvaluateAchievement(localData);
			};

			Singleton<EventsManager>.Instance.StartListening(AchievementsData[i].Type, myDelegate);

			AchievementsData[i].SetDelegate(myDelegate);
		}
	}

	private void StopListeningToCompletedAchievements() {
		for (int i = 0; i < AchievementsData.Count; i++) {
			SteamUserStats.GetAchievement(AchievementsData[i].Type.ToString(), out bool value);

			if (value) {
				Singleton<EventsManager>.Instance.StopListening(AchievementsData[i].Type, AchievementsData[i].MyDelegate);
			}
		}
	}

	private void ResetAchievementsProgress() {
		if (!SteamManager.Initialized) {
			return;
		}

		SteamUserStats.ResetAllStats(true);
		SteamUserStats.RequestCurrentStats();
		LoadAchievementsProgress();
	}

	private void EvaluateAchievement(AchievementData data) {
		// Progress rises even when Steam is unavailable, but then nothing is unlocked or stored.
		data.CurrentProgress++;

		if (!SteamManager.Initialized) {
			return;
		}

		if (data.StatsName != string.Empty) {
			_storeStats = true;
		}
		else {
			Singleton<EventsManager>.Instance.StopListening(data.Type, data.MyDelegate);

			_steamAchievementsHelper.UnlockAchievement(data.Type);
			_storeStats = true;
		}
	}

	private void StoreStats() {
		if (!SteamManager.Initialized) {
			return;
		}
	
		for (int i = 0; i < AchievementsData.Count; i++) {
			if (AchievementsData[i].StatsName != string.Empty) {
				SteamUserStats.SetStat(AchievementsData[i].StatsName, AchievementsData[i].CurrentProgress);
			}
		}

		SteamUserStats.StoreStats();
		_storeStats = false;
	}
}
