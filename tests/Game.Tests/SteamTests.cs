/*
 * Exercises the Steam-backed game systems end to end. Each test builds a scene with the SteamScene
 * helpers, seeds Steam stats, leaderboard entries or mission assets, raises game events, and
 * advances frames or seconds. It then reads results back through SteamUserStats or the UI texts,
 * so the stats act as the persisted state that the systems under test write. Start has to run
 * before the systems that need Steam, except where a test checks their behaviour without Steam or
 * with Steam arriving late.
 */
using System.Linq;
using System.Reflection;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static SteamScene;

public class SteamTests : EngineTest
{
    /// <summary>
    /// Both overloads go through the EventsManager singleton, so Start, or an EventsManager created
    /// by hand, must already exist.
    /// </summary>
    private static void Fire(AchievementType type) => Singleton<EventsManager>.Instance.TriggerEvent(type);

    private static void Fire(EventsTypes type) => Singleton<EventsManager>.Instance.TriggerEvent(type);

    /// <summary>
    /// First throws when no achievement of that type was loaded, so this helper only fits tests
    /// where Steam defined the achievements.
    /// </summary>
    private static int Progress(AchievementsSystem system, AchievementType type) => system.AchievementsData.First(a => a.Type == type).CurrentProgress;

    // Achievements

    [Fact]
    public void AchievementsStartFromSteamUnlockOnceAndStoreCountedStats()
    {
        Start();
        // The stat and the unlock are seeded before Achievements, so the system reads 4 and the
        // KillShiva unlock from Steam at startup rather than from events.
        SteamUserStats.SetStat("ClonesUsed", 4);
        SteamUserStats.SetAchievement("KillShiva");
        AchievementsSystem system = Achievements();

        // Creating a CloneManager counts as one clone use, which turns the seeded 4 into the 5
        // asserted below.
        new GameObject("Clone").AddComponent<CloneManager>();
        Fire(AchievementType.KillGilgamesh);
        // The second KillGilgamesh must not push progress past 1, because an achievement unlocks
        // only once.
        Fire(AchievementType.KillGilgamesh);
        Fire(AchievementType.KillShiva);
        EngineHost.Frame();

        Assert.Equal(5, Stat("ClonesUsed"));
        Assert.True(Achieved(AchievementType.KillGilgamesh));
        Assert.Equal(1, Progress(system, AchievementType.KillGilgamesh));
        // KillShiva reads 1 from the earlier unlock and stays at 1 after its new event, so
        // progress starts from Steam and is not counted twice.
        Assert.Equal(1, Progress(system, AchievementType.KillShiva));
        Assert.False(Achieved(AchievementType.KillMagicForger));
    }

    [Fact]
    public void WithoutSteamNoAchievementIsDefined()
    {
        // No SteamManager is created, so the system starts with Steam unavailable.
        SteamStandIn.Reset();
        new GameObject("EventsManager").AddComponent<EventsManager>();
        AchievementsSystem system = Achievements();

        Fire(AchievementType.KillGilgamesh);

        Assert.Empty(system.AchievementsData);
    }

    [Fact]
    public void AllStaffsAndAllBossesUnlockOnlyWhenEachPartIsUnlocked()
    {
        Start();
        Achievements();
        Add<StaffsExtraAchievements>();
        Add<BossExtraAchievements>();
        // The component is disabled before activation, and the test sets ContainedSpells by hand.
        PlayerSpellsManager spells = Add<PlayerSpellsManager>(p => p.enabled = false);
        spells.ContainedSpells = new[] { SpellsTypes.Fire, SpellsTypes.Frost };
        // Two staff finishes are seeded as stats, and the held spells lack Thunder until the
        // second round.
        SteamUserStats.SetStat("FinishedWithArcaneStaff", 1);
        SteamUserStats.SetStat("FinishedWithBasicStaff", 1);
        Fire(AchievementType.CollectFireStaff);
        Fire(AchievementType.CollectFrostStaff);
        Fire(AchievementType.CollectArcaneStaff);
        Fire(AchievementType.KillGilgamesh);
        Fire(AchievementType.KillShiva);
        EngineHost.Frame();

        Fire(EventsTypes.OnTakeStaff);
        Fire(EventsTypes.OnBossDie);
        // The test expects the combined checks only after about two seconds, hence 2.1 seconds of
        // frames.
        EngineHost.RunSeconds(2.1f);
        // The thunder staff and the MagicForger kill are still missing, so no aggregate
        // achievement may unlock yet, while finishing the game once needs no full set.
        Assert.False(Achieved(AchievementType.CollectAllStaffs));
        Assert.False(Achieved(AchievementType.KillAllBosses));
        Assert.False(Achieved(AchievementType.FinishedWithAllStaffs));
        Assert.True(Achieved(AchievementType.FinishedGameOnce));

        // The last staff, the last boss and a held Thunder spell complete every set on the next
        // OnTakeStaff and OnBossDie.
        Fire(AchievementType.CollectThunderStaff);
        Fire(AchievementType.KillMagicForger);
        spells.ContainedSpells = new[] { SpellsTypes.Thunder, SpellsTypes.Fire };
        Fire(EventsTypes.OnTakeStaff);
        Fire(EventsTypes.OnBossDie);
        EngineHost.RunSeconds(2.1f);
        Assert.True(Achieved(AchievementType.CollectAllStaffs));
        Assert.True(Achieved(AchievementType.KillAllBosses));
        Assert.True(Achieved(AchievementType.FinishedWithAllStaffs));
    }

    [Fact]
    public void AKillIsFlawlessOnlyWithoutPlayerDamageSinceEnable()
    {
        Start();
        Achievements();
        // AchievementOnDeath is set while the object is still inactive, before its enable logic
        // runs.
        FlawlesslyKilledAchievementChecker orc = Add<FlawlesslyKilledAchievementChecker>(c => c.AchievementOnDeath = AchievementType.FlawlessKillOrc);
        FlawlesslyKilledAchievementChecker ent = Add<FlawlesslyKilledAchievementChecker>(c => c.AchievementOnDeath = AchievementType.FlawlessKillEnt);

        // Both checkers are already enabled when the player is hit, so both start out tainted.
        Fire(EventsTypes.OnPlayerDamage);
        orc.gameObject.SetActive(false);
        // Re-enabling the orc clears its damage record, so deactivating it next counts as a
        // flawless kill. The ent is deactivated without a fresh enable and stays unearned.
        orc.gameObject.SetActive(true);
        orc.gameObject.SetActive(false);
        ent.gameObject.SetActive(false);

        Assert.True(Achieved(AchievementType.FlawlessKillOrc));
        Assert.False(Achieved(AchievementType.FlawlessKillEnt));
    }

    // Missions

    private static string[] Rows(GameObject container) =>
        Enumerable.Range(0, container.transform.childCount).Select(i => container.transform.GetChild(i).GetComponentInChildren<TextMeshProUGUI>().text).ToArray();

    [Fact]
    public void AMissionCompletedInPlayIsStoredPaidUnlockedAndNotOfferedAgain()
    {
        Start();
        // Bit n of Missions_1to30 marks mission n as done. Here 1 << 1 is 0b10, so mission 1
        // (Kill1) is already complete and is not offered.
        SteamUserStats.SetStat("Missions_1to30", 1 << 1);
        SteamUserStats.SetStat("Money", 10);
        // One portal has already been entered, so Portals3 needs one more to reach its
        // PortalsAmount of 2.
        SteamUserStats.SetStat("PortalEnterAmount", 1);
        Mission<ManyPortalsMissionInfo>(3, "Portals3", 50).PortalsAmount = 2;
        Mission<KillManyMissionInfo>(1, "Kill1");
        Mission<KillManyTargetMissionInfo>(2, "Target2").TargetName = "Nobody";
        Add<MoneyManager>();
        // Gives MoneyManager time to load the Steam balance of 10 before any mission pays out.
        EngineHost.RunSeconds(2.1f);
        MissionSystem missions = Missions(2);
        GameObject list = missions.MissionInfoContainer;
        // With Kill1 done and two slots, the offer takes the remaining ids in order: Target2, then
        // Portals3.
        Assert.Equal(new[] { "Target2 text", "Portals3 text" }, Rows(list));
        // Child 1 of the second row is its Progress text, which shows the seeded portal count
        // against the amount as 1/2.
        Assert.Equal("1/2", list.transform.GetChild(1).GetChild(1).GetComponent<TextMeshProUGUI>().text);

        // The second portal completes Portals3. Bit 3 is added (0b10 | 0b1000 = 0b1010), the prize
        // raises Money from 10 to 60, and the portal counter resets to 0.
        Fire(EventsTypes.EnterMayhemPortal);
        Assert.Equal(0b1010, Stat("Missions_1to30"));
        Assert.Equal(60, Stat("Money"));
        Assert.Equal(0, Stat("PortalEnterAmount"));
        Assert.True(Achieved("Portals3"));

        // Returning to the title screen rebuilds the list after a frame without the completed
        // mission, leaving one row and one live mission component.
        Fire(EventsTypes.ActiveInitialScreen);
        EngineHost.Frame();
        Assert.Equal(new[] { "Target2 text" }, Rows(list));
        Assert.Single(missions.CurrentMissionsComponents);
    }

    [Fact]
    public void MissionsAbove30UseTheSecondStatAndAnIdGapEndsTheOffer()
    {
        Start();
        // 0x7FFFFFFE sets bits 1 through 30, so missions 1 to 30 all count as done.
        SteamUserStats.SetStat("Missions_1to30", 0x7FFFFFFE);
        // In the second stat, bit (id − 30) marks a mission, so 1 << 1 marks mission 31 as done.
        SteamUserStats.SetStat("Missions_31to60", 1 << 1);
        for (int id = 1; id <= 32; id++)
        {
            Mission<ManyPortalsMissionInfo>(id, "Portals" + id).PortalsAmount = 1;
        }
        // There is no mission 33, so the offer stops at the gap and Portals34 is never listed,
        // even though slots remain.
        Mission<ManyPortalsMissionInfo>(34, "Portals34");
        MissionSystem missions = Missions(3);
        Assert.Equal(new[] { "Portals32" }, missions.ActiveMissions.Select(m => m.Name));

        // With PortalsAmount 1, one portal completes Portals32. It sets bit 2 of the second stat
        // (0b10 | 0b100 = 0b110) and leaves the first stat unchanged.
        Fire(EventsTypes.EnterMayhemPortal);
        Assert.Equal(0b110, Stat("Missions_31to60"));
        Assert.Equal(0x7FFFFFFE, Stat("Missions_1to30"));
    }

    [Fact]
    public void InPlayProgressRowsStackDownAndClearOnTheTitleScreen()
    {
        Start();
        // Each progress line is written into the row prefab's Text child.
        GameObject row = EngineHost.NewPrefab("ProgressRow");
        row.AddComponent<RectTransform>();
        EngineHost.NewPrefab("Text", row).AddComponent<TextMeshProUGUI>();
        GameObject container = new GameObject("Progress");
        Add<GameplayMissionsProgressManager>(p => { p.ProgressContainer = container; p.ProgressPrefab = row; });
        KillManyTargetMissionInfo target = Mission<KillManyTargetMissionInfo>(1, "Target1");
        target.TargetName = "Nobody";
        // With an Amount of 3, the row reads 0/3 until kills are counted.
        target.Amount = 3;
        Mission<KillTargetWithComboMissionInfo>(2, "Combo2").TargetName = "Nobody";
        Missions(2);
        EngineHost.Frame();

        // Starting a time-attack game creates one progress row per active mission.
        Fire(EventsTypes.GameBegin_TimeAttack);
        Assert.Equal(new[] { "Nobody defeated: 0/3", "Nobody defeated with combo" }, Rows(container));
        // Rows stack downward, so the second row sits at y = −40.
        Assert.Equal(-40f, container.transform.GetChild(1).GetComponent<RectTransform>().anchoredPosition.y);

        // The title screen event removes every row once a frame has passed.
        Fire(EventsTypes.ActiveInitialScreen);
        EngineHost.Frame();
        Assert.Equal(0, container.transform.childCount);
    }

    // Raised as EnemyHealthPoints.OnDeath raises it.
    private static void EnemyDies(string name) =>
        ((System.Action<GameObject>)typeof(EnemyHealthPoints).GetField("EnemyDeath", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))(new GameObject(name));

    [Fact]
    public void KillMissionsCountTheirTargetByNameAndTheComboKillNeedsTheFullCombo()
    {
        Start();
        // Money is static, so it is reset to keep balances from other tests out of the 30 asserted
        // below.
        MoneyManager.Money = 0;
        KillManyTargetMissionInfo knights = Mission<KillManyTargetMissionInfo>(1, "Knights", 10);
        knights.TargetName = "Knight";
        knights.Amount = 2;
        Mission<KillTargetWithComboMissionInfo>(2, "ComboMage", 20).TargetName = "Mage";
        Missions(2);
        // At combo 1, a target kill does not count for the combo mission.
        ComboManager.ComboModifier = 1f;

        // The Mage-1 death must not complete ComboMage, and at most one of these three deaths can
        // count toward Knights, because a second would reach Amount 2 before the check.
        EnemyDies("Knight-3");
        EnemyDies("Mage-1");
        EnemyDies("Knightly-1");
        Assert.Equal(0, Stat("Missions_1to30"));
        // This kill brings Knights to 2 and sets bit 1.
        EnemyDies("Knight");
        Assert.Equal(0b10, Stat("Missions_1to30"));
        // At the maximum combo, the Mage kill completes ComboMage (bit 2). Knight-1 comes after
        // Knights is done and pays nothing more, so Money is 10 + 20 = 30.
        ComboManager.ComboModifier = ComboManager.ComboModifierMaximumValue;
        EnemyDies("Mage-2");
        EnemyDies("Knight-1");
        // ComboModifier is static and would otherwise carry into later tests.
        ComboManager.ComboModifier = 1f;
        Assert.Equal(0b110, Stat("Missions_1to30"));
        Assert.Equal(30, Stat("Money"));
    }

    // Money

    [Fact]
    public void MoneyIsReadFromSteamAndSpendingStopsAtZero()
    {
        Start();
        SteamUserStats.SetStat("Money", 30);
        // This stale static value must be replaced by the Steam balance.
        MoneyManager.Money = 999;
        Add<MoneyManager>();
        // 2.1 seconds of frames let MoneyManager complete its read of the Steam balance.
        EngineHost.RunSeconds(2.1f);
        Assert.Equal(30, MoneyManager.Money);

        // Spending 50 out of 30 clamps the balance to 0 instead of going negative, and the Money
        // stat is written with the result.
        MoneyManager.SpendMoney(50);
        Assert.Equal(0, Stat("Money"));
        MoneyManager.IncrementMoney(5);
        Assert.Equal(5, Stat("Money"));
    }

    [Fact]
    public void MoneyWaitsForASteamThatStartsLate()
    {
        // Steam is reset but not started, so MoneyManager finds it unavailable.
        SteamStandIn.Reset();
        MoneyManager.Money = 999;
        Add<MoneyManager>();
        // Even after 2.5 seconds the static 999 remains, because nothing could be read.
        EngineHost.RunSeconds(2.5f);
        Assert.Equal(999, MoneyManager.Money);

        // Once Steam starts, the waiting manager picks up the balance within one frame.
        Start();
        SteamUserStats.SetStat("Money", 7);
        EngineHost.Frame();
        Assert.Equal(7, MoneyManager.Money);
    }

    // Store

    private static T Recorder<T>(string stat) where T : StoreRecorder
    {
        // StatName is set before activation, and the Button is added only after the object is
        // active.
        T recorder = Add<T>(r => r.StatName = stat);
        recorder.gameObject.AddComponent<Button>();
        return recorder;
    }

    /// <summary>
    /// Seeds the balance and builds a three-item catalog priced 60, 40 and 30, adding MoneyManager
    /// before StoreManager.
    /// </summary>
    private static StoreManager Store(int money)
    {
        SteamUserStats.SetStat("Money", money);
        StoreCatalog catalog = ScriptableObject.CreateInstance<StoreCatalog>();
        catalog.Itens = new[]
        {
            new StoreCatalog.CatalogItem { Stat = "Rune1", Price = 60 },
            new StoreCatalog.CatalogItem { Stat = "Staff1", Price = 40 },
            new StoreCatalog.CatalogItem { Stat = "Map1", Price = 30 }
        };
        Add<MoneyManager>();
        return Add<StoreManager>(s => s.Catalog = catalog);
    }

    [Fact]
    public void TheStoreRestoresPastPurchasesAndBuysWhatTheMoneyCovers()
    {
        Start();
        // Staff1 counts as owned, so it must come back available with its buy button disabled.
        SteamUserStats.SetStat("Staff1", 1);
        RuneStoreRecorder rune = Recorder<RuneStoreRecorder>("Rune1");
        rune.Rune = rune.gameObject.AddComponent<PickableRune>();
        StaffStoreRecorder staff = Recorder<StaffStoreRecorder>("Staff1");
        staff.Staff = staff.gameObject.AddComponent<PickableStaff>();
        MapStoreRecorder map = Recorder<MapStoreRecorder>("Map1");
        GameObject mapObject = new GameObject("Map");
        mapObject.SetActive(false);
        map.Map = mapObject.AddComponent<MapInfo>();
        // The store is created after the recorders, with 70 to spend.
        Store(70);
        EngineHost.RunSeconds(2.1f);
        Assert.True(staff.Staff.Avaliable);
        Assert.False(staff.BuyButton.interactable);
        Assert.False(rune.Rune.Avaliable);

        // Rune1 costs 60 of the 70 and leaves 10. Map1 at 30 is then unaffordable, so its stat
        // stays 0 and its button stays interactable.
        rune.OnBuyButton();
        map.OnBuyButton();

        Assert.True(rune.Rune.Avaliable);
        Assert.False(rune.BuyButton.interactable);
        Assert.Equal(1, Stat("Rune1"));
        Assert.Equal(10, Stat("Money"));
        Assert.False(map.Map.Avaliable);
        Assert.Equal(0, Stat("Map1"));
        Assert.True(map.GetComponent<Button>().interactable);

        GameObject title = new GameObject("InitialScreen");
        title.SetActive(false);
        // InitialScreen is assigned while the panel is still inactive.
        UIStore panel = Add<UIStore>(u => u.InitialScreen = title);
        // Closing the store shows the title screen again and hides the store panel.
        panel.OnCloseButton();
        Assert.True(title.activeSelf);
        Assert.False(panel.gameObject.activeSelf);
    }

    [Fact]
    public void AnItemMissingFromTheCatalogIsNotSold()
    {
        Start();
        // This stat name has no catalog entry.
        RuneStoreRecorder rune = Recorder<RuneStoreRecorder>("NotInCatalog");
        rune.Rune = rune.gameObject.AddComponent<PickableRune>();
        Store(70);
        EngineHost.RunSeconds(2.1f);

        // Buying the item changes neither its ownership nor the balance of 70.
        rune.OnBuyButton();

        Assert.False(rune.Rune.Avaliable);
        Assert.Equal(0, Stat("NotInCatalog"));
        Assert.Equal(70, Stat("Money"));
    }

    // Leaderboards

    private static string[] Column(TextMeshProUGUI[] texts, int count) => texts.Take(count).Select(t => t.text).ToArray();

    /// <summary>
    /// Reads a public array field by name, because the manager type only arrives as a Type
    /// parameter.
    /// </summary>
    private static TextMeshProUGUI[] Field(Component board, string name) => (TextMeshProUGUI[])board.GetType().GetField(name).GetValue(board);

    [Theory]
    [InlineData(typeof(SteamLeaderboards), typeof(LeaderBoardManager), "1", "BestScore0")]
    [InlineData(typeof(SteamLeaderboards2), typeof(LeaderBoardManager2), "2", "BestScore1")]
    [InlineData(typeof(SteamLeaderboards3), typeof(LeaderBoardManager3), "3", "BestScore2")]
    public void TheBestScoreIsUploadedKeptBestAndShownAroundTheUserAndInTheTopThree(System.Type leaderboard, System.Type manager, string name, string stat)
    {
        Start();
        // Sets the name under which the uploaded score appears.
        SteamStandIn.PersonaName = "Me";
        SteamStandIn.AddLeaderboardEntry(name, "Ana", 900);
        SteamStandIn.AddLeaderboardEntry(name, "Bob", 700);
        SteamStandIn.AddLeaderboardEntry(name, "Cid", 400);
        // The seeded best score of 500 is uploaded and ranks between Bob (700) and Cid (400).
        SteamUserStats.SetStat(stat, 500);
        // SteamLeaderboards is always added, and the second or third board is added beside it when
        // that board is under test.
        Add<SteamLeaderboards>();
        if (leaderboard != typeof(SteamLeaderboards))
        {
            Add(leaderboard);
        }
        EngineHost.RunFrames(2);
        Transform ui = new GameObject("Leaderboard").transform;
        // The manager's text arrays are filled while it is inactive: ten rows around the user and
        // three for the top.
        Component board = Add(manager, b =>
        {
            foreach (string field in new[] { "RankPositions", "RankNames", "RankPoints", "TopRankPositions", "TopRankNames", "TopRankPoints" })
            {
                b.GetType().GetField(field).SetValue(b, Texts(field.StartsWith("Top") ? 3 : 10, ui));
            }
        });
        // 4.5 seconds of frames let the upload and the downloads finish before the texts are read.
        EngineHost.RunSeconds(4.5f);
        Assert.Equal(new[] { "1", "2", "3", "4" }, Column(Field(board, "RankPositions"), 4));
        Assert.Equal(new[] { "Ana", "Bob", "Me", "Cid" }, Column(Field(board, "RankNames"), 4));
        Assert.Equal(new[] { "900", "700", "500", "400" }, Column(Field(board, "RankPoints"), 4));
        Assert.Equal(new[] { "Ana", "Bob", "Me" }, Column(Field(board, "TopRankNames"), 3));

        // A lower score of 300 is submitted through the board's static UpdateScore.
        leaderboard.GetMethod("UpdateScore").Invoke(null, new object[] { 300 });
        // The board keeps the best score, so the user's 500 is still shown after the refresh.
        EngineHost.RunSeconds(6f);
        Assert.Equal(new[] { "900", "700", "500", "400" }, Column(Field(board, "RankPoints"), 4));
    }

    [Fact]
    public void TheThirdBoardFillsItsRowsThroughGambiFix()
    {
        Start();
        // There is a single entry, Ana with 90, so the user's 250 ranks first.
        SteamStandIn.AddLeaderboardEntry("3", "Ana", 90);
        SteamUserStats.SetStat("BestScore2", 250);
        Add<SteamLeaderboards>();
        Add<SteamLeaderboards3>();
        EngineHost.RunFrames(2);
        // The panel stays inactive until every child and field is in place.
        GameObject panel = new GameObject("Leaderboard3");
        panel.SetActive(false);
        Transform rows = new GameObject("Rows").transform;
        rows.SetParent(panel.transform, false);
        // The Title text is child 0 of Rows, so ranking rows start at child 1.
        Text("Title", rows);
        for (int i = 0; i < 10; i++)
        {
            Transform row = new GameObject("Ranking" + i).transform;
            row.SetParent(rows, false);
            // Each ranking row holds three texts: position, name and points.
            Texts(3, row);
        }
        LeaderBoardManager3 board = panel.AddComponent<LeaderBoardManager3>();
        board.TopRankPositions = Texts(3, panel.transform);
        board.TopRankNames = Texts(3, panel.transform);
        board.TopRankPoints = Texts(3, panel.transform);
        panel.AddComponent<GambiFix>();
        panel.SetActive(true);
        EngineHost.RunSeconds(4.5f);

        // No persona name is set here, so the user's row shows Player.
        Assert.Equal("Player", rows.GetChild(1).GetChild(1).GetComponent<TextMeshProUGUI>().text);
        Assert.Equal("250", rows.GetChild(1).GetChild(2).GetComponent<TextMeshProUGUI>().text);
        Assert.Equal("2", rows.GetChild(2).GetChild(0).GetComponent<TextMeshProUGUI>().text);
        Assert.Equal("Ana", rows.GetChild(2).GetChild(1).GetComponent<TextMeshProUGUI>().text);

        // A download's rows arrive with a frame, not from a timer thread between frames.
        SteamStandIn.AddLeaderboardEntry("3", "Bob", 500);
        _ = SteamLeaderboards3.M_hSteamLeaderboardEntries;
        System.Threading.Thread.Sleep(2100);
        // Bob's 500 has been seeded, yet after the wait the first entry is still the user's 250.
        Assert.Equal(250, SteamLeaderboards3.M_hSteamLeaderboardEntries[0].m_nScore);
        EngineHost.Frame();
        // After one frame the new download is in place, and Bob leads with 500.
        Assert.Equal(500, SteamLeaderboards3.M_hSteamLeaderboardEntries[0].m_nScore);
    }

    [Fact]
    public void ALeaderboardWaitingForSteamStartsOneTimer()
    {
        new GameObject("EventsManager").AddComponent<EventsManager>();
        // Counting active timers before and after the run bounds how many timers the waiting board
        // started.
        long timers = System.Threading.Timer.ActiveCount;
        Add<SteamLeaderboards>();
        // During these thirty frames there is no Steam, so the board keeps waiting.
        EngineHost.RunFrames(30);
        Start();
        EngineHost.RunFrames(2);
        // The range of 0 to 2 allows a couple of timers, but not one per waited frame.
        Assert.InRange(System.Threading.Timer.ActiveCount - timers, 0, 2);
        Assert.True(SteamLeaderboards.Instance.Initialized);
    }

    // SteamScript

    [Fact]
    public void SteamScriptShowsThePersonaNameAndOnSpaceTheNumberOfCurrentPlayers()
    {
        Start();
        SteamStandIn.PersonaName = "Me";
        SteamStandIn.CurrentPlayers = 42;
        // Log sets GAME_LOG to 1 and captures the console output while the script runs.
        string log = Log(() =>
        {
            Add<SteamScript>();
            EngineHost.Frame();
            // Pressing Space asks for the current player count, which SteamStandIn.CurrentPlayers
            // supplies as 42.
            EngineHost.Tap(KeyCode.Space);
            EngineHost.Frame();
        });
        // The persona name is written on a line of its own.
        Assert.Contains("Me" + System.Environment.NewLine, log);
        Assert.Contains("The number of players playing your game: 42", log);
    }
}

// Missions played through a round of the start's time-attack scene.
public class SteamRoundTests : TimeAttackTest
{
    [Fact]
    public void ThePointsAndAllKillsMissionsCompleteOnceFromTheRoundsKills()
    {
        // Kill1 needs three kills for a prize of 5, and Points2 needs 20 points for a prize of 7.
        Mission<KillManyMissionInfo>(1, "Kill1", 5).Amount = 3;
        Mission<ManyPointsMissionInfo>(2, "Points2", 7).PointsAmount = 20;
        Missions(2);
        // Return starts the round.
        EngineHost.Tap(KeyCode.Return);

        // A single goblin's points fall short of 20, so nothing completes yet.
        Kill(Goblin(Vector3.zero));
        Assert.Equal(0, Stat("Missions_1to30"));
        // The second goblin brings the points to 20, so Points2 sets bit 2 (0b100).
        Kill(Goblin(Vector3.zero));
        Assert.Equal(0b100, Stat("Missions_1to30"));
        // The third kill completes Kill1 (bit 1, giving 0b110). The fourth pays nothing again, so
        // Money is 5 + 7 = 12.
        Kill(Goblin(Vector3.zero));
        Kill(Goblin(Vector3.zero));
        Assert.Equal(0b110, Stat("Missions_1to30"));
        Assert.Equal(12, Stat("Money"));
        Assert.True(Achieved("Kill1") && Achieved("Points2"));
    }
}
