/*
 * Builds the dungeon's title scene and gameplay scene out of empty GameObjects and placeholder
 * prefabs, registers both with EngineHost, clicks the title's begin button until scene 1 is
 * active, waits for the generated floor to start, and prints its rooms, doors and graph edges.
 * RegisterScenes has to run before any scene loads: RegisterPrefabs fills the static SpawnVFX
 * field that BuildGameplayScene and RoomPrefab read, and it registers the room, door and staff
 * prefabs under the resource paths that RoomData and the game look up. Run's exit code is 0 only
 * when EngineHost.LastException is still null after the closing frame.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Luminosity.IO;
using TMPro;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The dungeon's two scenes as the editor would hold them: the real managers and the few objects the
// code finds by tag, name or inspector field; art is blank placeholders.
public static class DungeonRun
{
    /// <summary>
    /// Order matters here: BuildGameplayScene picks each generator list by index, and
    /// RegisterPrefabs sizes room i as 8 + (i % 4) * 2 by 8 + (i % 3) * 2. RoomPrefab also matches
    /// these exact strings ("Craft", the "Key " prefix, "Portal", "Final", the "Normedor" prefix)
    /// to add each room's special objects.
    /// </summary>
    public static readonly string[] RoomNames =
    {
        "Initial", "Easy A", "Easy B", "Medium A", "Medium B", "Hard A", "Hard B", "Craft", "Key Z", "Key D", "Key R",
        "Portal", "Final", "Normedor Portal", "Normedor Cauldron"
    };

    /// <summary>
    /// Returns 1 when the floor never starts or when an exception was recorded, and 0 otherwise.
    /// </summary>
    public static int Run()
    {
        // Both scene builders must be registered before index 0 is loaded.
        RegisterScenes();
        SceneManager.LoadScene(0);
        // The title component is fetched once, and the RunUntil predicate reuses it on every step
        // until ActiveSceneIndex turns 1.
        BeginScreenUI title = UnityEngine.Object.FindObjectOfType<BeginScreenUI>();
        // The title takes clicks once its intro has played.
        EngineHost.RunUntil(() => { title.OnBeginButton(); return EngineHost.ActiveSceneIndex == 1; }, 2000);
        // A false result means RunUntil's 2000-step limit ran out before the initial room's
        // scenario became active.
        if (!RunUntilFloorStarts())
        {
            Console.WriteLine("the floor did not start");
            return 1;
        }
        PrintFloor();
        // The extra frame lets the quit request go through before LastException is read.
        Application.Quit();
        EngineHost.Frame();
        return EngineHost.LastException == null ? 0 : 1;
    }

    // The floor has started once LevelLoader has switched the initial room on.
    public static bool RunUntilFloorStarts() => EngineHost.RunUntil(() => LevelGenerator.InitialRoom != null
        && LevelGenerator.InitialRoom.GetComponent<RoomInitializer>()._scenario.activeSelf, 2000);

    // The floor's edges as its doors hold them: the minimum spanning tree first, then the loops.
    public static List<Edge> FloorEdges()
    {
        // Collects every Door's ConnectedEdges. The Contains filter adds an edge listed by more
        // than one door only once.
        var edges = new List<Edge>();
        foreach (Door door in UnityEngine.Object.FindObjectsOfType<Door>())
        {
            edges.AddRange(door.ConnectedEdges.FindAll(e => !edges.Contains(e)));
        }
        // LoopGraph holds the extra edges that make the loops. Every other edge counts as part of
        // the spanning tree.
        List<Edge> loops = KruskalMST.Instance.LoopGraph;
        // bool.CompareTo puts false before true, so non-loop edges sort first, then by origin
        // vertexID, then by destiny vertexID. For example, loop 1-4, tree 2-3 and tree 0-5 come
        // out as 0-5, 2-3, 1-4.
        edges.Sort((a, b) => loops.Contains(a) != loops.Contains(b) ? loops.Contains(a).CompareTo(loops.Contains(b))
            : a.Origin.vertexID != b.Origin.vertexID ? a.Origin.vertexID.CompareTo(b.Origin.vertexID) : a.Destiny.vertexID.CompareTo(b.Destiny.vertexID));
        return edges;
    }

    /// <summary>
    /// Prints one line per room, then the sorted edge list. Rooms appear in whatever order
    /// FindObjectsOfType gives them.
    /// </summary>
    public static void PrintFloor()
    {
        Console.WriteLine("Floor " + LevelLoader.CurrentLevel);
        foreach (RoomManager room in UnityEngine.Object.FindObjectsOfType<RoomManager>())
        {
            Vector3 p = room.transform.position;
            // The room name is left-aligned in 8 columns, followed by its room data's name. The
            // position uses only x and z, each rounded to a whole number.
            Console.Write($"{room.name,-8} ({room.GetComponent<RoomInformation>().RoomData.name}) at ({p.x:0}, {p.z:0})"
                + (room.IsInitialRoom ? ", start" : "") + (room == LevelGenerator.FinalRoomManager ? ", final" : "") + "; doors:");
            foreach (GameObject exit in room.Exits)
            {
                Door door = exit.GetComponent<Door>();
                // Doors with no connection are left off the line. A connected door prints as
                // direction#ID followed by its neighbours' owner rooms, joined with "/".
                if (door.DoorsConnected.Count > 0)
                {
                    Console.Write(" " + door.DoorDirection + "#" + door.DoorID + "->"
                        + string.Join("/", door.DoorsConnected.ConvertAll(d => d.GetComponent<Door>().OwnerRoom.name)));
                }
            }
            Console.WriteLine();
        }
        List<Edge> loops = KruskalMST.Instance.LoopGraph;
        Console.WriteLine("Edges (minimum spanning tree, then loops):");
        foreach (Edge e in FloorEdges())
        {
            // Length is shown with one decimal, and edges found in LoopGraph are tagged "loop".
            Console.WriteLine($"  {e.Origin.name} - {e.Destiny.name}  length {e.Length:0.0}" + (loops.Contains(e) ? "  loop" : ""));
        }
    }

    /// <summary>
    /// Prefabs first, since the scene builders and the room lookups depend on the resources
    /// registered there.
    /// </summary>
    public static void RegisterScenes()
    {
        RegisterPrefabs();
        EngineHost.RegisterScene("BeginScreen", 0, BuildBeginScreen);
        EngineHost.RegisterScene("GameplayScene", 1, BuildGameplayScene);
    }

    /// <summary>
    /// The title's fade images, logo and buttons parent are created as scene roots. The
    /// configuration and credits screens start inactive.
    /// </summary>
    public static void BuildBeginScreen()
    {
        new GameObject("SteamManager").AddComponent<SteamManager>();
        new GameObject("GameCloser").AddComponent<GameCloser>();
        new GameObject("InputManager").AddComponent<InputManager>();
        var ui = new GameObject("BeginScreenUI");
        BeginScreenUI title = ui.AddComponent<BeginScreenUI>();
        title.FadeScreen = Ui("FadeScreen");
        title.WhiteFadeScreen = Ui("WhiteFadeScreen");
        title.NormedorLogo = Ui("NormedorLogo");
        title.FadeSpeed = 4f;
        title.FadeScreenDelay = 0.5f;
        title.NormedorLogoDelay = 0.5f;
        title.ButtonsParent = new GameObject("Buttons");
        title.ConfigurationsScreen = Inactive("Configurations");
        title.KeyboardConfigurationsScreen = Inactive("KeyboardConfigurations");
        title.JoystickConfigurationsScreen = Inactive("JoystickConfigurations");
        title.CreditsImage = Inactive("Credits");
        // Two separate AudioSources on one object: the first is given to music, the second to
        // sound effects.
        title.MusicSource = ui.AddComponent<AudioSource>();
        title.SFXsource = ui.AddComponent<AudioSource>();
    }

    /// <summary>
    /// Creates the gameplay scene's managers, player, object pool, UI, map, level loader and
    /// generator, then the inventory. Some of this order is required: the pool's particle prefab is
    /// reused by the generator's TransitionPath, and the inventory must come after LevelGenerator
    /// (see below).
    /// </summary>
    public static void BuildGameplayScene()
    {
        new GameObject("InputManager").AddComponent<InputManager>();
        new GameObject("EventsManager").AddComponent<EventsManager>();
        var achievements = new GameObject("AchievementsSystem");
        // SteamAchievementsHelper is looked up by name in the assembly that defines
        // AchievementsSystem, and it is added to the object before AchievementsSystem.
        achievements.AddComponent(typeof(AchievementsSystem).Assembly.GetType("SteamAchievementsHelper"));
        achievements.AddComponent<AchievementsSystem>();
        Ui("FadeScreen");
        new GameObject("UICamera").AddComponent<Camera>();

        var rig = new GameObject("CameraRig");
        rig.AddComponent<ObjectShake>();
        GameObject camera = Child("Main Camera", rig);
        // With this tag, Camera.main resolves to this camera.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<PostProcessingBehaviour>();
        // The follow behaviour is added but starts disabled.
        camera.AddComponent<CameraBahaviour>().enabled = false;

        // The player sits on layer 10 with the "Player" tag, 20 units above the origin.
        var player = new GameObject("Player") { tag = "Player", layer = 10 };
        player.transform.position = new Vector3(0f, 20f, 0f);
        var stats = ScriptableObject.CreateInstance<PlayerStats>();
        stats.DashCooldown = 2f;
        player.AddComponent<PlayerManager>().EntityStats = stats;
        player.AddComponent<BoxCollider>();
        player.AddComponent<EntityMovement>();
        player.AddComponent<PlayerHealthPoints>();
        player.AddComponent<PlayerMana>();
        player.AddComponent<PlayerDashManager>();
        player.AddComponent<InputHandler>();
        GameObject model = Child("Model", player);
        model.AddComponent<Animator>();
        PlayerAnimation animation = player.AddComponent<PlayerAnimation>();
        animation._mesh = model;
        animation.spine = Child("Spine", model);
        animation.spineRotationController = Child("SpineRotation", model);
        player.AddComponent<PlayerAttacks>();
        // An empty array, so the player starts with no spell staffs.
        player.AddComponent<PlayerSpellsManager>()._spellsStaffs = new PlayerSpellsManager.SpellAndStaff[0];
        new GameObject("PlayerTransition").AddComponent<PlayerTransition>();
        new GameObject("TargetManager").AddComponent<TargetManager>();
        // Height correction starts disabled. PlayerAppearance keeps a reference to it and is
        // itself disabled too.
        PlayerHeightCorrection height = player.AddComponent<PlayerHeightCorrection>();
        height.enabled = false;
        PlayerAppearance appearance = player.AddComponent<PlayerAppearance>();
        appearance.HightCorrection = height;
        appearance.Velocity = 10f;
        appearance.ImpactPrefab = Prefab("Impact");
        appearance.enabled = false;
        PlayerTransitionVFX vfx = player.AddComponent<PlayerTransitionVFX>();
        vfx.EntityMesh = Child("Mesh", player);
        vfx.EntityHand = Child("Hand", player);
        vfx.DashVisual = Child("DashVisual", player).AddComponent<ParticleSystem>();

        var pool = new GameObject("ObjectPool").AddComponent<ObjectPool>();
        // This one particle prefab is pooled 20 times here and is also given to TransitionPath as
        // its ParticlePrefab further down.
        GameObject particle = Prefab("PathParticle");
        particle.AddComponent<PathParticleBehaviour>().InflateSpeed = 2f;
        particle.AddComponent<BoxCollider>().isTrigger = true;
        particle.transform.localScale = Vector3.one * 0.5f;
        pool.ItemsToPool.Add(new ObjectPoolItem { Prefab = particle, Amount = 20 });
        GameObject essence = Prefab("Essence"), crystal = Prefab("LifeCrystal");
        // The spawner drops the same essence and crystal prefabs that are pooled on their own in
        // the next entries.
        pool.ItemsToPool.Add(new ObjectPoolItem { Prefab = Spawner(essence, crystal), Amount = 1 });
        pool.ItemsToPool.Add(new ObjectPoolItem { Prefab = essence, Amount = 3 });
        pool.ItemsToPool.Add(new ObjectPoolItem { Prefab = crystal, Amount = 1 });
        pool.ItemsToPool.Add(new ObjectPoolItem { Prefab = Goblin(), Amount = 3 });
        GameObject smallEssence = Prefab("SmallEssence");
        smallEssence.AddComponent<BoxCollider>().isTrigger = true;
        pool.ItemsToPool.Add(new ObjectPoolItem { Prefab = smallEssence, Amount = 3 });
        pool.ItemsToPool.Add(new ObjectPoolItem { Prefab = SpawnVFX, Amount = 3 });
        new GameObject("EssencesManager").AddComponent<EssencesManager>();
        new GameObject("LifeCrystalManager").AddComponent<LifeCrystalManager>();

        MusicManager music = new GameObject("MusicManager").AddComponent<MusicManager>();
        // Bare named clips stand in for each music slot.
        music.DefaultMusic = new AudioClip { name = "Default" };
        music.CalmMusic = new AudioClip { name = "Calm" };
        music.BattleMusic = new AudioClip { name = "Battle" };
        music.FinalRoomMusic = new AudioClip { name = "FinalRoom" };
        RankHandler rank = new GameObject("RankHandler").AddComponent<RankHandler>();
        // The rank evaluation object also carries RankText. Only RankValue and the congratulations
        // text get their own children.
        rank.RankEvaluationObjects = Child("RankEvaluation", rank.gameObject);
        rank.RankText = rank.RankEvaluationObjects.AddComponent<TextMeshProUGUI>();
        rank.RankValue = Child("RankValue", rank.gameObject).AddComponent<TextMeshProUGUI>();
        rank.RankBar = Ui("RankBar", rank.gameObject);
        rank.CongratulationsText = Child("Congratulations", rank.gameObject).AddComponent<TextMeshProUGUI>();
        rank.gameObject.AddComponent<Animator>();

        var canvas = new GameObject("UI");
        canvas.AddComponent<Canvas>();
        UIManager uiManager = canvas.AddComponent<UIManager>();
        uiManager._hp = Ui("HP", canvas);
        uiManager._mana = Ui("Mana", canvas);
        uiManager._mana2 = Ui("Mana2", canvas);
        uiManager.GameplayMana = Ui("GameplayMana", canvas);
        uiManager.GameplayHP = Ui("GameplayHP", canvas);
        uiManager.HPText = Child("HPText", canvas).AddComponent<TextMeshProUGUI>();
        uiManager.DashIcon = new GameObject[0];
        uiManager.DashIconGameplayCanvas = new GameObject[0];
        uiManager.LoadingText = Child("LoadingText", canvas);
        uiManager.Blood = Ui("Blood", canvas);
        uiManager.BloodVelocity = 2f;
        uiManager.PointsIndicator = Inactive("Points").AddComponent<FloatingPointsBehaviour>();
        // What the game over, raised by the player's death, fades and shows.
        uiManager.GameplayUI = Child("GameplayUI", canvas);
        uiManager.MayhemIndicator = Child("MayhemIndicator", canvas);
        uiManager.BlackFade = Ui("BlackFade", canvas);
        // BlackFade starts fully transparent.
        uiManager.BlackFade.color = new Color(0f, 0f, 0f, 0f);
        uiManager.BlackFadeSpeed = 0.5f;
        uiManager.WinGameUI = Child("WinScreen", canvas);
        uiManager.LoseGameUI = Child("LoseScreen", canvas);
        // The win and lose screens stay hidden until the round ends.
        uiManager.WinGameUI.SetActive(false);
        uiManager.LoseGameUI.SetActive(false);
        NormedorCauldronUI cauldronUI = Child("NormedorCauldronUI", canvas).AddComponent<NormedorCauldronUI>();
        cauldronUI.Container = Child("Container", cauldronUI.gameObject);
        cauldronUI.Container.SetActive(false);

        MapUI map = new GameObject("MapUI").AddComponent<MapUI>();
        // Ui returns the Image component, so containers take its gameObject and masks take its
        // RectTransform.
        map.MapContainer = Ui("MapContainer", map.gameObject).gameObject;
        map.MapMask = Ui("MapMask", map.gameObject).GetComponent<RectTransform>();
        map.MinimapMask = Ui("MinimapMask", map.gameObject).GetComponent<RectTransform>();
        map.TutorialContainer = Child("MapTutorial", map.gameObject);
        map.PlayerIcon = Ui("PlayerIcon", map.MapContainer).gameObject;
        // With prefab set to true, Ui ignores parent and makes these through Prefab, so the map
        // can instantiate rooms and doors from them.
        map.RoomPrefab = Ui("UI Room", null, true).gameObject;
        map.DoorPrefab = Ui("UI Door", null, true).gameObject;
        map.sizeScale = 0.1f;
        map.pathSizeScale = 0.1f;
        map.pathWidthScale = 0.1f;

        new GameObject("SimpleTriangulation").AddComponent<SimpleTriangulation>();
        // FloorEdges and PrintFloor read KruskalMST.Instance, which comes from this object.
        new GameObject("KruskalMST").AddComponent<KruskalMST>();
        new GameObject("GameplayManager").AddComponent<GameplayManager>();
        // The time attack's managers, idle outside a round; enemy deaths report to them.
        var timeAttack = new GameObject("TimeAttackGameplayManager");
        PunctuationManager punctuation = timeAttack.AddComponent<PunctuationManager>();
        punctuation.EnemiesRatePoints = ScriptableObject.CreateInstance<EnemiesRate>();
        // The win and lose screens each get a child named "Points" for the score text.
        punctuation.WinScreenPoints = Child("Points", uiManager.WinGameUI).AddComponent<TextMeshProUGUI>();
        punctuation.LoseScreenPoints = Child("Points", uiManager.LoseGameUI).AddComponent<TextMeshProUGUI>();
        timeAttack.AddComponent<TimeAttack.GameplayManager>();
        LevelManager levelManager = new GameObject("LevelManager").AddComponent<LevelManager>();
        levelManager.LevelDefinition = ScriptableObject.CreateInstance<LevelDefinition>();
        // The level definition holds a single blank Level.
        levelManager.LevelDefinition.Levels = new[] { ScriptableObject.CreateInstance<Level>() };

        LevelLoader loader = new GameObject("LevelLoader").AddComponent<LevelLoader>();
        // Floor 1 is loaded first, and rooms switch on within 60 units (DistanceToActivate).
        loader.InitialLevel = 1;
        loader.DistanceToActivate = 60f;
        loader.UsesExtents = true;
        loader.LevelOneLights = Child("LevelOneLights", loader.gameObject);
        loader.LevelTwoLights = Child("LevelTwoLights", loader.gameObject);
        loader.LevelThreeLights = Child("LevelThreeLights", loader.gameObject);
        loader.LevelOneFog = Child("LevelOneFog", loader.gameObject);
        loader.LevelTwoFog = Child("LevelTwoFog", loader.gameObject);
        loader.LevelThreeFog = Child("LevelThreeFog", loader.gameObject);
        // One list object is shared by all three floors, so changing one floor's colours changes
        // all of them.
        var colors = new List<Color> { Color.white, Color.gray, Color.black };
        loader.LevelOneColors = colors;
        loader.LevelTwoColors = colors;
        loader.LevelThreeColors = colors;

        LevelGenerator generator = new GameObject("LevelGenerator").AddComponent<LevelGenerator>();
        generator.Offset = 5f;
        // The floor has 9 normal rooms and 2 extra loop edges beyond the spanning tree. Rooms are
        // spaced with an offset of 5.
        generator.NumberOfNormalRooms = 9;
        generator.LoopsCount = 2;
        generator.PathPrefab = Prefab("Path");
        Child("TransitionPath", generator.PathPrefab).AddComponent<TransitionPath>().ParticlePrefab = particle;
        // data(i) wraps the room data of RoomNames[i] in a one-item list. For example, data(7)
        // gives the "Craft" room's data.
        Func<int, List<NodeStaticData>> data = i => new List<NodeStaticData> { RoomData(RoomNames[i]) };
        generator.InitialRoomData = data(0);
        generator.LevelOne_EasyRooms = new List<NodeStaticData> { RoomData(RoomNames[1]), RoomData(RoomNames[2]) };
        generator.LevelOne_MediumRooms = new List<NodeStaticData> { RoomData(RoomNames[3]), RoomData(RoomNames[4]) };
        generator.LevelOne_HardRooms = new List<NodeStaticData> { RoomData(RoomNames[5]), RoomData(RoomNames[6]) };
        generator.ItemCraftRoom = data(7);
        generator.KeyZRoom = data(8);
        generator.KeyDRoom = data(9);
        generator.KeyRRoom = data(10);
        generator.PortalRoom = data(11);
        generator.LevelOne_FinalLevelRoom = data(12);
        // Floors 2 and 3 draw from the same rooms; the final room also serves as floor 3's boss room.
        generator.LevelTwo_EasyRooms = generator.LevelThree_EasyRooms = generator.LevelOne_EasyRooms;
        // The chained assignments put the same list instance in every field, not copies.
        generator.LevelTwo_MediumRooms = generator.LevelThree_MediumRooms = generator.LevelOne_MediumRooms;
        generator.LevelTwo_HardRooms = generator.LevelThree_HardRooms = generator.LevelOne_HardRooms;
        generator.LevelTwo_FinalLevelRoom = generator.BossRooms = generator.LevelOne_FinalLevelRoom;
        generator.NormedorPortalRoom = data(13);
        generator.NormedorCauldronRoom = data(14);

        // Made after LevelGenerator, whose Start hides the inventory until the floor fades in.
        var inventory = new GameObject("InventoryManager").AddComponent<InventoryManager>();
        inventory._iconsManager = inventory.gameObject.AddComponent<IconsManager>();
        // Staff icons are named as the staffs' StaffName; Staff1 and Staff2 hold the slots' icons.
        inventory._iconsManager.StaffIcons = new[] { Child("Basic", inventory.gameObject) };
        // Staff1 is the same object as the first staff icon. Staff2 is a separate "NoStaff" child.
        inventory.Staff1 = inventory._iconsManager.StaffIcons[0];
        inventory.Staff2 = Child("NoStaff", inventory.gameObject);
        // The Basic icon also carries a PickableStaff of type Basic.
        inventory._iconsManager.StaffIcons[0].AddComponent<PickableStaff>().SpellType = SpellsTypes.Basic;
        inventory._iconsManager.ItensIcons = new GameObject[0];
        inventory.StaffSlot1 = Child("StaffSlot1", inventory.gameObject);
        inventory.StaffSlot2 = Child("StaffSlot2", inventory.gameObject);
        // The second slot sits one unit to the right of the first.
        inventory.StaffSlot2.transform.localPosition = Vector3.right;
        inventory.StaffIndicator = Child("StaffIndicator", inventory.gameObject);
        inventory.ManaBarUI1 = Child("ManaBar1", inventory.gameObject);
        inventory.ManaBarUI2 = Child("ManaBar2", inventory.gameObject);
        CollectiblesUI essencesUI = Child("EssencesUI", inventory.gameObject).AddComponent<CollectiblesUI>();
        essencesUI.UItransform = essencesUI.gameObject.AddComponent<RectTransform>();
        essencesUI.UIText = essencesUI.gameObject.AddComponent<TextMeshProUGUI>();
        // _essencesUI and _keysUI are private fields, so they are filled through SetField.
        SetField(inventory, "_essencesUI", essencesUI);
        CollectiblesUI keysUI = Child("KeysUI", inventory.gameObject).AddComponent<CollectiblesUI>();
        keysUI.UItransform = keysUI.gameObject.AddComponent<RectTransform>();
        keysUI.KeysImages = new[] { Ui("KeyZ", keysUI.gameObject), Ui("KeyD", keysUI.gameObject), Ui("KeyR", keysUI.gameObject) };
        // One sprite per key image, in the same Z, D, R order as KeysImages.
        keysUI.KeysActivatedSprite = new[] { new Sprite(), new Sprite(), new Sprite() };
        SetField(inventory, "_keysUI", keysUI);

        new GameObject("Clouds").AddComponent<CloudsManager>();
        new GameObject("PlayerPositionBroker").AddComponent<PlayerPositionBroker>();
        new GameObject("SetupPlayerInformations").AddComponent<SetupPlayerInformations>();
    }

    // Room data assets share their room prefab's name, which is how LevelGenerator finds the prefab.
    public static NodeStaticData RoomData(string roomName)
    {
        // Returns the RoomData of the first RoomInformation under "Rooms" whose name matches.
        // RoomPrefab names both the prefab and its data with the room name.
        foreach (RoomInformation info in Resources.LoadAll<RoomInformation>("Rooms"))
        {
            if (info.name == roomName)
            {
                return info.RoomData;
            }
        }
        // Null when no room resource has that name.
        return null;
    }

    /// <summary>
    /// Registers the spawn effect, the door model, the Basic and Thunder staffs and one room per
    /// RoomNames entry. Each is stored under the path the game loads it from.
    /// </summary>
    public static void RegisterPrefabs()
    {
        SpawnVFX = Prefab("SpawnVFX");
        Prefab("Particles", SpawnVFX).AddComponent<ParticleSystem>();
        GameObject doorModel = Prefab("DoorModel");
        EngineHost.RegisterResource("Doors/DoorModel", doorModel);
        foreach (SpellsTypes type in new[] { SpellsTypes.Basic, SpellsTypes.Thunder })
        {
            // The paths are built from the enum name, for example "Staffs/ThunderStaff".
            EngineHost.RegisterResource("Staffs/" + type + "Staff", StaffPrefab(type));
        }
        for (int i = 0; i < RoomNames.Length; i++)
        {
            // Sizes vary with the index. "Hard A" (i = 5) gets x extents 10 and z extents 12.
            // "Normedor Portal" (i = 13) gets 10 by 10.
            GameObject room = RoomPrefab(RoomNames[i], 8f + (i % 4) * 2f, 8f + (i % 3) * 2f);
            EngineHost.RegisterResource("Rooms/" + RoomNames[i], room);
        }
    }

    /// <summary>
    /// Set by RegisterPrefabs. BuildGameplayScene pools it and RoomPrefab gives it to each room's
    /// RoomSpawnsManager.
    /// </summary>
    private static GameObject SpawnVFX;

    // A spawner that summons the room's waves, breaks in stages and drops essences and a life
    // crystal when its room is cleared.
    private static GameObject Spawner(GameObject essence, GameObject crystal)
    {
        GameObject spawner = Prefab("GoblinSpawner");
        SpawnActive spawnActive = spawner.AddComponent<SpawnActive>();
        spawnActive.SpawnVFX = Prefab("SpawnVFX", spawner);
        spawnActive.SpawnIcon = Prefab("SpawnIcon", spawner);
        spawner.AddComponent<SpawnerManager>();
        spawner.AddComponent<EntityMeshEffects>();
        Prefab("Shake", spawner).AddComponent<ObjectShake>();
        SpawnerHealthPoints health = spawner.AddComponent<SpawnerHealthPoints>();
        health.FullModel = Prefab("Full", spawner);
        health.HalfModel = Prefab("Half", spawner);
        health.QuarterModel = Prefab("Quarter", spawner);
        // Only the full model shows at first. The half and quarter models are the later break
        // stages.
        health.HalfModel.SetActive(false);
        health.QuarterModel.SetActive(false);
        health.Stone = Prefab("Stone", spawner);
        health.DamageParticles = Prefab("DamageParticles", spawner).AddComponent<ParticleSystem>();
        health.SpawnActiveIcon = spawnActive;
        EssenceDrop essences = spawner.AddComponent<EssenceDrop>();
        essences.EssencePrefab = essence;
        essences.EssencesAmount = 3;
        LifeCrystalDrop life = spawner.AddComponent<LifeCrystalDrop>();
        life.LifeCristalPrefab = crystal;
        // A chance of 100, paired with 3 essences per drop.
        life.LifeCrystalChance = 100;
        return spawner;
    }

    // A room: a floor whose mesh gives its extents, a scenario model, and four exits in the order
    // RotateRoom reads them (north, south, west, east).
    public static GameObject RoomPrefab(string roomName, float xExtents, float zExtents)
    {
        // The prefab and its NodeStaticData share roomName, which is what RoomData matches on.
        GameObject room = Prefab(roomName);
        var data = ScriptableObject.CreateInstance<NodeStaticData>();
        data.name = roomName;
        room.AddComponent<RoomManager>();
        room.AddComponent<RoomInformation>().RoomData = data;
        room.AddComponent<RoomInitializer>();
        GameObject floor = Prefab("Floor", room);
        floor.layer = LayerMask.NameToLayer("WalkableGround");
        // The mesh bounds span twice each extent and are flat. Extents of 10 by 12 give a 20 by 24
        // floor, and the collider adds a 0.2 thickness.
        floor.AddComponent<MeshFilter>().sharedMesh = new Mesh { bounds = new Bounds(Vector3.zero, new Vector3(xExtents * 2f, 0f, zExtents * 2f)) };
        floor.AddComponent<BoxCollider>().size = new Vector3(xExtents * 2f, 0.2f, zExtents * 2f);
        GameObject model = Prefab("Model", room);
        // The craft room and the Normedor cauldron room both get a crafting table on their model.
        if (roomName == "Craft" || roomName == "Normedor Cauldron")
        {
            CraftingTable(model);
        }
        // Each door sits at the midpoint of its edge of the floor. Its yaw turns its local forward
        // outward from the room.
        var exits = new List<GameObject>
        {
            DoorPrefab("North", room, new Vector3(0f, 0f, zExtents), 0f),
            DoorPrefab("South", room, new Vector3(0f, 0f, -zExtents), 180f),
            DoorPrefab("West", room, new Vector3(-xExtents, 0f, 0f), 270f),
            DoorPrefab("East", room, new Vector3(xExtents, 0f, 0f), 90f)
        };
        // _exits is private, so it is set through SetField.
        SetField(room.GetComponent<RoomManager>(), "_exits", exits);
        Prefab("Rank", room).AddComponent<MobRankManager>();
        RoomSpawnsManager spawns = room.AddComponent<RoomSpawnsManager>();
        spawns.SpawnDelay = 2f;
        spawns.SpawnVFX = SpawnVFX;
        MobDefinition mob = Prefab("Mob", room).AddComponent<MobDefinition>();
        // Both fields receive the same one-item array.
        mob.InitialEnemies = mob.EnemiesToSpawn = new[] { "Goblin" };
        mob.EnemiesLimit = 3;
        // Two spawn points, 3 units to either side of the mob object.
        Prefab("Spawn 0", mob.gameObject).transform.localPosition = new Vector3(-3f, 0f, 0f);
        Prefab("Spawn 1", mob.gameObject).transform.localPosition = new Vector3(3f, 0f, 0f);
        if (roomName.StartsWith("Key "))
        {
            GameObject key = Prefab("Key", room);
            // Only the three "Key " rooms reach this point. Their IDs are 0, 1 and 2 in Z, D, R
            // order, the same order as the portal's KeysPrefabs.
            key.AddComponent<Key>().ID = Array.IndexOf(new[] { "Key Z", "Key D", "Key R" }, roomName);
            key.AddComponent<BoxCollider>().isTrigger = true;
        }
        if (roomName == "Portal" || roomName == "Final")
        {
            // The "Portal" room gets PortalToLastRoom. "Final" gets PortalToNormalRooms and is the
            // only one marked IsLastRoom, so only it sets CurrentLevelPortal and IsFinalLevelRoom.
            Portal portal = PortalPrefab(roomName == "Portal" ? "PortalToLastRoom" : "PortalToNormalRooms", room);
            portal.IsLastRoom = roomName == "Final";
            room.GetComponent<RoomManager>().CurrentLevelPortal = portal.IsLastRoom ? portal.gameObject : null;
            room.GetComponent<RoomManager>().IsFinalLevelRoom = portal.IsLastRoom;
        }
        if (roomName.StartsWith("Normedor"))
        {
            // "Normedor Portal" gets a portal with health points. "Normedor Cauldron" gets a
            // NormedorPortal, a cauldron holding that portal's trigger, and is marked detached.
            GameObject normedor = Prefab(roomName == "Normedor Portal" ? "NormedorPortalToCauldronRooms" : "NormedorPortalToNormalRooms", room);
            normedor.transform.localPosition = new Vector3(0f, 0f, 4f);
            normedor.AddComponent<BoxCollider>().isTrigger = true;
            if (roomName == "Normedor Portal")
            {
                normedor.AddComponent<NormedorPortalHealthPoints>();
            }
            else
            {
                normedor.AddComponent<NormedorPortal>();
                Cauldron(model, normedor.GetComponent<BoxCollider>());
                room.GetComponent<RoomManager>().IsDetachedRoom = true;
            }
        }
        // "Final" also gets a hidden NextLevelPortal, on the opposite side from its lock portal,
        // and is marked detached.
        if (roomName == "Final")
        {
            NextLevelPortal next = Prefab("NextLevelPortal", room).AddComponent<NextLevelPortal>();
            next.transform.localPosition = new Vector3(0f, 0f, -4f);
            next.ActivationVFX = Prefab("ActivationVFX", next.gameObject);
            next.MageCollider = next.gameObject.AddComponent<BoxCollider>();
            next.MageCollider.isTrigger = true;
            next.gameObject.SetActive(false);
            room.GetComponent<RoomManager>().NextLevelPortal = next.gameObject;
            room.GetComponent<RoomManager>().IsDetachedRoom = true;
        }
        return room;
    }

    // Three locks in key order, the opening effect, and the colliders that take keys and let the
    // mage through.
    private static Portal PortalPrefab(string name, GameObject room)
    {
        GameObject go = Prefab(name, room);
        go.transform.localPosition = new Vector3(0f, 0f, 4f);
        for (int i = 0; i < 3; i++)
        {
            // The three locks sit side by side at x = -1, 0 and 1, two units up.
            Prefab("Lock " + i, go).transform.localPosition = new Vector3(i - 1f, 2f, 0f);
        }
        Portal portal = go.AddComponent<Portal>();
        portal.ActivationVFX = Prefab("ActivationVFX", go);
        portal.ActivationVFX.SetActive(false);
        // Both trigger colliders sit on the portal object itself.
        portal.KeysCollider = go.AddComponent<BoxCollider>();
        portal.MageCollider = go.AddComponent<BoxCollider>();
        portal.KeysCollider.isTrigger = portal.MageCollider.isTrigger = true;
        portal.KeysPrefabs = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // The key models' IDs, 0 to 2, match the IDs given to the key rooms' Key components.
            portal.KeysPrefabs[i] = Prefab("KeyModel " + i);
            portal.KeysPrefabs[i].AddComponent<Key>().ID = i;
        }
        return portal;
    }

    /// <summary>
    /// Only non-public instance fields declared on the target's own type are found. For any other
    /// name GetField returns null, and the SetValue call throws a NullReferenceException.
    /// </summary>
    private static void SetField(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);

    /// <summary>
    /// North, south, west and east use yaws 0, 180, 270 and 90, so each door faces away from the
    /// room's centre.
    /// </summary>
    private static GameObject DoorPrefab(string side, GameObject room, Vector3 position, float yaw)
    {
        GameObject door = Prefab("Door " + side, room);
        door.transform.localPosition = position;
        door.transform.localEulerAngles = new Vector3(0f, yaw, 0f);
        // Starts empty. FloorEdges later reads whatever edges end up in this list.
        door.AddComponent<Door>().ConnectedEdges = new List<Edge>();
        door.AddComponent<BoxCollider>().isTrigger = true;
        door.AddComponent<MeshRenderer>();
        // The exit point is two units along the door's local -Z, which these yaws turn back toward
        // the room's centre.
        Prefab("DoorExit", door).transform.localPosition = new Vector3(0f, 0f, -2f);
        PortalVFX vfx = Prefab("PortalVFX", door).AddComponent<PortalVFX>();
        vfx.SingleVFX = Prefab("Single", vfx.gameObject);
        vfx.SingleVFX.AddComponent<ParticleSystem>();
        vfx.DoubleVFX = Prefab("Double", vfx.gameObject);
        vfx.DoubleVFX.AddComponent<ParticleSystem>();
        // The single effect shows by default and the double effect starts hidden.
        vfx.DoubleVFX.SetActive(false);
        return door;
    }

    // A goblin for the rooms' waves: hurt and killed through its health points; its state machine
    // runs an empty state.
    private static GameObject Goblin()
    {
        GameObject goblin = Prefab("Goblin");
        goblin.tag = "Enemy";
        goblin.layer = LayerMask.NameToLayer("Enemy");
        goblin.AddComponent<BoxCollider>();
        var stats = ScriptableObject.CreateInstance<EnemyStats>();
        // Each goblin has 40 health points.
        stats.HealthPoints = 40;
        goblin.AddComponent<EnemyManager>().EntityStats = stats;
        goblin.AddComponent<EnemyHealthPoints>();
        goblin.AddComponent<RuntimeAIInformation>();
        // A blank State instance.
        goblin.AddComponent<StateMachine>()._currentState = ScriptableObject.CreateInstance<State>();
        return goblin;
    }

    // The cauldron that draws in the player's staffs, potion and essences and forges the Normedor
    // staff; the room's portal is closed meanwhile.
    private static void Cauldron(GameObject model, Collider portal)
    {
        GameObject go = Prefab("NormedorCauldron", model);
        go.transform.localPosition = new Vector3(0f, 0f, -4f);
        go.AddComponent<BoxCollider>().isTrigger = true;
        NormedorCauldron cauldron = go.AddComponent<NormedorCauldron>();
        go.AddComponent<CauldronItemConsumer>();
        cauldron.InteractionUI = Prefab("InteractionUI", go);
        cauldron.VFX = Prefab("VFX", go);
        cauldron.StaffPosition = Prefab("StaffPosition", go).transform;
        cauldron.StaffPosition.localPosition = new Vector3(3f, 0f, 0f);
        cauldron.PortalCollider = portal;
        // Each call builds a new Normedor staff prefab through StaffPrefab.
        cauldron.NormedorStaff = StaffPrefab(SpellsTypes.Normedor);
    }

    // A staff lying on the ground, with the trigger the player walks into.
    private static GameObject StaffPrefab(SpellsTypes type)
    {
        GameObject staff = Prefab(type + "Staff");
        Staff component = staff.AddComponent<Staff>();
        component._staffType = type;
        // StaffName is the enum name, for example "Basic". This matches the "Basic" icon child
        // that IconsManager looks up by name.
        component.StaffName = type.ToString();
        staff.AddComponent<BoxCollider>().isTrigger = true;
        return staff;
    }

    /// <summary>
    /// Adds a crafting table with its staff and potion menus, crafting effect and Normedor staff
    /// all hidden. Both item positions use the table's own transform.
    /// </summary>
    private static void CraftingTable(GameObject model)
    {
        ItemCrafterBehaviour table = Prefab("CraftingTable", model).AddComponent<ItemCrafterBehaviour>();
        Prefab("TableModel", table.gameObject).AddComponent<Animator>();
        table.StaffMenu = Prefab("StaffMenu", table.gameObject);
        table.StaffMenu.SetActive(false);
        table.PotionMenu = Prefab("PotionMenu", table.gameObject);
        table.PotionMenu.SetActive(false);
        table.CraftingItemVFX = Prefab("CraftingVFX", table.gameObject);
        table.CraftingItemVFX.SetActive(false);
        table.StaffPriceText = Prefab("StaffPrice", table.gameObject).AddComponent<TextMeshProUGUI>();
        table.PotionPriceText = Prefab("PotionPrice", table.gameObject).AddComponent<TextMeshProUGUI>();
        table.NormedorStaff = Prefab("NormedorStaff", table.gameObject);
        table.NormedorStaff.SetActive(false);
        table.StaffPosition = table.transform;
        table.PotionPosition = table.transform;
    }

    /// <summary>
    /// An EngineHost placeholder prefab, optionally parented.
    /// </summary>
    private static GameObject Prefab(string name, GameObject parent = null) => EngineHost.NewPrefab(name, parent);

    /// <summary>
    /// worldPositionStays is false, so the child keeps its zero local position under the parent.
    /// </summary>
    private static GameObject Child(string name, GameObject parent)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>
    /// A hidden scene root.
    /// </summary>
    private static GameObject Inactive(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// A true prefab flag takes precedence over parent. Otherwise the object is a scene root when
    /// parent is null, or a child of parent. Each gets a RectTransform before its Image.
    /// </summary>
    private static Image Ui(string name, GameObject parent = null, bool prefab = false)
    {
        GameObject go = prefab ? Prefab(name) : parent == null ? new GameObject(name) : Child(name, parent);
        go.AddComponent<RectTransform>();
        return go.AddComponent<Image>();
    }
}
