/*
 * Builds the time-attack scene from empty GameObjects and plays one round with EngineHost's
 * simulated keys and mouse, printing the result, a Steam stat and the leaderboard. Run resets
 * EngineHost, seeds two leaderboard rows, loads the scene, presses Return, and lets PlayRound
 * chase the nearest enemy until TimeAttackBegan turns false. _attackClipPlaying is shared state:
 * the SimpleAttackInput listener that LoadScene registers sets it, and Frame clears it.
 * BuildPlayer must run before BuildPool, because BuildPool pools the _projectile and _special
 * prefabs that BuildPlayer creates.
 */
using System;
using System.Reflection;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The time-attack scene as the editor's scene file would hold it (art as blank placeholders), and one
// round played with the user's keys.
public static class TimeAttackRun
{
    /// <summary>
    /// Set when an attack input event fires. Frame clears it after sending the attack clip's
    /// animation event.
    /// </summary>
    private static bool _attackClipPlaying;

    public static int Run()
    {
        EngineHost.Reset();
        // Two rows for leaderboard "1", with scores 120 and 40, before the round adds its own.
        SteamStandIn.AddLeaderboardEntry("1", "Ana", 120);
        SteamStandIn.AddLeaderboardEntry("1", "Bruno", 40);
        LoadScene();
        // 30 frames pass before any input.
        EngineHost.RunFrames(30);

        // Return starts the round, and the printed flag shows whether it did.
        EngineHost.Tap(KeyCode.Return);
        Console.WriteLine("round started: " + TimeAttack.GameplayManager.TimeAttackBegan);
        PlayRound(3000);
        // The cast to int drops any fractional points.
        Console.WriteLine("points at game over: " + (int)UnityEngine.Object.FindObjectOfType<PunctuationManager>().Points);

        UIManager ui = Singleton<UIManager>.Instance;
        // Waits up to 300 steps for either end screen to show.
        EngineHost.RunUntil(() => ui.WinGameUI.activeSelf || ui.LoseGameUI.activeSelf, 300);
        Console.WriteLine("screen: " + ScreenText(ui));
        SteamUserStats.GetStat("BestScore0", out int best);
        Console.WriteLine("Steam stat BestScore0: " + best);

        // Space leaves the end screen. After 30 frames the initial screen's UI should be active
        // again.
        EngineHost.Tap(KeyCode.Space);
        EngineHost.RunFrames(30);
        Console.WriteLine("back on the initial screen: " + UnityEngine.Object.FindObjectOfType<InitialScreen>().InitialScreenUI.activeSelf);

        // Each read starts a download; its rows arrive with the callbacks of the next frames.
        _ = SteamLeaderboards.M_hSteamLeaderboardEntries;
        // Two frames let the download's callbacks deliver the rows before they are read again.
        EngineHost.RunFrames(2);
        LeaderboardEntry_t[] rows = SteamLeaderboards.M_hSteamLeaderboardEntries;
        Console.WriteLine("leaderboard 1:");
        foreach (LeaderboardEntry_t row in rows)
        {
            // Rows with a global rank of 0 or below are skipped.
            if (row.m_nGlobalRank > 0)
            {
                Console.WriteLine("  " + row.m_nGlobalRank + ". " + SteamFriends.GetFriendPersonaName(row.m_steamIDUser) + " " + row.m_nScore);
            }
        }

        Application.Quit();
        EngineHost.Frame();
        return EngineHost.LastException == null ? 0 : 1;
    }

    /// <summary>
    /// Reads the visible end screen's own text, then its first child's text. That child is the
    /// "Points" text BuildScene adds first, giving output such as "You died! 120 points".
    /// </summary>
    public static string ScreenText(UIManager ui)
    {
        GameObject screen = ui.WinGameUI.activeSelf ? ui.WinGameUI : ui.LoseGameUI;
        return screen.GetComponent<TextMeshProUGUI>().text + " " + screen.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text + " points";
    }

    // Shoots the nearest enemy while the round runs; once the mayhem portal shows, walks into it.
    public static void PlayRound(int maxFrames)
    {
        // Stops once the round ends or after maxFrames frames, whichever comes first.
        for (int i = 0; i < maxFrames && TimeAttack.GameplayManager.TimeAttackBegan; i++)
        {
            Transform player = Singleton<InputHandler>.Instance.transform;
            GameObject portal = Singleton<TimeAttack.GameplayManager>.Instance.MayhemPortal;
            // Heads for the mayhem portal when it is active. Otherwise all movement keys are
            // released.
            Walk(portal.activeSelf ? portal.transform.position - player.position : Vector3.zero);
            GameObject target = NearestEnemy(player.position);
            if (target != null)
            {
                EngineHost.SetMousePosition(Camera.main.WorldToScreenPoint(target.transform.position));
                // The button is down only on every 30th frame (0, 30, 60, ...), so each press is
                // followed by 29 frames of release.
                EngineHost.SetMouseButton(0, i % 30 == 0);
            }
            Frame();
        }
        // Releases the movement keys and the mouse button so nothing stays held after the loop.
        Walk(Vector3.zero);
        EngineHost.SetMouseButton(0, false);
    }

    /// <summary>
    /// Each axis needs more than 0.3 in either direction to hold a key, and both axes can hold keys
    /// at once. For example, (5, 0, -0.2) presses only D, while (1, 0, 1) presses D and W.
    /// </summary>
    public static void Walk(Vector3 direction)
    {
        Key(KeyCode.D, direction.x > 0.3f);
        Key(KeyCode.A, direction.x < -0.3f);
        Key(KeyCode.W, direction.z > 0.3f);
        Key(KeyCode.S, direction.z < -0.3f);
    }

    private static void Key(KeyCode key, bool down)
    {
        if (down)
        {
            EngineHost.Press(key);
        }
        else
        {
            EngineHost.Release(key);
        }
    }

    /// <summary>
    /// Only active enemies count. Returns null when none is active. On equal distances the earlier
    /// enemy in the list is kept.
    /// </summary>
    public static GameObject NearestEnemy(Vector3 from)
    {
        GameObject nearest = null;
        foreach (GameObject enemy in Singleton<LevelManager>.Instance.Enemies)
        {
            if (enemy.activeSelf && (nearest == null || Vector3.Distance(from, enemy.transform.position) < Vector3.Distance(from, nearest.transform.position)))
            {
                nearest = enemy;
            }
        }
        return nearest;
    }

    // One frame, then the part of the player's attack clip that nothing plays here: its BeginAttack
    // animation event, sent to the animated model after the Attack trigger.
    public static void Frame()
    {
        // The flag is cleared before the event is sent, so one attack input leads to one
        // BeginAttack call.
        EngineHost.Frame();
        if (_attackClipPlaying)
        {
            _attackClipPlaying = false;
            EntityAnimationEvents events = Singleton<InputHandler>.Instance.GetComponentInChildren<EntityAnimationEvents>();
            // BeginAttack is non-public and is found by name through reflection on the model's
            // EntityAnimationEvents.
            typeof(EntityAnimationEvents).GetMethod("BeginAttack", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(events, null);
        }
    }

    /// <summary>
    /// Registers the scene as index 0, loads it and runs one frame. Only then are the flag reset
    /// and the listener added through the scene's EventsManager.
    /// </summary>
    public static void LoadScene()
    {
        EngineHost.RegisterScene("TimeAttack", 0, BuildScene);
        SceneManager.LoadScene(0);
        EngineHost.Frame();
        _attackClipPlaying = false;
        Singleton<EventsManager>.Instance.StartListening(EventsTypes.SimpleAttackInput, () => _attackClipPlaying = true);
    }

    /// <summary>
    /// BuildUI must run before the gameplay objects, because they look up its UIManager with
    /// FindObjectOfType.
    /// </summary>
    public static void BuildScene()
    {
        New("EventsManager").AddComponent<EventsManager>();
        New("SteamManager").AddComponent<SteamManager>();
        New("GameCloser").AddComponent<GameCloser>();
        New("InputManager").AddComponent<Luminosity.IO.InputManager>();

        GameObject rig = New("CameraRig");
        rig.AddComponent<ObjectShake>();
        GameObject camera = New("Main Camera", rig);
        camera.tag = "MainCamera";
        // The camera starts 20 units up and 12 units back, pitched down 60 degrees.
        camera.transform.position = new Vector3(0f, 20f, -12f);
        camera.transform.rotation = Quaternion.Euler(60f, 0f, 0f);
        camera.AddComponent<Camera>();
        camera.AddComponent<PostProcessingBehaviour>();
        CameraBahaviour follow = camera.AddComponent<CameraBahaviour>();
        // The follow camera's private tuning values are set through SetField.
        SetField(follow, "_offset", 23f);
        SetField(follow, "_speed", 5f);
        SetField(follow, "_distanceReductor", 1f);
        New("UICamera").AddComponent<Camera>();

        // Two overlapping 200 by 200 slabs on the Ground and WalkableGround layers. Each is
        // centred at y = -0.5 with height 1, so its top is at y = 0.
        Box("Ground", "Ground", new Vector3(0f, -0.5f, 0f), new Vector3(200f, 1f, 200f));
        Box("WalkableGround", "WalkableGround", new Vector3(0f, -0.5f, 0f), new Vector3(200f, 1f, 200f));

        BuildPlayer();
        New("TargetManager").AddComponent<TargetManager>();
        BuildPool();
        BuildUI();

        GameObject gameplay = New("GameplayManager");
        UIManager ui = UnityEngine.Object.FindObjectOfType<UIManager>();
        PunctuationManager punctuation = gameplay.AddComponent<PunctuationManager>();
        // Goblin kills are worth a rate of 10. Every other rate is 0.
        punctuation.EnemiesRatePoints = Rate(10f);
        punctuation.WinScreenPoints = Text("Points", ui.WinGameUI, "");
        punctuation.LoseScreenPoints = Text("Points", ui.LoseGameUI, "");
        gameplay.AddComponent<TimeAttack.SetupPlayerInformations>();
        TimeAttack.GameplayManager manager = gameplay.AddComponent<TimeAttack.GameplayManager>();
        ComboManager combo = gameplay.AddComponent<ComboManager>();
        // The combo text and all three combo effects start hidden.
        combo.ComboText = Hidden(Text("ComboText", ui.GameplayUI, ""));
        combo.ComboBar = Image("ComboBar", ui.GameplayUI);
        combo.ComboEffects = new[] { Off(New("Combo1.5x", ui.GameplayUI)), Off(New("Combo2x", ui.GameplayUI)), Off(New("Combo3x", ui.GameplayUI)) };
        GameObject portal = New("MayhemPortal");
        portal.transform.position = new Vector3(8f, 0f, 6f);
        MayhemPortalBehaviour portalBehaviour = portal.AddComponent<MayhemPortalBehaviour>();
        portalBehaviour.IncreaseSpeed = 0.5f;
        portalBehaviour.MaxPortalHight = 3f;
        portalBehaviour.ParticleSystem = New("PortalParticles", portal);
        BoxCollider portalCollider = portal.AddComponent<BoxCollider>();
        portalCollider.isTrigger = true;
        // The portal's trigger is raised one unit, at (8, 0, 6) in the world.
        portalCollider.center = new Vector3(0f, 1f, 0f);
        manager.MayhemPortal = portal;

        GameObject level = New("LevelManager");
        LevelManager levelManager = level.AddComponent<LevelManager>();
        // TimeToDoom is 20.
        levelManager.TimeToDoom = 20f;
        level.AddComponent<TA_SpawnerManager>();
        level.AddComponent<EnemiesOutOfBattle>();
        GameObject maps = New("MapManager");
        MapInfo map = New("Forest", maps).AddComponent<MapInfo>();
        map.Avaliable = true;
        // The Forest map's stages: 10 s each, with spawn delays of 2 and 1.5 and at most 3 and 4
        // enemies. Its doom definition is a single 30 s stage with delay 1 and up to 6 enemies.
        map.LevelDefinition = Definition(Stage(10f, 2f, 3), Stage(10f, 1.5f, 4));
        map.LevelDefinitionDoom = Definition(Stage(30f, 1f, 6));
        levelManager.LevelDefinition = map.LevelDefinition;
        levelManager.LevelDefinitionDoom = map.LevelDefinitionDoom;
        // The hidden Desert map is index 1 with a price of 100, and reuses Forest's doom
        // definition.
        MapInfo desert = Off(New("Desert", maps)).AddComponent<MapInfo>();
        desert.index = 1;
        desert.Price = 100;
        desert.LevelDefinition = Definition(Stage(10f, 1f, 5));
        desert.LevelDefinitionDoom = map.LevelDefinitionDoom;
        foreach (MapInfo info in new[] { map, desert })
        {
            // Both post-processing profiles are private, so each map gets blank ones through
            // SetField.
            SetField(info, "_postProcessingProfile", new PostProcessingProfile());
            SetField(info, "_mapBlockedPostProcessingProfile", new PostProcessingProfile());
        }
        // MapManager is added after both MapInfo children are configured.
        maps.AddComponent<MapManager>();

        New("SteamLeaderboards").AddComponent<SteamLeaderboards>();
    }

    private static void BuildPlayer()
    {
        // Movement 14, attack delay 0.3, dash cooldown 2, and 5 mana regenerated per second.
        PlayerStats stats = new PlayerStats();
        stats.MovementSpeed = 14f;
        stats.AttackDelay = 0.3f;
        stats.DashCooldown = 2f;
        stats.ManaRegenerationPerSecond = 5f;

        GameObject player = New("Player");
        player.tag = "Player";
        player.layer = LayerMask.NameToLayer("Player");
        player.AddComponent<Rigidbody>();
        player.AddComponent<BoxCollider>().center = new Vector3(0f, 1f, 0f);
        player.AddComponent<PlayerManager>().EntityStats = stats;
        player.AddComponent<InputHandlerTimeAttack>();
        PlayerMovement movement = player.AddComponent<PlayerMovement>();
        movement._dashSpeed = 10f;
        movement._dashTime = 0.3f;
        player.AddComponent<PlayerHealthPoints>();
        PlayerAnimation animation = player.AddComponent<PlayerAnimation>();
        player.AddComponent<PlayerAttacks>().EntityDashAttackSpec = new DashAttackSpec();
        GameObject dash = New("Dash", player);
        dash.AddComponent<DashAttack>();
        New("DashCollider", dash).AddComponent<BoxCollider>().isTrigger = true;
        player.AddComponent<PlayerMana>();
        player.AddComponent<PlayerAttackDelay>();
        player.AddComponent<PlayerDashManager>();

        GameObject model = New("Model", player);
        model.AddComponent<Animator>();
        // Frame finds this component with GetComponentInChildren to send BeginAttack.
        model.AddComponent<EntityAnimationEvents>();
        animation._mesh = model;
        animation.spineRotationController = New("SpineController", model);
        animation.spine = New("Spine", model);
        GameObject staff = New("Staff", model);
        staff.transform.localPosition = new Vector3(0f, 1f, 0f);
        staff.AddComponent<AimRotation>();
        staff.AddComponent<ProjectileAttack>();
        // Stored so BuildPool can pool the special attack prefab.
        _special = EngineHost.NewPrefab("BasicSpecial");
        staff.AddComponent<BasicSpecialAttack>().SpecialPrefab = _special;

        ProjectileAttackSpec basic = new ProjectileAttackSpec();
        basic.name = "ProjectileAttackSpec";
        basic._manaCost = 5;
        // Projectile also stores its result in _projectile for pooling.
        basic._projectilePrefab = Projectile();
        PlayerSpellsManager spells = player.AddComponent<PlayerSpellsManager>();
        spells._projectileAttack = basic;
        spells._basicSpecialAttack = new BasicSpecialAttackSpec();
        spells._basicSpecialAttack._manaCost = 40;
        // A single Basic spell, whose staff is the model's "Staff" child.
        spells._spellsStaffs = new[] { new PlayerSpellsManager.SpellAndStaff { _spellType = SpellsTypes.Basic, _spellStaff = staff } };
    }

    private static GameObject _projectile;
    private static GameObject _goblin;
    private static GameObject _special;

    private static GameObject Projectile()
    {
        _projectile = EngineHost.NewPrefab("BasicProjectile");
        _projectile.AddComponent<Rigidbody>();
        _projectile.AddComponent<BoxCollider>().isTrigger = true;
        _projectile.AddComponent<SimpleProjectile>();
        return _projectile;
    }

    /// <summary>
    /// Builds the goblin, the three powerup trees and their effects, then a pool holding all of
    /// them plus the projectile, the special attack and the mesh effects.
    /// </summary>
    private static void BuildPool()
    {
        // The follow state has one FollowAction and no transitions, so a goblin keeps following.
        State follow = new State();
        follow.actions = new EnemyAI.Action[] { new FollowAction() };
        follow.transitions = new Transition[0];
        EnemyStats stats = new EnemyStats();
        stats.MovementSpeed = 9f;
        stats.HealthPoints = 40;

        _goblin = EngineHost.NewPrefab("Goblin");
        _goblin.tag = "Enemy";
        _goblin.layer = LayerMask.NameToLayer("Enemy");
        // The goblin's Rigidbody is kinematic. It moves at 9 and has 40 health points.
        _goblin.AddComponent<Rigidbody>().isKinematic = true;
        _goblin.AddComponent<BoxCollider>().center = new Vector3(0f, 1f, 0f);
        _goblin.AddComponent<EnemyManager>().EntityStats = stats;
        _goblin.AddComponent<EnemyHealthPoints>();
        _goblin.AddComponent<EntityMovement>();
        _goblin.AddComponent<EnemyAnimation>();
        _goblin.AddComponent<NavMeshAgent>();
        _goblin.AddComponent<EntityNavMeshManager>();
        _goblin.AddComponent<RuntimeAIInformation>();
        _goblin.AddComponent<StateMachine>()._currentState = follow;
        _goblin.AddComponent<EntityMeshEffects>();
        GameObject hands = EngineHost.NewPrefab("Hands", _goblin);
        hands.transform.localPosition = new Vector3(0f, 1f, 0.5f);
        hands.AddComponent<BoxCollider>().isTrigger = true;
        // The hands' trigger deals 10 damage, half a unit in front at height 1.
        hands.AddComponent<EnemyDamageCollision>().Damage = 10;

        PowerupTreeFire fire = Tree("PowerupTreeFire").AddComponent<PowerupTreeFire>();
        fire.Damage = 30;
        fire.VFX = EngineHost.NewPrefab("FireBlast");
        PowerupTreeFrost frost = Tree("PowerupTreeFrost").AddComponent<PowerupTreeFrost>();
        frost.SlowTime = 3f;
        frost.SlowAmount = 50f;
        frost.VFX = EngineHost.NewPrefab("FrostBlast");
        PowerupTreeThunder thunder = Tree("PowerupTreeThunder").AddComponent<PowerupTreeThunder>();
        thunder.VFX = EngineHost.NewPrefab("ThunderBlast");
        PowerupTreeSpawner trees = New("PowerupTreeSpawner").AddComponent<PowerupTreeSpawner>();
        trees.PowerupTrees = new[] { fire.gameObject, frost.gameObject, thunder.gameObject };
        trees.SpawnDelay = 6f;

        ObjectPool pool = New("ObjectPool").AddComponent<ObjectPool>();
        // Six goblins, six projectiles and one of each other entry.
        pool.ItemsToPool.Add(new ObjectPoolItem { Prefab = _goblin, Amount = 6 });
        pool.ItemsToPool.Add(new ObjectPoolItem { Prefab = _projectile, Amount = 6 });
        pool.ItemsToPool.Add(new ObjectPoolItem { Prefab = _special, Amount = 1 });
        foreach (GameObject prefab in new[] { fire.gameObject, frost.gameObject, thunder.gameObject, fire.VFX, frost.VFX, thunder.VFX })
        {
            pool.ItemsToPool.Add(new ObjectPoolItem { Prefab = prefab, Amount = 1 });
        }
        foreach (string effect in new[] { "BurningMesh", "StunnedMesh", "FrozenMesh" })
        {
            GameObject prefab = EngineHost.NewPrefab(effect);
            // Each mesh effect is registered under "MeshEffects/" and also pooled once.
            EngineHost.RegisterResource("MeshEffects/" + effect, prefab);
            pool.ItemsToPool.Add(new ObjectPoolItem { Prefab = prefab, Amount = 1 });
        }
        New("MeshEffectsManager").AddComponent<MeshEffectsManager>();
    }

    /// <summary>
    /// The tree is tagged "Enemy" but placed on the Environment layer, with 20 health points.
    /// </summary>
    private static GameObject Tree(string name)
    {
        EntityStats stats = new EntityStats();
        stats.HealthPoints = 20;
        GameObject tree = EngineHost.NewPrefab(name);
        tree.tag = "Enemy";
        tree.layer = LayerMask.NameToLayer("Environment");
        tree.AddComponent<BoxCollider>().center = new Vector3(0f, 1f, 0f);
        tree.AddComponent<EntityManager>().EntityStats = stats;
        return tree;
    }

    private static void BuildUI()
    {
        GameObject canvas = New("Canvas");
        canvas.AddComponent<Canvas>();
        UIManager ui = canvas.AddComponent<UIManager>();
        GameObject gameplayUI = New("GameplayUI", canvas);
        ui._hp = Image("HP", canvas);
        // The mana images sit inside parents that carry ObjectShake.
        ui._mana = Image("Mana", Shaking("ManaBar", canvas));
        ui._mana2 = Image("Mana2", Shaking("Mana2Bar", canvas));
        ui.GameplayHP = Image("GameplayHP", gameplayUI);
        ui.GameplayMana = Image("GameplayMana", Shaking("GameplayManaBar", gameplayUI));
        ui.HPText = Text("HPText", gameplayUI, "");
        ui.Blood = Image("Blood", canvas);
        ui.BlackFade = Image("BlackFade", canvas);
        ui.BlackFade.color = new Color(0f, 0f, 0f, 0f);
        ui.BlackFadeSpeed = 0.5f;
        ui.WhiteFade = Image("WhiteFade", canvas);
        // Three dash icons exist in each of the two canvases.
        ui.DashIcon = new[] { New("Dash1", canvas), New("Dash2", canvas), New("Dash3", canvas) };
        ui.DashIconGameplayCanvas = new[] { New("Dash1", gameplayUI), New("Dash2", gameplayUI), New("Dash3", gameplayUI) };
        ui.MayhemIndicator = New("MayhemIndicator", gameplayUI);
        ui.GameplayUI = gameplayUI;
        ui.WinGameUI = Text("WinScreen", canvas, "You escaped the mayhem!").gameObject;
        ui.LoseGameUI = Text("LoseScreen", canvas, "You died!").gameObject;
        ui.WinGameUI.SetActive(false);
        ui.LoseGameUI.SetActive(false);
        ui.PointsIndicator = Text("Points", gameplayUI, "").gameObject.AddComponent<FloatingPointsBehaviour>();
        // The floating points' single text starts hidden.
        ui.PointsIndicator.Texts = new[] { Hidden(Text("+Points", gameplayUI, "")) };

        canvas.AddComponent<TimeAttackTutorial>().TutorialUI = Off(New("TutorialUI", canvas));
        GameObject timer = New("MatchTime", gameplayUI);
        timer.AddComponent<MatchTimeBehaviour>().TimerText = Text("TimerText", gameplayUI, "");

        GameObject initial = New("InitialScreen", canvas);
        InitialScreen screen = initial.AddComponent<InitialScreen>();
        screen.InitialScreenUI = New("InitialScreenUI", initial);
        screen.GameplayScreenUI = gameplayUI;
        screen.MapName = Text("MapName", screen.InitialScreenUI, "");
        // The first leaderboard starts visible and the second starts hidden.
        screen.Leaderboards = new[] { New("Leaderboard1", screen.InitialScreenUI), Off(New("Leaderboard2", screen.InitialScreenUI)) };
        screen.MoneyText = Text("Money", screen.InitialScreenUI, "");
        screen.StoreUI = New("StoreUI", canvas);
        screen.StoreButtonAnimator = screen.InitialScreenUI.AddComponent<Animator>();
    }

    private static T Hidden<T>(T component) where T : Component
    {
        component.gameObject.SetActive(false);
        return component;
    }

    private static GameObject Shaking(string name, GameObject parent)
    {
        GameObject go = New(name, parent);
        go.AddComponent<ObjectShake>();
        return go;
    }

    private static GameObject Off(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    // The inspector's value of a serialized private field.
    private static void SetField(object target, string field, object value)
    {
        // Only non-public instance fields on the target's own type are found. For any other name
        // GetField returns null, and the SetValue call throws a NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    private static GameObject New(string name, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            // Passing false keeps the child's local transform values as created.
            go.transform.SetParent(parent.transform, false);
        }
        return go;
    }

    private static void Box(string name, string layer, Vector3 center, Vector3 size)
    {
        GameObject go = New(name);
        // An unknown layer name gives -1 from NameToLayer.
        go.layer = LayerMask.NameToLayer(layer);
        go.transform.position = center;
        go.AddComponent<BoxCollider>().size = size;
    }

    /// <summary>
    /// Adds only an Image, with no explicit RectTransform.
    /// </summary>
    private static Image Image(string name, GameObject parent)
    {
        return New(name, parent).AddComponent<Image>();
    }

    private static TextMeshProUGUI Text(string name, GameObject parent, string text)
    {
        TextMeshProUGUI component = New(name, parent).AddComponent<TextMeshProUGUI>();
        component.text = text;
        return component;
    }

    /// <summary>
    /// Every public field of EnemiesRate is set to 0f, so each one must accept a float. Then only
    /// Goblin gets the given rate. Rate(100f) therefore makes goblins the only enemy.
    /// </summary>
    public static EnemiesRate Rate(float goblin)
    {
        EnemiesRate rate = new EnemiesRate();
        foreach (FieldInfo field in typeof(EnemiesRate).GetFields())
        {
            field.SetValue(rate, 0f);
        }
        rate.Goblin = goblin;
        return rate;
    }

    public static Level Stage(float duration, float spawnDelay, int maxEnemies)
    {
        Level level = new Level();
        level.LevelDuration = duration;
        level.SpawnDelay = spawnDelay;
        level.MaxEnemies = maxEnemies;
        // Each stage spawns goblins alone, through a single rate of 100.
        level.EnemiesRate = new[] { Rate(100f) };
        return level;
    }

    /// <summary>
    /// The stages are kept in the order given, as the definition's Levels.
    /// </summary>
    public static LevelDefinition Definition(params Level[] levels)
    {
        LevelDefinition definition = new LevelDefinition();
        definition.Levels = levels;
        return definition;
    }
}
