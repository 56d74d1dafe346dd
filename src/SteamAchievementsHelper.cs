/*
 * Keeps a local list of achievement entries built from AchievementData and unlocks them on Steam
 * by enum name. Initialize must run first, with Steam initialized, to create the list.
 * UnlockAchievement then finds the entry by its AchievementType, marks it achieved locally and
 * calls SteamUserStats.SetAchievement.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Steamworks;

//This script manages Steam achievements that this game uses.
//We use this to unlock the achievements.
class SteamAchievementsHelper : MonoBehaviour
{
    private Achievement_t[] m_Achievements;
    private CGameID m_GameID;
    private bool m_bRequestedStats;

    public void Initialize(List<AchievementData> achievementsData)
    {
        if (!SteamManager.Initialized)
            return;

        m_Achievements = new Achievement_t[achievementsData.Count];

        for (int i = 0; i < achievementsData.Count; i++)
        {
            m_Achievements[i] = new Achievement_t(achievementsData[i].Type);
        }
        m_bRequestedStats = false;
    }
    
    public void UnlockAchievement(AchievementType achievementID)
    {
        if (!SteamManager.Initialized)
            return;

        Achievement_t achievement = null;
        // The search does not stop at a match, so with duplicate types the last entry wins.
        for (int i = 0; i < m_Achievements.Length; i++)
        {
            if (m_Achievements[i].m_eAchievementID == achievementID)
            {
                achievement = m_Achievements[i];
            }
        }

        if(achievement == null)
        {
            Debug.Log("Did not found achievement");
            return;
        }

        achievement.m_bAchieved = true;

        // The enum's ToString gives its member name, which is passed to Steam as the achievement
        // name.
        SteamUserStats.SetAchievement(achievement.m_eAchievementID.ToString());
    }

    /// <summary>
    /// Pairs an AchievementType with a local achieved flag that starts false.
    /// </summary>
    private class Achievement_t
    {
        public AchievementType m_eAchievementID;
        public bool m_bAchieved;

        /// <summary>
        /// Creates an Achievement that is not yet achieved.
        /// </summary>
        public Achievement_t(AchievementType achievementID)
        {
            m_eAchievementID = achievementID;
            m_bAchieved = false;
        }
    }
}
