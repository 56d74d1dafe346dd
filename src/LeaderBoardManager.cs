/*
 * Three near-identical components each mirror one Steam leaderboard into TextMeshPro labels: a
 * list of up to ten rows and a top-three block. Start waits until Steam is ready, initialises its
 * leaderboard, reads a BestScore stat and submits it as the player's score, then subscribes
 * CheckLeaderboard to map changes. While the object is enabled, UpdateEntries copies the static
 * entry arrays held by its leaderboard class every three seconds and writes each entry's rank,
 * persona name and score into the labels. The three classes differ only in which leaderboard class
 * and which BestScore stat they use.
 */
using System.Collections;
using System.Collections.Generic;
using Steamworks;
using TMPro;
using UnityEngine;

public class LeaderBoardManager : MonoBehaviour
{
    /// <summary>
    /// Each label array here and below is filled by index from an entry array, so it must be at
    /// least as long as the entry array it mirrors, or UpdateEntries throws on the extra entry.
    /// </summary>
    public TextMeshProUGUI[] RankPositions = new TextMeshProUGUI[10];
    public TextMeshProUGUI[] RankNames = new TextMeshProUGUI[10];
    public TextMeshProUGUI[] RankPoints = new TextMeshProUGUI[10];

    public TextMeshProUGUI[] TopRankPositions = new TextMeshProUGUI[3];
    public TextMeshProUGUI[] TopRankNames = new TextMeshProUGUI[3];
    public TextMeshProUGUI[] TopRankPoints = new TextMeshProUGUI[3];

    /// <summary>
    /// Local references to the entry arrays. OnEnable and UpdateEntries replace them with the
    /// arrays held by SteamLeaderboards, so these initial ten and three slots only matter until the
    /// first refresh.
    /// </summary>
    private LeaderboardEntry_t[] m_hSteamLeaderboardEntries = new LeaderboardEntry_t[10];
    private LeaderboardEntry_t[] m_hSteamLeaderboardTopEntries = new LeaderboardEntry_t[3];

	/// <summary>
	/// Runs as a coroutine that yields one frame at a time until both readiness flags are set, so
	/// Init and the stat read never run before Steam is available.
	/// </summary>
	private IEnumerator Start()
	{
		while (!SteamManager.Initialized || !SteamLeaderboards.Instance.Initialized)
		{
            yield return null;
		}

        int bestScore = 0;

        SteamLeaderboards.Instance.Init();

        // Reads the BestScore0 stat and submits it as this player's score on the first board.
        SteamUserStats.GetStat("BestScore0", out bestScore);
        Debug.Log(bestScore + " 1");
        SteamLeaderboards.UpdateScore(bestScore);

        yield return null;

        EventsManager.Instance.StartListening(EventsTypes.ChangeMap, CheckLeaderboard);
    }

    /// <summary>
    /// If Steam is already up, takes the shared arrays right away. Then UpdateEntries runs after
    /// one second and every three seconds after that. OnDisable cancels it, so refreshing only
    /// happens while the object is enabled.
    /// </summary>
    private void OnEnable()
	{
		if(SteamManager.Initialized)
		{
            m_hSteamLeaderboardEntries = SteamLeaderboards.M_hSteamLeaderboardEntries;
            m_hSteamLeaderboardTopEntries = SteamLeaderboards.M_hSteamLeaderboardTopEntries;
        }

        InvokeRepeating(nameof(UpdateEntries), 1.0f, 3.0f);
    }

    private void OnDisable()
	{
        CancelInvoke(nameof(UpdateEntries));
    }

    /// <summary>
    /// Runs on each ChangeMap event. A default entry has global rank 0, so a first top-three label
    /// reading "0" means no real leader has been shown. In that case the local arrays are replaced
    /// with fresh default entries.
    /// </summary>
    private void CheckLeaderboard()
    {
        if (TopRankPositions[0].text == "0")
        {
            m_hSteamLeaderboardEntries = new LeaderboardEntry_t[10];
            m_hSteamLeaderboardTopEntries = new LeaderboardEntry_t[3];
        }
    }

    private void UpdateEntries()
    {
        // If Steam is not ready, this schedules a one-off retry in a second and returns. The
        // repeating call set up in OnEnable keeps firing as well.
        if(!SteamManager.Initialized)
        {
            Invoke(nameof(UpdateEntries), 1.0f);
            return;
        }

        m_hSteamLeaderboardEntries = SteamLeaderboards.M_hSteamLeaderboardEntries;

        int index = 0;
        // Each entry fills the row with the same index, and GetFriendPersonaName turns the entry's
        // Steam ID into the displayed name.
        foreach (LeaderboardEntry_t entry in m_hSteamLeaderboardEntries)
        {
            RankPositions[index].text = entry.m_nGlobalRank.ToString();
            RankNames[index].text = SteamFriends.GetFriendPersonaName(entry.m_steamIDUser);
            RankPoints[index].text = entry.m_nScore.ToString();
            ++index;
        }

        // The top-three block is filled the same way from the separate top-entries array.
        m_hSteamLeaderboardTopEntries = SteamLeaderboards.M_hSteamLeaderboardTopEntries;

        index = 0;
        foreach (LeaderboardEntry_t entry in m_hSteamLeaderboardTopEntries)
		{
            TopRankPositions[index].text = entry.m_nGlobalRank.ToString();
            TopRankNames[index].text = SteamFriends.GetFriendPersonaName(entry.m_steamIDUser);
            TopRankPoints[index].text = entry.m_nScore.ToString();
            ++index;
        }
    }
}

/// <summary>
/// Same flow as LeaderBoardManager, but bound to SteamLeaderboards2 and the BestScore1 stat.
/// </summary>
public class LeaderBoardManager2 : MonoBehaviour
{
    public TextMeshProUGUI[] RankPositions = new TextMeshProUGUI[10];
    public TextMeshProUGUI[] RankNames = new TextMeshProUGUI[10];
    public TextMeshProUGUI[] RankPoints = new TextMeshProUGUI[10];

    public TextMeshProUGUI[] TopRankPositions = new TextMeshProUGUI[3];
    public TextMeshProUGUI[] TopRankNames = new TextMeshProUGUI[3];
    public TextMeshProUGUI[] TopRankPoints = new TextMeshProUGUI[3];

    private LeaderboardEntry_t[] m_hSteamLeaderboardEntries = new LeaderboardEntry_t[10];
    private LeaderboardEntry_t[] m_hSteamLeaderboardTopEntries = new LeaderboardEntry_t[3];

	private IEnumerator Start()
	{
		while (!SteamManager.Initialized || !SteamLeaderboards.Instance.Initialized)
		{
            yield return null;
		}

        int bestScore = 0;

        SteamLeaderboards2.Instance.Init();

        SteamUserStats.GetStat("BestScore1", out bestScore);
        Debug.Log(bestScore + " 2");
        SteamLeaderboards2.UpdateScore(bestScore);

        yield return null;

        EventsManager.Instance.StartListening(EventsTypes.ChangeMap, CheckLeaderboard);
    }

    private void OnEnable()
	{
		if(SteamManager.Initialized)
		{
            m_hSteamLeaderboardEntries = SteamLeaderboards2.M_hSteamLeaderboardEntries;
            m_hSteamLeaderboardTopEntries = SteamLeaderboards2.M_hSteamLeaderboardTopEntries;
        }

        InvokeRepeating(nameof(UpdateEntries), 1.0f, 3.0f);
    }

    private void OnDisable()
	{
        CancelInvoke(nameof(UpdateEntries));
    }

    private void CheckLeaderboard()
    {
        if (TopRankPositions[0].text == "0")
        {
            m_hSteamLeaderboardEntries = new LeaderboardEntry_t[10];
            m_hSteamLeaderboardTopEntries = new LeaderboardEntry_t[3];
        }
    }

    private void UpdateEntries()
    {
        if(!SteamManager.Initialized)
        {
            Invoke(nameof(UpdateEntries), 1.0f);
            return;
        }

        m_hSteamLeaderboardEntries = SteamLeaderboards2.M_hSteamLeaderboardEntries;

        int index = 0;
        foreach (LeaderboardEntry_t entry in m_hSteamLeaderboardEntries)
        {
            RankPositions[index].text = entry.m_nGlobalRank.ToString();
            RankNames[index].text = SteamFriends.GetFriendPersonaName(entry.m_steamIDUser);
            RankPoints[index].text = entry.m_nScore.ToString();
            ++index;
        }

        m_hSteamLeaderboardTopEntries = SteamLeaderboards2.M_hSteamLeaderboardTopEntries;

        index = 0;
        foreach (LeaderboardEntry_t entry in m_hSteamLeaderboardTopEntries)
        {
            TopRankPositions[index].text = entry.m_nGlobalRank.ToString();
            TopRankNames[index].text = SteamFriends.GetFriendPersonaName(entry.m_steamIDUser);
            TopRankPoints[index].text = entry.m_nScore.ToString();
            ++index;
        }
    }
}

/// <summary>
/// Same flow again, bound to SteamLeaderboards3 and the BestScore2 stat.
/// </summary>
public class LeaderBoardManager3 : MonoBehaviour
{
    public TextMeshProUGUI[] RankPositions = new TextMeshProUGUI[10];
    public TextMeshProUGUI[] RankNames = new TextMeshProUGUI[10];
    public TextMeshProUGUI[] RankPoints = new TextMeshProUGUI[10];

    public TextMeshProUGUI[] TopRankPositions = new TextMeshProUGUI[3];
    public TextMeshProUGUI[] TopRankNames = new TextMeshProUGUI[3];
    public TextMeshProUGUI[] TopRankPoints = new TextMeshProUGUI[3];

    private LeaderboardEntry_t[] m_hSteamLeaderboardEntries = new LeaderboardEntry_t[10];
    private LeaderboardEntry_t[] m_hSteamLeaderboardTopEntries = new LeaderboardEntry_t[3];

	private IEnumerator Start()
	{
		while (!SteamManager.Initialized || !SteamLeaderboards.Instance.Initialized)
		{
            yield return null;
		}

        int bestScore = 0;

        SteamLeaderboards3.Instance.Init();

        SteamUserStats.GetStat("BestScore2", out bestScore);
        Debug.Log(bestScore + " 3");
        SteamLeaderboards3.UpdateScore(bestScore);

        yield return null;

        EventsManager.Instance.StartListening(EventsTypes.ChangeMap, CheckLeaderboard);
    }

    private void OnEnable()
	{
		if(SteamManager.Initialized)
		{
            m_hSteamLeaderboardEntries = SteamLeaderboards3.M_hSteamLeaderboardEntries;
            m_hSteamLeaderboardTopEntries = SteamLeaderboards3.M_hSteamLeaderboardTopEntries;
        }

        InvokeRepeating(nameof(UpdateEntries), 1.0f, 3.0f);
    }

    private void OnDisable()
	{
        CancelInvoke(nameof(UpdateEntries));
    }

    private void CheckLeaderboard()
    {
        if (TopRankPositions[0].text == "0")
        {
            m_hSteamLeaderboardEntries = new LeaderboardEntry_t[10];
            m_hSteamLeaderboardTopEntries = new LeaderboardEntry_t[3];
        }
    }

    private void UpdateEntries()
    {
        if(!SteamManager.Initialized)
        {
            Invoke(nameof(UpdateEntries), 1.0f);
            return;
        }

        m_hSteamLeaderboardEntries = SteamLeaderboards3.M_hSteamLeaderboardEntries;

        int index = 0;
        foreach (LeaderboardEntry_t entry in m_hSteamLeaderboardEntries)
        {
            RankPositions[index].text = entry.m_nGlobalRank.ToString();
            RankNames[index].text = SteamFriends.GetFriendPersonaName(entry.m_steamIDUser);
            RankPoints[index].text = entry.m_nScore.ToString();
            ++index;
        }

        m_hSteamLeaderboardTopEntries = SteamLeaderboards3.M_hSteamLeaderboardTopEntries;

        index = 0;
        foreach (LeaderboardEntry_t entry in m_hSteamLeaderboardTopEntries)
        {
            TopRankPositions[index].text = entry.m_nGlobalRank.ToString();
            TopRankNames[index].text = SteamFriends.GetFriendPersonaName(entry.m_steamIDUser);
            TopRankPoints[index].text = entry.m_nScore.ToString();
            ++index;
        }
    }
}
