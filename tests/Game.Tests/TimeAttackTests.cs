/*
 * Drives the time-attack scene through key taps, mouse and axis input, frame runs and direct
 * calls, then checks screens, managers, Steam stats and leaderboards against exact numbers. Each
 * test begins from the scene that the base class has freshly loaded. The numbered section comments
 * group the tests by area: initial screen, maps and store, the round, score and combo, end of
 * round, loadout, powerup trees and the legacy prototype. Private helpers build store items, staff
 * and rune choosers, a crowded arena and pooled goblins, and count spawn positions in viewport
 * space.
 */
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using Steamworks;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using Xunit;

public class TimeAttackTests : TimeAttackTest
{
    // 1. Initial screen

    [Fact]
    public void ReturnStartsARoundAndTheScreenShowsTheMoney()
    {
        // The Money stat is set before any MoneyManager exists, and within 2.1 s the new manager's
        // amount reaches the initial screen's money text as 250.
        SteamUserStats.SetStat("Money", 250);
        new GameObject("MoneyManager").AddComponent<MoneyManager>();
        EngineHost.RunSeconds(2.1f);
        Assert.Equal("250", Initial.MoneyText.text);

        // Return on the initial screen starts a round on the unlocked first map. This hides the
        // initial UI and shows the gameplay UI.
        EngineHost.Tap(KeyCode.Return);

        Assert.True(TimeAttack.GameplayManager.TimeAttackBegan);
        Assert.False(Initial.InitialScreenUI.activeSelf);
        Assert.True(UI.GameplayUI.activeSelf);
    }

    [Fact]
    public void ALockedMapIsRefusedAndTheLeaderboardFollowsTheMap()
    {
        // Index 1 selects the desert map, which starts locked. The name text is refreshed by hand,
        // and one frame lets the leaderboard objects switch over.
        Object.FindObjectOfType<MapManager>().NextMap();
        Initial.ChangeMapNameText();
        EngineHost.Frame();

        Assert.Equal("Desert", Initial.MapName.text);
        // Leaderboards is indexed by map, so only the entry for map 1 is shown.
        Assert.False(Initial.Leaderboards[0].activeSelf);
        Assert.True(Initial.Leaderboards[1].activeSelf);

        // The key and the button are both tried, and neither starts a round while the chosen map
        // is unavailable.
        EngineHost.Tap(KeyCode.Return);
        Initial.OnStartButton();
        Assert.False(TimeAttack.GameplayManager.TimeAttackBegan);
        Assert.True(Initial.InitialScreenUI.activeSelf);
    }

    // 2. Maps and buying one

    [Fact]
    public void TheMapCarouselClampsAndEachMapSetsTheLevels()
    {
        MapManager maps = Object.FindObjectOfType<MapManager>();
        MapInfo desert = Find<Transform>("MapManager").GetChild(1).GetComponent<MapInfo>();

        // PreviousMap at index 0 stays at 0 instead of wrapping round. The second NextMap also
        // leaves the index at 1, so the carousel stops at both ends.
        maps.PreviousMap();
        Assert.Equal(0, MapManager._currentMapIndex);
        maps.NextMap();
        maps.NextMap();

        Assert.Equal(1, MapManager._currentMapIndex);
        Assert.Equal("Desert", MapManager.MapName);
        Assert.Equal(1, Gameplay.CurrentMap);
        Assert.False(Gameplay.MapAvaliable);
        // Choosing a map hands its LevelDefinition to the level manager and deactivates the first
        // map's object.
        Assert.Same(desert.LevelDefinition, Level.LevelDefinition);
        Assert.False(Find<Transform>("MapManager").GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void BuyingAMapSpendsItsCatalogPriceAndUnlocksIt()
    {
        // The catalog prices the desert at 100. With 60 the purchase is refused and nothing is
        // spent. With 150 it goes through and leaves 50.
        MapStoreRecorder item = DesertStoreItem();
        Object.FindObjectOfType<MapManager>().NextMap();
        MoneyManager.Money = 60;
        // A locked map puts its blocked post-processing profile on the main camera. After the
        // purchase the normal profile takes its place.
        Assert.Same(Profile(item.Map, "_mapBlockedPostProcessingProfile"), Camera.main.GetComponent<PostProcessingBehaviour>().profile);

        item.OnBuyButton();
        Assert.False(item.Map.Avaliable);
        Assert.Equal(60, MoneyManager.Money);

        MoneyManager.Money = 150;
        item.OnBuyButton();

        Assert.Equal(50, MoneyManager.Money);
        Assert.True(item.Map.Avaliable);
        Assert.False(item.BuyButton.interactable);
        // The purchase is stored as the Steam stat MapDesert set to 1, which the store-restore
        // test relies on.
        SteamUserStats.GetStat("MapDesert", out int bought);
        Assert.Equal(1, bought);
        Assert.Same(Profile(item.Map, "_postProcessingProfile"), Camera.main.GetComponent<PostProcessingBehaviour>().profile);
        // Once the desert is bought, Return starts the round on the desert's first level.
        EngineHost.Tap(KeyCode.Return);
        Assert.True(TimeAttack.GameplayManager.TimeAttackBegan);
        Assert.Same(item.Map.LevelDefinition.Levels[0], Level._currentLevel);
    }

    [Fact]
    public void TheStoreRestoresAPastPurchaseFromTheSteamStat()
    {
        // The stat is set before the store item is created. Within 1.1 s the item marks the map as
        // available and disables its buy button without any purchase.
        SteamUserStats.SetStat("MapDesert", 1);
        MapStoreRecorder item = DesertStoreItem();

        EngineHost.RunSeconds(1.1f);

        Assert.True(item.Map.Avaliable);
        Assert.False(item.BuyButton.interactable);
    }

    private static object Profile(MapInfo map, string field)
    {
        // Reads a non-public MapInfo field by reflection, so the camera's profile can be compared
        // with it by reference.
        return typeof(MapInfo).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(map);
    }

    private static MapStoreRecorder DesertStoreItem()
    {
        // Builds a one-entry catalog that prices MapDesert at 100 and attaches it to a new
        // StoreManager. It then wires a store item with the same stat name to the desert, the
        // second child of MapManager.
        StoreCatalog catalog = new StoreCatalog();
        catalog.Itens = new[] { new StoreCatalog.CatalogItem { Stat = "MapDesert", Price = 100 } };
        new GameObject("Store").AddComponent<StoreManager>().Catalog = catalog;
        MapStoreRecorder item = new GameObject("DesertItem").AddComponent<MapStoreRecorder>();
        item.StatName = "MapDesert";
        item.BuyButton = item.gameObject.AddComponent<Button>();
        item.Map = Find<Transform>("MapManager").GetChild(1).GetComponent<MapInfo>();
        return item;
    }

    // 3. The round

    [Fact]
    public void ARoundSpawnsByStageCountsDownAndIsWonThroughTheMayhemPortal()
    {
        // The normal definition is kept so that the stage after the first one can be checked by
        // reference.
        LevelDefinition normal = Level.LevelDefinition;
        EngineHost.Tap(KeyCode.Return);
        EngineHost.RunSeconds(1f);
        // One second after Return the tutorial is showing.
        Assert.True(Find<TimeAttackTutorial>("Canvas").TutorialUI.activeSelf);

        EngineHost.RunSeconds(8f);
        Assert.Equal(3, Level.Enemies.Count);
        // After 9 s in all, three enemies are out, the timer reads about 11 and the tutorial is
        // gone. The text is parsed with the invariant culture so that the decimal point reads the
        // same in any locale.
        Assert.InRange(float.Parse(Find<MatchTimeBehaviour>("MatchTime").TimerText.text, CultureInfo.InvariantCulture), 10.9f, 11.1f);
        Assert.False(Find<TimeAttackTutorial>("Canvas").TutorialUI.activeSelf);

        EngineHost.RunSeconds(2f);
        // At 11 s the round has moved on to the normal definition's second stage.
        Assert.Same(normal.Levels[1], Level._currentLevel);

        EngineHost.RunSeconds(9.1f);
        // At 20.1 s (1 + 8 + 2 + 9.1) the round switches to the doom definition. The mayhem
        // indicator shows and the timer text hides, but the portal only appears 5 s later.
        Assert.Same(Level.LevelDefinitionDoom.Levels[0], Level._currentLevel);
        Assert.True(UI.MayhemIndicator.activeSelf);
        Assert.False(Find<MatchTimeBehaviour>("MatchTime").TimerText.gameObject.activeSelf);
        Assert.False(Gameplay.MayhemPortal.activeSelf);

        EngineHost.RunSeconds(5f);
        Assert.True(Gameplay.MayhemPortal.activeSelf);
        EngineHost.RunSeconds(1f);
        // One second after the portal appears it has grown to between 1.5 and 1.8 on x.
        Assert.InRange(Gameplay.MayhemPortal.transform.localScale.x, 1.5f, 1.8f);
        TimeAttackRun.PlayRound(1200);

        // After PlayRound's 1200 frames the round must be won and over. The win screen then shows
        // the points cut down to a whole number.
        Assert.True(Gameplay.Won);
        Assert.False(TimeAttack.GameplayManager.TimeAttackBegan);
        EngineHost.RunUntil(() => UI.WinGameUI.activeSelf, 120);
        Assert.False(UI.LoseGameUI.activeSelf);
        Assert.Equal(((int)Score.Points).ToString(), Score.WinScreenPoints.text);
    }

    [Fact]
    public void SpawnsLieOnTheScreenEdgeAndFavourTheWayThePlayerMoves()
    {
        TA_SpawnerManager spawner = Object.FindObjectOfType<TA_SpawnerManager>();
        // An arena crowded with colliders everywhere still gives an edge point.
        GameObject crowd = Crowd();
        // Even with a 200 by 200 box on the Collider layer covering the view, GetSpawnPosition
        // returns a point whose viewport x or y lies on the screen border.
        Vector3 blocked = Camera.main.WorldToViewportPoint(spawner.GetSpawnPosition());
        Assert.True(Edge(blocked.x) || Edge(blocked.y), blocked.ToString());
        Object.Destroy(crowd);
        EngineHost.Frame();
        // The map ends at the player, so rays at the screen's left edge miss the ground.
        GameObject.Find("WalkableGround").transform.position = new Vector3(100f, -0.5f, 0f);
        // With D held the player moves right. Of 40 spawns, at least 16 must lie on the right edge
        // within its middle half, y from 0.25 to 0.75.
        EngineHost.Press(KeyCode.D);
        int right = 0;
        for (int i = 0; i < 40; i++)
        {
            Vector3 viewport = Camera.main.WorldToViewportPoint(spawner.GetSpawnPosition());
            Assert.True(Edge(viewport.x) || Edge(viewport.y), viewport.ToString());
            right += Mathf.Abs(viewport.x - 1f) < 0.01f && viewport.y >= 0.25f && viewport.y <= 0.75f ? 1 : 0;
        }
        Assert.InRange(right, 16, 40);
    }

    [Fact]
    public void AStageWhoseRatesLeaveAGapSpawnsNothingThere()
    {
        // The first stage gets a single rate of 0, so no enemy is spawned during the first five
        // seconds of the round.
        Level.LevelDefinition.Levels[0].EnemiesRate = new[] { TimeAttackRun.Rate(0f) };
        EngineHost.Tap(KeyCode.Return);

        EngineHost.RunSeconds(5f);

        Assert.Empty(Level.Enemies);
    }

    /// <summary>
    /// True when a viewport coordinate is within 0.01 of 0 or of 1, which means on the screen
    /// border. For example, 0.995 counts and 0.98 does not.
    /// </summary>
    private static bool Edge(float v) => Mathf.Abs(v) < 0.01f || Mathf.Abs(v - 1f) < 0.01f;

    // A box on the Collider layer that blocks every spawn point in view.
    private static GameObject Crowd()
    {
        GameObject crowd = new GameObject("Crowd");
        crowd.layer = LayerMask.NameToLayer("Collider");
        crowd.AddComponent<BoxCollider>().size = new Vector3(200f, 2f, 200f);
        return crowd;
    }

    // Of 40 spawns, 20 with no input and 20 with a stick pushed most of the way right, how many
    // land on the bottom-left corner.
    private static int CornerSpawns(System.Func<Vector3> spawn)
    {
        int corner = 0;
        for (int i = 0; i < 40; i++)
        {
            // A spawn counts only when both viewport coordinates are under 0.01, so a point higher
            // up the left edge is not counted.
            EngineHost.SetAxis("Horizontal", i < 20 ? 0f : 0.8f);
            Vector3 viewport = Camera.main.WorldToViewportPoint(spawn());
            corner += viewport.x < 0.01f && viewport.y < 0.01f ? 1 : 0;
        }
        return corner;
    }

    [Fact]
    public void EnemiesFarOffScreenAreCulled()
    {
        // One goblin is placed far outside the view and one next to the player. After 2.1 s only
        // the far one is deactivated and dropped from the enemy list.
        GameObject far = Goblin(new Vector3(300f, 0f, 300f));
        GameObject near = Goblin(new Vector3(2f, 0f, 2f));

        EngineHost.RunSeconds(2.1f);

        Assert.False(far.activeSelf);
        Assert.DoesNotContain(far, Level.Enemies);
        Assert.Contains(near, Level.Enemies);
    }

    [Fact]
    public void AimingAtAnEnemyAndFiringShootsItDown()
    {
        EngineHost.Tap(KeyCode.Return);
        // The goblin stands 8 units ahead on z, and killing it without a combo is worth exactly 10
        // points.
        GameObject goblin = Goblin(new Vector3(0f, 0f, 8f));

        ShootDown(goblin);

        Assert.False(goblin.activeSelf);
        Assert.Equal(10f, Score.Points);
    }

    [Fact]
    public void SpaceDashesOneOfThreeChargesUntouchableForItsTimeAndTheyRecharge()
    {
        EngineHost.Tap(KeyCode.Return);
        EngineHost.RunSeconds(0.2f);
        int dashes = 0, dashEnds = 0;
        // These listeners count the Dash and DashEnd events, so each dash is seen once as it
        // starts and once as it ends.
        Singleton<EventsManager>.Instance.StartListening(EventsTypes.Dash, () => dashes++);
        Singleton<EventsManager>.Instance.StartListening(EventsTypes.DashEnd, () => dashEnds++);
        // The first child of the dash attack is a collider that is on only during a dash.
        GameObject dashCollider = Player.GetComponentInChildren<DashAttack>().transform.GetChild(0).gameObject;
        EngineHost.Press(KeyCode.D);
        // D gives the dash a direction. One frame after Space, a charge is used (3 to 2) and the
        // player moves to the Untouchable layer. The player is also invulnerable, has an x
        // velocity of 18, and the third dash icon hides.
        EngineHost.Tap(KeyCode.Space);
        EngineHost.Frame();
        Assert.Equal(2, Player.PlayerDashManager.DashCount);
        Assert.Equal(LayerMask.NameToLayer("Untouchable"), Player.gameObject.layer);
        Assert.True(Player.EntityHealthPoints._Invulnerable);
        Assert.True(dashCollider.activeSelf);
        Assert.Equal(18f, Player.GetComponent<Rigidbody>().velocity.x, 3);
        Assert.Equal(1, dashes);
        Assert.False(UI.DashIcon[2].activeSelf);

        EngineHost.RunSeconds(0.35f);
        // After 0.35 s the dash is over: the player is back on layer 10, and invulnerability and
        // the collider are both off.
        Assert.Equal(10, Player.gameObject.layer);
        Assert.False(Player.EntityMovement._onDash);
        Assert.False(Player.EntityHealthPoints._Invulnerable);
        Assert.False(dashCollider.activeSelf);
        Assert.Equal(1, dashEnds);

        // These three taps use the two remaining charges. The third tap finds none, so the Dash
        // event count stops at 3.
        for (int i = 0; i < 3; i++)
        {
            EngineHost.Tap(KeyCode.Space);
            EngineHost.RunSeconds(0.35f);
        }
        Assert.Equal(0, Player.PlayerDashManager.DashCount);
        Assert.Equal(3, dashes);
        Assert.False(UI.DashIcon[0].activeSelf);

        // One charge comes back per DashCooldown (2 s), counted from the first dash.
        EngineHost.RunSeconds(1);
        // By now 0.35 + 3 × 0.35 + 1 = 2.4 s have passed since the first dash. That is past one
        // cooldown but short of two, so exactly one charge is back.
        Assert.Equal(1, Player.PlayerDashManager.DashCount);
        Assert.True(UI.DashIcon[0].activeSelf);
    }

    [Fact]
    public void Fire2CastsTheBasicStaffsSpecialForItsMana()
    {
        EngineHost.Tap(KeyCode.Return);
        EngineHost.RunSeconds(0.2f);
        int specials = 0;
        Singleton<EventsManager>.Instance.StartListening(EventsTypes.BasicSpecial, () => specials++);
        // Holding mouse button 1 for a single frame makes the special attack spec the player's
        // current attack spec.
        EngineHost.SetMouseButton(1, true);
        EngineHost.Frame();
        EngineHost.SetMouseButton(1, false);
        Assert.Same(Player.PlayerAttacks.CurrentSpecialAttackSpec, Player.EntityAttackSpec);

        // The attack clip's BeginAttack event.
        typeof(EntityAnimationEvents).GetMethod("BeginAttack", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Player.GetComponentInChildren<EntityAnimationEvents>(), null);
        // Casting the special leaves 60 in the first mana bar and raises BasicSpecial once. It
        // also activates a pooled object whose name starts with BasicSpecial-.
        Assert.Equal(60f, Player.PlayerMana.FirstManaValue, 0);
        Assert.Equal(1, specials);
        Assert.Contains(Singleton<ObjectPool>.Instance.transform.Cast<Transform>(), t => t.name.StartsWith("BasicSpecial-") && t.gameObject.activeSelf);
    }

    private static void ShootDown(GameObject target)
    {
        // Runs for up to 150 frames, moving the cursor to the target's screen position every
        // frame. The left button is down on frames 0, 30, 60, 90 and 120 only, and the loop stops
        // as soon as the target is inactive.
        for (int i = 0; i < 150 && target.activeSelf; i++)
        {
            EngineHost.SetMousePosition(Camera.main.WorldToScreenPoint(target.transform.position));
            EngineHost.SetMouseButton(0, i % 30 == 0);
            TimeAttackRun.Frame();
        }
    }

    // 4. Score and combo

    [Fact]
    public void KillsScoreByEnemyNameTimesTheComboMultiplier()
    {
        EngineHost.Tap(KeyCode.Return);
        ComboManager combo = Gameplay.GetComponent<ComboManager>();

        Kills(7);
        // The sixth kill starts the combo and its count over, so 2x and 3x need 11 and 16 more.
        Assert.Equal(75f, Score.Points);
        // The sixth kill sets the 1.5x combo, so the seventh kill is the first one multiplied.
        Assert.Equal("1.5x Combo!", combo.ComboText.text);
        Kills(10);
        Assert.Equal(2f, ComboManager.ComboModifier);
        Kills(5);
        Assert.Equal("3x Combo!!!", combo.ComboText.text);
        // At 3x only the third combo effect is on, and the 2x effect has been turned off.
        Assert.True(combo.ComboEffects[2].activeSelf);
        Assert.False(combo.ComboEffects[1].activeSelf);
        Kills(1);
        // Trace: kills 1–6 at 10 each make 60, and kill 7 at 1.5x adds 15 (75). Kills 8–17 at 1.5x
        // add 150 (225), kills 18–22 at 2x add 100 (325), and kill 23 at 3x adds 30, making 355.
        Assert.Equal(355f, Score.Points);

        EngineHost.RunSeconds(0.6f);
        // After 0.6 s the points indicator shows the round total, and its first text shows the
        // same amount as a gain.
        Assert.Equal("355 points", UI.PointsIndicator.GetComponent<TextMeshProUGUI>().text);
        Assert.Equal("+355", UI.PointsIndicator.Texts[0].text);
    }

    [Fact]
    public void TheComboBarDrainsAndThenTheComboBreaks()
    {
        EngineHost.Tap(KeyCode.Return);
        ComboManager combo = Gameplay.GetComponent<ComboManager>();
        // Six kills reach 1.5x. The multiplier still holds at 0.5 s, and by 1.1 s it is back to 1
        // with the combo text hidden.
        Kills(6);

        EngineHost.RunSeconds(0.5f);
        Assert.Equal(1.5f, ComboManager.ComboModifier);
        EngineHost.RunSeconds(0.6f);

        Assert.Equal(1f, ComboManager.ComboModifier);
        Assert.False(combo.ComboText.gameObject.activeSelf);

        // A destroyed combo manager no longer counts kills.
        Object.Destroy(combo);
        EngineHost.Frame();
        Kills(6);
        Assert.Equal(1f, ComboManager.ComboModifier);
    }

    private static void Kills(int count)
    {
        for (int i = 0; i < count; i++)
        {
            // Each goblin is taken from the pool at the origin and killed at once with 1000
            // damage, with no frame run in between.
            Kill(Goblin(Vector3.zero));
        }
    }

    [Fact]
    public void AtGameOverThePointsGoToTheScreenTheStatAndTheMapsLeaderboard()
    {
        // Ana's 15 is on the board before the round. The player's 20 comes from two 10-point kills
        // and goes to the lose screen, the BestScore0 stat and the map-0 board, where Ana's entry
        // stays.
        SteamStandIn.AddLeaderboardEntry("1", "Ana", 15);
        EngineHost.Tap(KeyCode.Return);
        Kills(2);

        LoseRound();

        Assert.Equal("20", Score.LoseScreenPoints.text);
        SteamUserStats.GetStat("BestScore0", out int best);
        Assert.Equal(20, best);
        Assert.Equal(20, BoardScore("Player"));
        Assert.Equal(15, BoardScore("Ana"));
    }

    [Fact]
    public void OnTheSecondMapTheScoreGoesToItsOwnStatAndLeaderboard()
    {
        // The second map's scores go to a separate leaderboard component and the BestScore1 stat.
        // The desert is unlocked directly, and five frames pass before Return.
        new GameObject("SteamLeaderboards2").AddComponent<SteamLeaderboards2>();
        Find<Transform>("MapManager").GetChild(1).GetComponent<MapInfo>().Avaliable = true;
        Object.FindObjectOfType<MapManager>().NextMap();
        EngineHost.RunFrames(5);
        EngineHost.Tap(KeyCode.Return);
        Kills(1);

        LoseRound();

        SteamUserStats.GetStat("BestScore1", out int best);
        Assert.Equal(10, best);
        // As in BoardScore, the first read is discarded and two frames pass before the entries are
        // checked.
        _ = SteamLeaderboards2.M_hSteamLeaderboardEntries;
        EngineHost.RunFrames(2);
        Assert.Equal(10, SteamLeaderboards2.M_hSteamLeaderboardEntries[0].m_nScore);
    }

    // 5. End of the round

    [Fact]
    public void GameOverFadesCollectsThePoolAndAnyKeyGoesBackToTheInitialScreen()
    {
        EngineHost.Tap(KeyCode.Return);
        GameObject goblin = Goblin(new Vector3(3f, 0f, 3f));
        // The goblin runs at the player and its hands hit on reaching it; the hit's short
        // invulnerability then ends.
        Assert.True(EngineHost.RunUntil(() => Player.EntityHealthPoints._HealthPoints == 90, 120));
        EngineHost.RunSeconds(0.25f);
        Kills(1);

        // Losing fades the screen fully to black, returns the goblin to the pool and hides the win
        // and gameplay UI. The lose screen shows within 30 more frames.
        LoseRound();
        Assert.False(TimeAttack.GameplayManager.TimeAttackBegan);
        Assert.True(UI.BlackFade.color.a >= 1f);
        Assert.False(goblin.activeSelf);
        Assert.False(UI.WinGameUI.activeSelf);
        Assert.False(UI.GameplayUI.activeSelf);
        EngineHost.RunFrames(30);
        Assert.True(UI.LoseGameUI.activeSelf);

        // Space brings back the initial screen within 30 frames. The fade clears, the points drop
        // to 0 and the player is back at the origin.
        EngineHost.Tap(KeyCode.Space);
        EngineHost.RunFrames(30);
        Assert.False(UI.LoseGameUI.activeSelf);
        Assert.True(Initial.InitialScreenUI.activeSelf);
        Assert.True(UI.BlackFade.color.a <= 0f);
        Assert.Equal(0f, Score.Points);
        Assert.Equal(Vector3.zero, Player.transform.position);

        EngineHost.Tap(KeyCode.Return);
        // The next Return restores health to 100, so the 90 from the goblin's hit does not carry
        // into the new round.
        Assert.Equal(100, Player.EntityHealthPoints._HealthPoints);
        Assert.False(Player.EntityHealthPoints.IsDead);
    }

    [Fact]
    public void EnemiesOfASecondRoundActAgain()
    {
        // This is the GameplayManager outside the TimeAttack namespace, added next to the
        // time-attack one.
        new GameObject("DungeonFlags").AddComponent<GameplayManager>();
        EngineHost.Tap(KeyCode.Return);
        EngineHost.RunSeconds(2.5f);
        GameObject first = Level.Enemies[0];
        LoseRound();
        EngineHost.Tap(KeyCode.Space);
        EngineHost.RunFrames(30);

        EngineHost.Tap(KeyCode.Return);
        EngineHost.RunSeconds(2.5f);

        // The second round's first enemy is the same pooled object as in the first round, and its
        // StateMachine must be enabled again.
        Assert.Same(first, Level.Enemies[0]);
        Assert.True(first.GetComponent<StateMachine>().enabled);
    }

    [Fact]
    public void RetryOnTheGameOverPanelStartsANewRound()
    {
        // The panel is built by hand with a fade image, a fade speed of 2 and an inactive button
        // container. The player's death shows that container within 120 frames.
        GameOverUI panel = new GameObject("GameOverUI").AddComponent<GameOverUI>();
        panel.FadeScreen = new GameObject("Fade").AddComponent<Image>();
        panel.FadeSpeed = 2f;
        panel.GameOverContainer = new GameObject("Buttons");
        panel.GameOverContainer.SetActive(false);
        EngineHost.Tap(KeyCode.Return);
        GameObject goblin = Goblin(new Vector3(3f, 0f, 3f));
        Kill(Player.gameObject);
        EngineHost.RunUntil(() => panel.GameOverContainer.activeSelf, 120);

        // Retry starts a new round. The old goblin is back in the pool, the enemy list is empty
        // and health is 100 again.
        panel.OnRetryButton();
        EngineHost.RunUntil(() => TimeAttack.GameplayManager.TimeAttackBegan, 120);

        Assert.True(TimeAttack.GameplayManager.TimeAttackBegan);
        Assert.False(goblin.activeSelf);
        Assert.Empty(Level.Enemies);
        Assert.Equal(100, Player.EntityHealthPoints._HealthPoints);
    }

    // 6. Loadout

    [Fact]
    public void StaffChoosersSkipLockedStaffsAndTheOneTheOtherSlotHolds()
    {
        // The icons are in the order Basic, Thunder, Frost, so icons[2] is the Frost icon.
        GameObject[] icons = { Staff("Basic", SpellsTypes.Basic, true), Staff("Thunder", SpellsTypes.Thunder, true), Staff("Frost", SpellsTypes.Frost, true) };
        GameObject ui = Inactive("Inventory");
        ui.AddComponent<IconsManager>().StaffIcons = icons;
        InventoryManager inventory = ui.AddComponent<InventoryManager>();
        inventory._iconsManager = ui.GetComponent<IconsManager>();
        inventory.StaffSlot1 = new GameObject("Slot1");
        inventory.StaffSlot2 = new GameObject("Slot2");
        inventory.StaffSlot2.transform.position = Vector3.right;
        inventory.ManaBarUI2 = new GameObject("ManaBar2");
        // The inventory object stays inactive until all of its fields are set, so its start-up
        // code sees them when it runs.
        ui.SetActive(true);
        // Slot 0 starts on Basic and slot 1 on Thunder. Each chooser refers to the other so that
        // it can skip the staff the other slot holds.
        StaffChooser first = StaffChooser(0, "Basic");
        StaffChooser second = StaffChooser(1, "Thunder");
        first.OtherStaffChooser = second;
        second.OtherStaffChooser = first;
        EngineHost.RunFrames(2);

        // From Basic, the next item is Fire, which is locked, then Thunder, which slot 1 holds, so
        // slot 0 lands on Frost.
        first.NextItem();

        Assert.Equal("Frost", first.ChosenItem.name);
        PlayerSpellsManager spells = Player.GetComponent<PlayerSpellsManager>();
        // The spell list follows the slots, with slot 0 first.
        Assert.Equal(new[] { SpellsTypes.Frost, SpellsTypes.Thunder }, spells.ContainedSpells);
        Assert.Equal(SpellsTypes.Frost, spells._currentSpell);
        Assert.True(icons[2].activeSelf);
        Assert.Equal(inventory.StaffSlot1.transform.position, icons[2].transform.position);

        // Fire is child 1 of each chooser's item list. Its NexStaff points at slot 1's Fire, and
        // after the purchase that staff is available too.
        PickableStaff fire = first.transform.GetChild(0).GetChild(1).GetComponent<PickableStaff>();
        fire.NexStaff = second.transform.GetChild(0).GetChild(1).GetComponent<PickableStaff>();
        StoreCatalog catalog = new StoreCatalog();
        catalog.Itens = new[] { new StoreCatalog.CatalogItem { Stat = "StaffFire", Price = 30 } };
        new GameObject("Store").AddComponent<StoreManager>().Catalog = catalog;
        StaffStoreRecorder item = new GameObject("FireItem").AddComponent<StaffStoreRecorder>();
        item.StatName = "StaffFire";
        item.BuyButton = item.gameObject.AddComponent<Button>();
        item.Staff = fire;
        MoneyManager.Money = 30;
        // With exactly the 30 the catalog asks, the purchase goes through. PreviousItem from Frost
        // then skips Thunder, held by slot 1, and lands on Fire.
        item.OnBuyButton();
        first.PreviousItem();

        Assert.Equal("Fire", first.ChosenItem.name);
        Assert.True(fire.NexStaff.Avaliable);
        Assert.Equal(SpellsTypes.Fire, spells._currentSpell);

        // With only the other slot's staff selectable, the slot takes it too.
        foreach (Transform staff in first.transform.GetChild(0))
        {
            staff.GetComponent<PickableStaff>().Avaliable = staff.name == "Thunder";
        }
        // Thunder is the only available staff, so NextItem ends on it even though slot 1 holds it
        // too.
        first.NextItem();
        Assert.Equal("Thunder", first.ChosenItem.name);
        Assert.Equal(SpellsTypes.Thunder, spells._currentSpell);
    }

    private static StaffChooser StaffChooser(int slot, string chosen)
    {
        // Builds the chooser inactive with Basic, Fire, Thunder and Frost under an Items child.
        // Only Fire is locked and only the named staff is active, and StaffID is set before
        // activation.
        GameObject chooser = Inactive("StaffChooser" + slot);
        GameObject items = new GameObject("Items");
        items.transform.SetParent(chooser.transform);
        foreach (GameObject staff in new[] { Staff("Basic", SpellsTypes.Basic, true), Staff("Fire", SpellsTypes.Fire, false), Staff("Thunder", SpellsTypes.Thunder, true), Staff("Frost", SpellsTypes.Frost, true) })
        {
            staff.transform.SetParent(items.transform);
            staff.SetActive(staff.name == chosen);
        }
        StaffChooser component = chooser.AddComponent<StaffChooser>();
        component.StaffID = slot;
        chooser.SetActive(true);
        return component;
    }

    private static GameObject Staff(string name, SpellsTypes spell, bool available)
    {
        GameObject staff = new GameObject(name);
        // Vector3.back differs from both slot positions, so the icon's position check passes only
        // if the icon was moved onto the slot.
        staff.transform.position = Vector3.back;
        PickableStaff pickable = staff.AddComponent<PickableStaff>();
        pickable.SpellType = spell;
        pickable.Avaliable = available;
        return staff;
    }

    private static GameObject Inactive(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    [Fact]
    public void TheChosenRuneSkipsLockedOnesAndRunsOnlyDuringARound()
    {
        Transform container = new GameObject("PlayerRunes").transform;
        container.SetParent(Player.transform);
        GameObject chooser = Inactive("RuneChooser");
        GameObject items = new GameObject("Items");
        items.transform.SetParent(chooser.transform);
        GameObject runes = Inactive("Runes");
        // There are three runes, each with a pickable in the chooser and an AdditionalManaRegen
        // under Runes that share one RuneData. Rune 1 is locked, and only rune 0 starts as the
        // chosen one.
        RuneData[] data = new RuneData[3];
        for (int i = 0; i < 3; i++)
        {
            data[i] = new RuneData();
            data[i].Description = "rune " + i;
            PickableRune pickable = new GameObject("Rune" + i).AddComponent<PickableRune>();
            pickable.RuneData = data[i];
            pickable.Avaliable = i != 1;
            pickable.transform.SetParent(items.transform);
            pickable.gameObject.SetActive(i == 0);
            AdditionalManaRegen rune = new GameObject("Regen" + i).AddComponent<AdditionalManaRegen>();
            rune.RuneData = data[i];
            rune.transform.SetParent(runes.transform);
        }
        RuneChooser runeChooser = chooser.AddComponent<RuneChooser>();
        runeChooser.RuneDescriptionText = new GameObject("Description").AddComponent<TextMeshProUGUI>();
        RunesManager manager = runes.AddComponent<RunesManager>();
        manager.RunesChooser = runeChooser;
        manager.PlayerRunesContainer = container;
        chooser.SetActive(true);
        runes.SetActive(true);
        EngineHost.RunFrames(2);

        // From rune 0, NextItem skips the locked rune 1 and picks rune 2. Its description shows,
        // and its regen object moves into the player's rune container, where it stays inactive
        // until Return.
        runeChooser.NextItem();

        Assert.Equal("rune 2", runeChooser.RuneDescriptionText.text);
        Assert.Equal("Regen2", container.GetChild(0).name);
        Assert.False(container.GetChild(0).gameObject.activeSelf);
        EngineHost.Tap(KeyCode.Return);
        Assert.True(container.GetChild(0).gameObject.activeSelf);
        LoseRound();
        // Losing the round empties the container, and Runes has a third child again, inactive.
        Assert.Equal(0, container.childCount);
        Assert.False(runes.transform.GetChild(2).gameObject.activeSelf);
    }

    // 7. Powerup trees

    [Fact]
    public void PowerupTreesGrowOnTheScreenEdgeAndStopAtGameOver()
    {
        EngineHost.Tap(KeyCode.Return);
        // At 6.1 s into a round exactly one powerup tree has grown, on the screen edge. Seven
        // seconds after losing, none is left.
        EngineHost.RunSeconds(6.1f);

        EntityHealthPoints[] trees = Trees();
        Assert.Single(trees);
        Vector3 viewport = Camera.main.WorldToViewportPoint(trees[0].transform.position);
        Assert.True(Edge(viewport.x) || Edge(viewport.y), viewport.ToString());
        LoseRound();
        EngineHost.RunSeconds(7f);
        Assert.Empty(Trees());

        // No input, then a stick pushed most of the way right, keep trees off the bottom-left
        // corner; ground that ends at the player keeps them off the origin; a crowded arena still
        // gives a point.
        PowerupTreeSpawner spawner = Object.FindObjectOfType<PowerupTreeSpawner>();
        // At most 2 of the 40 draws may land on the bottom-left corner.
        Assert.InRange(CornerSpawns(spawner.GetSpawnPosition), 0, 2);
        GameObject.Find("WalkableGround").transform.position = new Vector3(100f, -0.5f, 0f);
        for (int i = 0; i < 20; i++)
        {
            Assert.NotEqual(Vector3.zero, spawner.GetSpawnPosition());
        }
        Crowd();
        // Here the call only has to return without an error inside the crowded arena.
        spawner.GetSpawnPosition();
    }

    private static EntityHealthPoints[] Trees()
    {
        // Trees are picked out of all health components by the PowerupTree name prefix.
        return System.Array.FindAll(Object.FindObjectsOfType<EntityHealthPoints>(), h => h.name.StartsWith("PowerupTree"));
    }

    [Fact]
    public void AShotFireTreeBlastsTheEnemiesAndAFrostTreeSlowsThem()
    {
        EngineHost.Tap(KeyCode.Return);
        // The goblin stands at -3, -2 on x and z, and the fire tree at 6, 6.
        GameObject goblin = Goblin(new Vector3(-3f, 0f, -2f));
        GameObject fire = Singleton<ObjectPool>.Instance.GetPooledGameObject("PowerupTreeFire");
        fire.transform.position = new Vector3(6f, 0f, 6f);
        EngineHost.RunSeconds(0.3f);

        ShootDown(fire);

        Assert.False(fire.activeSelf);
        // The blast from the shot fire tree leaves the goblin at 10 health.
        Assert.Equal(10, goblin.GetComponent<EntityHealthPoints>()._HealthPoints);
        float speed = goblin.GetComponent<UnityEngine.AI.NavMeshAgent>().speed;
        Kill(Singleton<ObjectPool>.Instance.GetPooledGameObject("PowerupTreeFrost"));
        // Killing a frost tree halves the goblin's NavMeshAgent speed at once, and after 3.1 s the
        // speed is back to what it was.
        Assert.Equal(speed / 2f, goblin.GetComponent<UnityEngine.AI.NavMeshAgent>().speed, 3);
        EngineHost.RunSeconds(3.1f);
        Assert.Equal(speed, goblin.GetComponent<UnityEngine.AI.NavMeshAgent>().speed, 3);
    }

    // 8. The legacy prototype

    [Fact]
    public void TheLegacySpawnerFillsToItsCapAndTheLegacyTimerTurnsOnDoom()
    {
        // One rate of 100 serves for the normal, doom and points rates. Both legacy components are
        // configured while inactive and enabled together.
        EnemiesRate rate = TimeAttackRun.Rate(100f);
        GameObject legacy = Inactive("Legacy");
        controladorSpawner spawner = legacy.AddComponent<controladorSpawner>();
        spawner.enemiesRateNormal = rate;
        spawner.enemiesRateDoom = rate;
        spawner.enemiesPontosLoad = rate;
        spawner.MaxEnemies = 3;
        controlaorpartida timer = legacy.AddComponent<controlaorpartida>();
        timer.tempoParaDoom = 1f;
        timer.postProcessing = new UnityEngine.PostProcessing.PostProcessingProfile();
        legacy.SetActive(true);

        EngineHost.RunFrames(10);
        // After ten frames the spawner has made exactly MaxEnemies, 3, enemies. Doom stays off
        // until tempoParaDoom, 1 s, has passed.
        Assert.Equal(3, Object.FindObjectsOfType<EnemyManager>().Length);
        Assert.False(controladorSpawner.OnDoom);
        EngineHost.RunSeconds(1f);

        Assert.True(controladorSpawner.OnDoom);
        // In doom the legacy timer sets the profile's hue shift to 30, and disabling its object
        // sets it back to 0.
        Assert.Equal(30f, timer.postProcessing.colorGrading.settings.basic.hueShift);
        legacy.SetActive(false);
        Assert.Equal(0f, timer.postProcessing.colorGrading.settings.basic.hueShift);

        // With no input, then with a stick pushed most of the way right, spawns keep off the
        // bottom-left corner.
        Assert.InRange(CornerSpawns(spawner.GetSpawnPosition), 0, 2);
    }
}
