/*
 * Finds a Steam leaderboard, uploads scores to it and downloads two views of it: the rows around
 * the current user and the global top three. Each Steam request returns a call handle bound to a
 * static CallResult, whose handler runs only when SteamAPI.RunCallbacks is pumped from Update, and
 * a thread-pool timer sets a flag once a second to allow that pump. All state is static, so the
 * singleton component is needed only to run the init coroutine and Update. Uploads wait for
 * s_initialized, which the find handler sets, and the entry properties return arrays filled by
 * earlier downloads.
 */
using System.Threading;
using UnityEngine;
using System.Collections;
using Steamworks;

public class SteamLeaderboards2 : Singleton<SteamLeaderboards2> {
    const string s_leaderboardName2 = "2";
    /// <summary>
    /// KeepBest has Steam keep the player's best score, so uploading a worse score leaves the
    /// stored entry unchanged.
    /// </summary>
    const ELeaderboardUploadScoreMethod s_leaderboardMethod = ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest;

    const ELeaderboardDataRequest k_ELeaderboardDataRequestGlobalAroundUser = ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser;
    const ELeaderboardDataRequest k_ELeaderboardDataRequestGlobal = ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal;
    /// <summary>
    /// Rows copied by the last successful around-user download, at most 10; later slots keep older
    /// or default entries.
    /// </summary>
    private static int m_nLeaderboardEntries;
    private static int m_nLeaderboardTopEntries;

    private static bool s_initialized = false;
    public bool Initialized { get { return s_initialized; } }

    private static CallResult<LeaderboardFindResult_t> m_findResult = new CallResult<LeaderboardFindResult_t>();
    private static CallResult<LeaderboardFindResult_t> m_findResult2 = new CallResult<LeaderboardFindResult_t>();

    private static SteamLeaderboard_t s_currentLeaderboard;
    private static SteamLeaderboard_t s_currentLeaderboard2;
    private static  CallResult<LeaderboardScoreUploaded_t> m_uploadResult = new CallResult<LeaderboardScoreUploaded_t>();
    private static CallResult<LeaderboardScoresDownloaded_t> m_downloadScore = new CallResult<LeaderboardScoresDownloaded_t>();
    private static CallResult<LeaderboardScoresDownloaded_t> m_downloadScore2 = new CallResult<LeaderboardScoresDownloaded_t>();

    /// <summary>
    /// Ten slots match the -4 to 5 window requested in DownloadScores.
    /// </summary>
    private static LeaderboardEntry_t[] m_hSteamLeaderboardEntries = new LeaderboardEntry_t[10];
    private static LeaderboardEntry_t[] m_hSteamLeaderboardTopEntries = new LeaderboardEntry_t[3];

    /// <summary>
    /// Each read starts a new download and returns the array at once, so the caller sees rows from
    /// an earlier download; the first read returns default entries.
    /// </summary>
    public static LeaderboardEntry_t[] M_hSteamLeaderboardEntries {
        get {
            DownloadScores();
            return SteamLeaderboards2.m_hSteamLeaderboardEntries;
        }
    }

    public static LeaderboardEntry_t[] M_hSteamLeaderboardTopEntries {
        get {
            DownloadTopScores();
            return SteamLeaderboards2.m_hSteamLeaderboardTopEntries;
        }
    }


    // Use this for initialization
    void Start() {
        // Keeps this object, and with it the Update pump, alive across scene loads.
        DontDestroyOnLoad(gameObject);
        Init();
    }

    public static void UpdateScore(int score) {
        // Before the find succeeds, s_currentLeaderboard is still the default handle, so the
        // upload is refused with a log.
        if (!s_initialized) {
            Debug.Log("Can't upload to the leaderboard because isn't loadded yet");
            return;
        }


        SteamAPICall_t handle = SteamUserStats.UploadLeaderboardScore(s_currentLeaderboard, s_leaderboardMethod,
                                                                        score,
                                                                        null, 0);
        
        // The upload result reaches the handler only when callbacks are next pumped, on a later frame.
        m_uploadResult.Set(handle, OnLeaderboardUploadResult);
    }
    public void Init() {
        StartCoroutine(InitCoroutine());
    }

    public IEnumerator InitCoroutine() {
        // If Steam isn't ready, waits a frame and starts a fresh coroutine, so the check repeats
        // every frame until SteamManager reports ready.
        if (!SteamManager.Initialized) {
            yield return null;
            Init();
            yield break;
        }

        // Two finds for the same name, one per handle field. Only a found board for the upload
        // handle sets s_initialized.
        SteamAPICall_t handle = SteamUserStats.FindLeaderboard(s_leaderboardName2);
        SteamAPICall_t handle2 = SteamUserStats.FindLeaderboard(s_leaderboardName2);
        m_findResult.Set(handle, OnLeaderboardFindResult);
        m_findResult2.Set(handle2, OnLeaderboardFindTopResult);
        InitTimer();
    }

    private static void OnLeaderboardFindResult(LeaderboardFindResult_t pCallback, bool failure) {
        // A failed request or a missing board leaves s_initialized false, so uploads keep being
        // refused.
        if (failure || pCallback.m_bLeaderboardFound == 0) {
            return;
        }
        s_currentLeaderboard = pCallback.m_hSteamLeaderboard;
        s_initialized = true;
    }

    private static void OnLeaderboardFindTopResult(LeaderboardFindResult_t pCallback, bool failure) {
        // Only DownloadTopScores reads this handle.
        s_currentLeaderboard2 = pCallback.m_hSteamLeaderboard;
    }

    private static void OnLeaderboardUploadResult(LeaderboardScoreUploaded_t pCallback, bool failure) {
        // Only logs the outcome; nothing else reacts to an upload result.
        Debug.Log(
            "STEAM LEADERBOARDS: failure - " + failure 
            + " Completed - " + pCallback.m_bSuccess
            + " NewScore: "+ pCallback.m_nGlobalRankNew
            +" Score "+ pCallback.m_nScore
            + " HasChanged - "+ pCallback.m_bScoreChanged);
    }
    static private bool DownloadScores() {
        // Ranks are relative to the user: a user at rank 20 asks for ranks 16 to 25, ten rows.
        SteamAPICall_t handle = SteamUserStats.DownloadLeaderboardEntries(s_currentLeaderboard,
            k_ELeaderboardDataRequestGlobalAroundUser,
            -4, 5);
        m_downloadScore.Set(handle, OnDownloadScore);
        return true;
    }
    static private bool DownloadTopScores() {
        // Global ranks 1 to 3 inclusive, the top three rows.
        SteamAPICall_t handle = SteamUserStats.DownloadLeaderboardEntries(s_currentLeaderboard2,
            k_ELeaderboardDataRequestGlobal,
            1, 3);
        m_downloadScore2.Set(handle, OnDownloadTopScore);
        return true;
    }
    private static void OnDownloadScore(LeaderboardScoresDownloaded_t pCallback, bool failure) {
        // On failure the array and count stay as the last success left them.
        if (!failure) {
            // The cap keeps writes inside the ten-slot array; 7 returned rows fill indexes 0 to 6
            // and leave 7 to 9 untouched.
            m_nLeaderboardEntries = Mathf.Min(pCallback.m_cEntryCount, 10);
            for (int i = 0; i < m_nLeaderboardEntries; i++) {
                SteamUserStats.GetDownloadedLeaderboardEntry(
                    pCallback.m_hSteamLeaderboardEntries, i,
                    out m_hSteamLeaderboardEntries[i], null, 0);
            }
        }
    }
    private static void OnDownloadTopScore(LeaderboardScoresDownloaded_t pCallback, bool failure) {
        if (!failure) {
            // With ranks 1 to 3 requested, a board with two players returns two rows, filling
            // indexes 0 and 1.
            m_nLeaderboardTopEntries = Mathf.Min(pCallback.m_cEntryCount, 10);
            for (int i = 0; i < m_nLeaderboardTopEntries; i++) {
                SteamUserStats.GetDownloadedLeaderboardEntry(
                    pCallback.m_hSteamLeaderboardEntries, i,
                    out m_hSteamLeaderboardTopEntries[i], null, 0);
            }
        }
    }
    public static void InitTimer() {
        // A due time of 0 gives the first tick at once, then one tick every 1000 ms. The ticks run
        // on a pool thread, so each only marks the pending Steam results for Update to deliver on
        // the main thread, where the game reads them.
        timer1 = new System.Threading.Timer(new TimerCallback(timer1_Tick));
        timer1.Change(0, 1000);
    }
    /// <summary>
    /// Held in a static field so the timer stays referenced and keeps ticking.
    /// </summary>
    static System.Threading.Timer timer1;
    /// <summary>
    /// Volatile so the pool thread's write is seen by the main thread's read in Update.
    /// </summary>
    private static volatile bool s_callbacksDue;
    private static void timer1_Tick(object state) {
        s_callbacksDue = true;
    }

    void Update() {
        if (s_callbacksDue) {
            // Clearing before the pump lets a tick during the pump set the flag again for a later
            // frame.
            s_callbacksDue = false;
            SteamAPI.RunCallbacks();
        }
    }

}
