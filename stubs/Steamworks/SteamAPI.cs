// Stand-in for Steamworks.NET: SteamAPI, SteamUserStats, SteamFriends and SteamUtils over the local stand-in Steam.
namespace Steamworks
{
    public static class SteamAPI
    {
        internal static bool Init()
        {
            lock (SteamStandIn.Gate)
            {
                SteamStandIn.ApiRunning = true;
                return true;
            }
        }

        internal static void Shutdown()
        {
            lock (SteamStandIn.Gate)
            {
                SteamStandIn.ApiRunning = false;
            }
        }

        public static void RunCallbacks()
        {
            SteamStandIn.RunCallbacks();
        }
    }

    public static class SteamUserStats
    {
        // Any stat or achievement name is accepted, as if the app defined it; unset stats read 0.
        public static bool GetStat(string pchName, out int pData)
        {
            lock (SteamStandIn.Gate)
            {
                pData = 0;
                if (!SteamStandIn.ApiRunning || pchName == null)
                {
                    return false;
                }
                SteamStandIn.Stats.TryGetValue(pchName, out pData);
                return true;
            }
        }

        public static bool SetStat(string pchName, int nData)
        {
            lock (SteamStandIn.Gate)
            {
                if (!SteamStandIn.ApiRunning || pchName == null)
                {
                    return false;
                }
                SteamStandIn.Stats[pchName] = nData;
                return true;
            }
        }

        public static bool StoreStats()
        {
            lock (SteamStandIn.Gate)
            {
                return SteamStandIn.ApiRunning;
            }
        }

        /// <summary>
        /// Stats can be read at once here and no UserStatsReceived_t callback follows, whereas
        /// Steam posts that callback when the stats arrive.
        /// </summary>
        public static bool RequestCurrentStats()
        {
            lock (SteamStandIn.Gate)
            {
                return SteamStandIn.ApiRunning;
            }
        }

        public static bool ResetAllStats(bool bAchievementsToo)
        {
            lock (SteamStandIn.Gate)
            {
                if (!SteamStandIn.ApiRunning)
                {
                    return false;
                }
                SteamStandIn.Stats.Clear();
                if (bAchievementsToo)
                {
                    SteamStandIn.Achievements.Clear();
                }
                return true;
            }
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            lock (SteamStandIn.Gate)
            {
                pbAchieved = false;
                if (!SteamStandIn.ApiRunning || pchName == null)
                {
                    return false;
                }
                pbAchieved = SteamStandIn.Achievements.Contains(pchName);
                return true;
            }
        }

        public static bool SetAchievement(string pchName)
        {
            lock (SteamStandIn.Gate)
            {
                if (!SteamStandIn.ApiRunning || pchName == null)
                {
                    return false;
                }
                SteamStandIn.Achievements.Add(pchName);
                return true;
            }
        }

        public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName)
        {
            lock (SteamStandIn.Gate)
            {
                if (!SteamStandIn.ApiRunning || pchLeaderboardName == null)
                {
                    return SteamAPICall_t.Invalid;
                }
                return SteamStandIn.FindLeaderboard(pchLeaderboardName);
            }
        }

        public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
        {
            lock (SteamStandIn.Gate)
            {
                if (!SteamStandIn.ApiRunning)
                {
                    return SteamAPICall_t.Invalid;
                }
                return SteamStandIn.Upload(hSteamLeaderboard, eLeaderboardUploadScoreMethod, nScore, pScoreDetails, cScoreDetailsCount);
            }
        }

        public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardDataRequest eLeaderboardDataRequest, int nRangeStart, int nRangeEnd)
        {
            lock (SteamStandIn.Gate)
            {
                if (!SteamStandIn.ApiRunning)
                {
                    return SteamAPICall_t.Invalid;
                }
                return SteamStandIn.Download(hSteamLeaderboard, eLeaderboardDataRequest, nRangeStart, nRangeEnd);
            }
        }

        public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t hSteamLeaderboardEntries, int index, out LeaderboardEntry_t pLeaderboardEntry, int[] pDetails, int cDetailsMax)
        {
            lock (SteamStandIn.Gate)
            {
                return SteamStandIn.GetDownloadedEntry(hSteamLeaderboardEntries, index, out pLeaderboardEntry, pDetails, cDetailsMax);
            }
        }

        public static SteamAPICall_t GetNumberOfCurrentPlayers()
        {
            lock (SteamStandIn.Gate)
            {
                if (!SteamStandIn.ApiRunning)
                {
                    return SteamAPICall_t.Invalid;
                }
                return SteamStandIn.Issue(new NumberOfCurrentPlayers_t { m_bSuccess = 1, m_cPlayers = SteamStandIn.CurrentPlayers });
            }
        }
    }

    public static class SteamFriends
    {
        public static string GetPersonaName()
        {
            return SteamStandIn.PersonaName;
        }

        public static string GetFriendPersonaName(CSteamID steamIDFriend)
        {
            return SteamStandIn.NameOf(steamIDFriend);
        }
    }

    public static class SteamUtils
    {
        public static AppId_t GetAppID()
        {
            return new AppId_t(SteamStandIn.AppId);
        }
    }
}
