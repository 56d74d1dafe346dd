/*
 * Each time-attack test starts from the same scene built here. The base constructor has already
 * reset the engine and the game's statics. This constructor then sets the statics a new process
 * starts with, seeds the random generator, loads the scene and runs ten frames before the test
 * body begins. The properties and helpers give tests short access to the scene's managers and to
 * spawning, killing and losing.
 */
using Steamworks;
using UnityEngine;

// The time-attack scene of the start (example/TimeAttackRun), loaded fresh for each test.
public abstract class TimeAttackTest : EngineTest
{
    protected TimeAttackTest()
    {
        // The game's statics as a fresh process has them.
        MapManager._currentMapIndex = 0;
        MoneyManager.Money = 0;
        GameplayManager.IsTransiting = false;
        PauseUI.IsPaused = false;
        PlayerAttacks.AdditionalDamage = 0;
        SteamStandIn.Reset();
        // A fixed seed makes random choices such as spawn positions repeat from run to run, so the
        // tests' range checks give the same result each time.
        Random.InitState(7);
        TimeAttackRun.LoadScene();
        EngineHost.RunFrames(10);
    }

    /// <summary>
    /// Each property looks its object up again on every access, so it reflects the scene as it is
    /// at that moment.
    /// </summary>
    protected static TimeAttack.GameplayManager Gameplay => Singleton<TimeAttack.GameplayManager>.Instance;
    protected static LevelManager Level => Singleton<LevelManager>.Instance;
    protected static UIManager UI => Singleton<UIManager>.Instance;
    protected static InitialScreen Initial => Object.FindObjectOfType<InitialScreen>();
    protected static PlayerManager Player => Singleton<InputHandler>.Instance.GetComponent<PlayerManager>();
    protected static PunctuationManager Score => Gameplay._punctuationManager;

    protected static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    protected static GameObject Goblin(Vector3 position)
    {
        GameObject goblin = Singleton<ObjectPool>.Instance.GetPooledGameObject("Goblin");
        goblin.transform.position = position;
        // The goblin is added to Level.Enemies by hand, because the tests that follow check that
        // list.
        Level.Enemies.Add(goblin);
        return goblin;
    }

    protected static void Kill(GameObject entity) => entity.GetComponent<EntityHealthPoints>().ReceiveDamage(1000);

    protected static void LoseRound()
    {
        Kill(Player.gameObject);
        EngineHost.RunUntil(() => UI.LoseGameUI.activeSelf, 300);
    }

    protected static int BoardScore(string personaName)
    {
        // The first read is discarded, and the two frames after it let that read fill the entries
        // before the loop scans them.
        _ = SteamLeaderboards.M_hSteamLeaderboardEntries;
        EngineHost.RunFrames(2);
        foreach (LeaderboardEntry_t row in SteamLeaderboards.M_hSteamLeaderboardEntries)
        {
            // Rows without a positive global rank are skipped, and if no ranked row has the
            // persona name the method returns -1.
            if (row.m_nGlobalRank > 0 && SteamFriends.GetFriendPersonaName(row.m_steamIDUser) == personaName)
            {
                return row.m_nScore;
            }
        }
        return -1;
    }
}
