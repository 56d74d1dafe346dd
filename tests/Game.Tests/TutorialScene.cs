/*
 * Builds the tutorial scene in code for the tests: the event and pool managers, a player, a tagged
 * main camera, a transparent fade image, an inactive home object, a panel and text hierarchies,
 * and the dash and spells stage prefabs. A tutorial manager is then wired to all of these. The
 * manager object stays inactive while its fields are assigned, so its Unity start-up callbacks run
 * only once every reference is set. SpawnerStage builds the third stage apart from Build, and the
 * caller assigns its result to the manager afterwards. NextPage closes a text page using
 * EngineHost time and input.
 */
using UnityEngine;
using UnityEngine.UI;

// The tutorial scene as the editor would hold it: home, fade screen, text pages, the three stage prefabs and a player.
public class TutorialScene
{
    public GameObject Player;
    public TutorialManager Manager;
    public GameObject Home;
    public GameObject Panel;
    public Image Fade;
    public GameObject DashPrefab;
    public GameObject SpellsPrefab;
    public GameObject SpawnerPrefab;

    public static TutorialScene Build()
    {
        var s = new TutorialScene();
        // The events and pool objects are created before the player, so they already exist when
        // the player is activated.
        new GameObject("EventsManager").AddComponent<EventsManager>();
        new GameObject("ObjectPool").AddComponent<ObjectPool>();
        s.Player = BuildPlayer();
        var camera = new GameObject("Camera");
        // The MainCamera tag lets Camera.main find this camera, and SpawnerStage depends on that
        // lookup.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraBahaviour>();
        s.Fade = new GameObject("FadeScreen").AddComponent<Image>();
        // Alpha starts at zero, so the screen begins clear; the tests expect alpha to rise during
        // a fade and fall back to zero or below.
        s.Fade.color = new Color(0, 0, 0, 0);
        s.Home = new GameObject("Home");
        // Home starts inactive; the stage test expects it to be active after the first frame.
        s.Home.SetActive(false);
        s.Panel = new GameObject("GeneralPanel");
        // For example, Dash gets three children (DashTutorialTexts0 to DashTutorialTexts2): the
        // first two hold one page each and the last is a static hint.
        Texts("DashTutorialTexts", 2, 1);
        Texts("SpellsTutorialTexts", 4, 3);
        Texts("SpawnerTutorialTexts", 2, 1);

        // Stage points are placed in local space, so a checkpoint is located relative to its stage
        // prefab.
        s.DashPrefab = EngineHost.NewPrefab("DashTutorial");
        var dash = s.DashPrefab.AddComponent<DashTutorial>();
        dash.PlayerInitialPosition = Point(s.DashPrefab, "Start", new Vector3(50, 0, 0));
        // The two checkpoints sit at x 60 and x 70, which are the positions the dash tests move
        // the player to.
        dash.FirstCheckpoint = Checkpoint(s.DashPrefab, new Vector3(60, 0, 0));
        dash.SecondCheckpoint = Checkpoint(s.DashPrefab, new Vector3(70, 0, 0));
        s.SpellsPrefab = EngineHost.NewPrefab("SpellsTutorial");
        var spells = s.SpellsPrefab.AddComponent<SpellsTutorial>();
        spells.PlayerInitialPosition = Point(s.SpellsPrefab, "Start", new Vector3(-50, 0, 0));
        spells.Staff = Point(s.SpellsPrefab, "Staff", Vector3.zero).gameObject;
        // The staff starts hidden; the spells test expects it to show up once the projectile goal
        // is met.
        spells.Staff.SetActive(false);

        var manager = new GameObject("TutorialManager");
        manager.SetActive(false);
        s.Manager = manager.AddComponent<TutorialManager>();
        s.Manager.TutorialHomeContainer = s.Home;
        s.Manager.GeneralPanel = s.Panel;
        s.Manager.HomePlayerPosition = new GameObject("HomePosition").transform;
        // The tests expect the player to be put back at this point after a stage ends.
        s.Manager.HomePlayerPosition.position = new Vector3(0, 0, -10);
        s.Manager.DashTutorialPrefab = s.DashPrefab;
        s.Manager.SpellsTutorialPrefab = s.SpellsPrefab;
        manager.SetActive(true);
        return s;
    }

    // EntityManager and EntityHealthPoints look each other up in Awake, so every part is added before the player wakes.
    public static GameObject BuildPlayer()
    {
        var player = new GameObject("Player");
        player.SetActive(false);
        player.tag = "Player";
        player.layer = 10;
        player.AddComponent<Rigidbody>();
        player.AddComponent<BoxCollider>();
        player.AddComponent<PlayerManager>().EntityStats = ScriptableObject.CreateInstance<PlayerStats>();
        player.AddComponent<EntityMovement>();
        player.AddComponent<PlayerTutorialHealthPoints>();
        player.AddComponent<EntityAttacks>();
        // Passing false to SetParent keeps the DashAttack child at a zero local offset from the
        // player.
        var dash = new GameObject("DashAttack");
        dash.transform.SetParent(player.transform, false);
        dash.AddComponent<DashAttack>();
        player.AddComponent<InputHandler>();
        player.SetActive(true);
        return player;
    }

    // Each of the first groups holds one page; the statics are the hints shown while a goal is open.
    static void Texts(string name, int groups, int statics)
    {
        var parent = new GameObject(name);
        // For example, with groups 2 and statics 1 the loop runs three times; at i 0 and i 1 it
        // also adds a Page.
        for (int i = 0; i < groups + statics; i++)
        {
            var child = new GameObject(name + i);
            child.transform.SetParent(parent.transform, false);
            if (i < groups)
            {
                child = new GameObject("Page");
                // GetChild(i) is the child created just above, because children are appended in
                // the order they are created.
                child.transform.SetParent(parent.transform.GetChild(i), false);
            }
            child.SetActive(false);
        }
    }

    /// <summary>
    /// Returns the Transform, so callers can use it directly as a position or go through
    /// .gameObject.
    /// </summary>
    static Transform Point(GameObject parent, string name, Vector3 position)
    {
        var point = EngineHost.NewPrefab(name, parent);
        point.transform.localPosition = position;
        return point.transform;
    }

    static TutorialCheckpoint Checkpoint(GameObject stage, Vector3 position)
    {
        var point = Point(stage, "Checkpoint", position).gameObject;
        // isTrigger means the checkpoint raises trigger callbacks when the player enters, without
        // blocking movement; the collider is added before TutorialCheckpoint.
        point.AddComponent<BoxCollider>().isTrigger = true;
        return point.AddComponent<TutorialCheckpoint>();
    }

    // The spawner stage is a room: it also needs the dungeon's level loader, map, music and transition effect.
    public static GameObject SpawnerStage()
    {
        // Camera.main must already exist, so SpawnerStage has to be called after Build.
        Camera.main.gameObject.AddComponent<UnityEngine.PostProcessing.PostProcessingBehaviour>();
        var loader = new GameObject("LevelLoader");
        // The loader and the map below stay inactive while their fields are set and are switched
        // on once everything is assigned.
        loader.SetActive(false);
        LevelLoader levels = loader.AddComponent<LevelLoader>();
        levels.InitialLevel = 2;
        levels.LevelTwoColors = new System.Collections.Generic.List<Color> { Color.white, Color.white, Color.white };
        // A single object is shared as the lights of all three levels, and another single object
        // as all their fog.
        levels.LevelOneLights = levels.LevelTwoLights = levels.LevelThreeLights = new GameObject("Lights");
        levels.LevelOneFog = levels.LevelTwoFog = levels.LevelThreeFog = new GameObject("Fog");
        loader.SetActive(true);
        new GameObject("Music").AddComponent<MusicManager>();
        var vfx = new GameObject("TransitionVFX").AddComponent<PlayerTransitionVFX>();
        vfx.EntityMesh = vfx.EntityHand = new GameObject("Mesh");
        vfx.DashVisual = vfx.gameObject.AddComponent<ParticleSystem>();
        var map = new GameObject("Map");
        map.SetActive(false);
        MapUI mapUI = map.AddComponent<MapUI>();
        mapUI.PlayerIcon = new GameObject("PlayerIcon", typeof(RectTransform));
        mapUI.MapContainer = new GameObject("MapContainer", typeof(RectTransform));
        mapUI.MapMask = new GameObject("MapMask").AddComponent<RectTransform>();
        mapUI.MinimapMask = new GameObject("MinimapMask").AddComponent<RectTransform>();
        mapUI.TutorialContainer = new GameObject("MapTutorial");
        map.SetActive(true);

        var stage = EngineHost.NewPrefab("SpawnerTutorial");
        Point(stage, "Model", Vector3.zero);
        stage.AddComponent<RoomInformation>().RoomData = ScriptableObject.CreateInstance<NodeStaticData>();
        stage.AddComponent<RoomInitializer>();
        RoomManager room = stage.AddComponent<RoomManager>();
        // Sets the private _exits field to an empty list by reflection; if the field is renamed,
        // GetField returns null and SetValue throws.
        typeof(RoomManager).GetField("_exits", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .SetValue(room, new System.Collections.Generic.List<GameObject>());
        var spawner = Point(stage, "Spawner", new Vector3(0, 0, 10)).gameObject;
        spawner.AddComponent<EntityManager>();
        spawner.AddComponent<EntityMeshEffects>();
        SpawnerHealthPoints health = spawner.AddComponent<SpawnerHealthPoints>();
        Point(spawner, "Shake", Vector3.zero).gameObject.AddComponent<ObjectShake>();
        health.FullModel = Point(spawner, "Full", Vector3.zero).gameObject;
        health.HalfModel = Point(spawner, "Half", Vector3.zero).gameObject;
        health.QuarterModel = Point(spawner, "Quarter", Vector3.zero).gameObject;
        health.Stone = Point(spawner, "Stone", Vector3.zero).gameObject;
        health.DamageParticles = spawner.AddComponent<ParticleSystem>();
        health.SpawnActiveIcon = spawner.AddComponent<SpawnActive>();
        health.SpawnActiveIcon.SpawnIcon = Point(spawner, "Icon", Vector3.zero).gameObject;
        // The spawner is registered as the room's enemy, and the spawner test expects the room to
        // report cleared once it is destroyed.
        room.Enemies.Add(spawner);
        SpawnerTutorial tutorial = stage.AddComponent<SpawnerTutorial>();
        tutorial.PlayerInitialPosition = Point(stage, "Start", new Vector3(0, 0, -5));
        tutorial.SpawnerHealth = health;
        return stage;
    }

    // The pages wait half a second, then close on any key.
    public static void NextPage()
    {
        // 0.6 seconds is enough to get past the page's wait; the extra Frame lets the page close
        // and the changes apply.
        EngineHost.RunSeconds(0.6f);
        EngineHost.Tap(KeyCode.Space);
        EngineHost.Frame();
    }
}
