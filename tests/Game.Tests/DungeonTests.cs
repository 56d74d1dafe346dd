using System.Collections.Generic;
using System.Linq;
using DelaunayTriangulation;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class DungeonTests : EngineTest
{
    /// <summary>
    /// Every RoomManager in the scene, the final room included; callers drop it or subtract one
    /// when counting the generated graph.
    /// </summary>
    private static RoomManager[] Rooms() => Object.FindObjectsOfType<RoomManager>();

    private static void StartFloor(int previousLevel)
    {
        LevelLoader.CurrentLevel = previousLevel;
        Steamworks.SteamStandIn.Reset();
        new GameObject("SteamManager").AddComponent<SteamManager>();
        DungeonRun.RegisterScenes();
        SceneManager.LoadScene(1);
        Assert.True(DungeonRun.RunUntilFloorStarts());
    }

    [Fact]
    public void BeginBuildsAndStartsFloorOne()
    {
        DungeonRun.RegisterScenes();
        SceneManager.LoadScene(0);
        BeginScreenUI title = Object.FindObjectOfType<BeginScreenUI>();
        // One press does not leave the title: five frames later scene 0 is still active. The
        // button is then pressed again on each check until scene 1 loads.
        title.OnBeginButton();
        EngineHost.RunFrames(5);
        Assert.Equal(0, EngineHost.ActiveSceneIndex);
        Assert.True(EngineHost.RunUntil(() => { title.OnBeginButton(); return EngineHost.ActiveSceneIndex == 1; }, 2000));
        Assert.True(DungeonRun.RunUntilFloorStarts());

        Assert.Equal(1, LevelLoader.CurrentLevel);
        // With the final room left out, floor 1 has 15 generated rooms.
        RoomManager[] graph = Rooms().Where(r => r != LevelGenerator.FinalRoomManager).ToArray();
        Assert.Equal(15, graph.Length);
        foreach (RoomManager a in graph)
        {
            foreach (RoomManager b in graph.Where(b => b != a))
            {
                Vector3 d = a.transform.position - b.transform.position;
                // Two rooms overlap when their centres are closer than the sum of their extents on
                // both x and z. For example, a room at x 0 with Xextents 5 and one at x 8 with
                // Xextents 4 overlap on x, since 8 < 9.
                Assert.False(Mathf.Abs(d.x) < a.Xextents + b.Xextents && Mathf.Abs(d.z) < a.Zextents + b.Zextents, a.name + " overlaps " + b.name);
            }
        }
        List<Edge> edges = DungeonRun.FloorEdges();
        List<Edge> loops = edges.FindAll(e => KruskalMST.Instance.LoopGraph.Contains(e));
        // A tree over n rooms has n - 1 edges, so the edges outside LoopGraph must number 14 for
        // 15 rooms. LoopGraph holds at most two extra edges.
        Assert.Equal(graph.Length - 1, edges.Count - loops.Count);
        Assert.InRange(loops.Count, 0, 2);
        foreach (Edge e in edges)
        {
            // Each edge links its two doors both ways, starts at a door of its origin room, and
            // has a path.
            Assert.Contains(e.DestinyDoor.transform, e.OriginDoor.GetComponent<Door>().DoorsConnected);
            Assert.Contains(e.OriginDoor.transform, e.DestinyDoor.GetComponent<Door>().DoorsConnected);
            Assert.Same(e.OriginDoor.GetComponent<Door>().OwnerRoom, e.Origin);
            Assert.NotNull(e.Path);
        }
        RoomManager start = LevelGenerator.InitialRoom.GetComponent<RoomManager>();
        // The starting room is cleared and revealed from the start, and the player's appearance is
        // on.
        Assert.True(start.IsCleared && start.IsRevealed);
        Assert.True(Object.FindObjectOfType<PlayerAppearance>().enabled);
        Assert.Null(EngineHost.LastException);
    }

    [Fact]
    public void LoadingTheSceneAgainBuildsTheNextFloor()
    {
        StartFloor(1);
        Assert.Equal(2, LevelLoader.CurrentLevel);
        // This counts the rooms without the final one: 18 on floor 2, and 18 again when loading
        // scene 1 once more builds floor 3. Floor 3's final room uses the room data named Final.
        Assert.Equal(18, Rooms().Length - 1);
        SceneManager.LoadScene(1);
        Assert.True(DungeonRun.RunUntilFloorStarts());
        Assert.Equal(3, LevelLoader.CurrentLevel);
        Assert.Equal(18, Rooms().Length - 1);
        Assert.Equal("Final", LevelGenerator.FinalRoomManager.GetComponent<RoomInformation>().RoomData.name);
    }

    [Fact]
    public void ReloadLevelReplacesTheWholeFloor()
    {
        StartFloor(0);
        Object.FindObjectOfType<LevelGenerator>().ReloadLevel();
        Assert.True(DungeonRun.RunUntilFloorStarts());
        RoomManager[] rooms = Rooms();
        List<Edge> edges = DungeonRun.FloorEdges();
        // After the reload, no edge may start from a room of the old floor.
        Assert.All(edges, e => Assert.Contains(e.Origin, rooms));
        // The rooms found include the final room, so n rooms give n - 2 tree edges. For example,
        // 16 found means 15 in the graph and 14 tree edges.
        Assert.Equal(rooms.Length - 2, edges.Count(e => !KruskalMST.Instance.LoopGraph.Contains(e)));
    }

    /// <summary>
    /// The rooms lie on the x axis only, so the distance between two of them is the difference of
    /// their x values.
    /// </summary>
    private static RoomManager Room(string name, float x)
    {
        var room = new GameObject(name).AddComponent<RoomManager>();
        room.transform.position = new Vector3(x, 0f, 0f);
        return room;
    }

    [Fact]
    public void SpanningTreeKeepsShortEdgesAndStartsAfreshEachCall()
    {
        KruskalMST mst = new GameObject("KruskalMST").AddComponent<KruskalMST>();
        RoomManager a = Room("A", 0f), b = Room("B", 10f), c = Room("C", 15f);
        var all = new List<Edge> { new Edge(a, c), new Edge(a, b), new Edge(b, c) };
        // A at 0, B at 10 and C at 15 give AC 15, AB 10 and BC 5, so the edges come back shortest
        // first: BC, AB, AC.
        List<Edge> ordered = mst.OrderEdges(all);
        Assert.Equal(new[] { all[2], all[1], all[0] }, ordered);

        // BC and AB are kept; AC would close the loop A-B-C, so it goes to LoopGraph instead of
        // the tree.
        List<Edge> tree = mst.GenerateMST(ordered);
        Assert.Equal(new[] { all[2], all[1] }, tree);
        Assert.Equal(new[] { all[0] }, mst.LoopGraph);
        // A second call on two fresh rooms yields a single edge, so nothing from the first call
        // leaks into it.
        Assert.Single(mst.GenerateMST(new List<Edge> { new Edge(Room("D", 0f), Room("E", 5f)) }));
    }

    [Fact]
    public void TriangulationCoversPointsBeyondTheLastOne()
    {
        // Four x, y pairs: (200, 200), (0, 10), (10, 0) and (0, 0), with the far point listed
        // first. They form a convex quadrilateral, so the triangulation has exactly two triangles.
        float[] xy = { 200, 200, 0, 10, 10, 0, 0, 0 };
        var points = new List<Vertex>();
        for (int i = 0; i < xy.Length / 2; i++)
        {
            points.Add(new Vertex(new Vector2(xy[2 * i], xy[2 * i + 1]), i));
        }
        List<Triangle> triangles = new Triangulation(points).triangles;
        Assert.Equal(2, triangles.Count);
        // Every point must lie in some triangle, so none of the four is dropped.
        Assert.All(points, p => Assert.Contains(triangles, t => t.Contains(p)));
    }

    /// <summary>
    /// Whether the room's scenario object is active shows whether the room is switched on.
    /// </summary>
    private static GameObject Scenario(RoomManager room) => room.GetComponent<RoomInitializer>()._scenario;

    private static Door DoorTo(RoomManager from, out RoomManager to)
    {
        // Takes the first exit whose door links to exactly one other door, which skips double
        // portals with two links. It also reports the room behind that door.
        Door door = from.Exits.Select(e => e.GetComponent<Door>()).First(d => d.DoorsConnected.Count == 1);
        to = door.DoorsConnected[0].GetComponent<Door>().OwnerRoom;
        return door;
    }

    [Fact]
    public void MapShowsWhileHeldAndRevealsReachedRooms()
    {
        StartFloor(0);
        MapUI map = MapUI.Instance;
        // Inactive entries are included, so every room has a UI Room whatever its state; at the
        // start only one of them is shown.
        List<GameObject> uiRooms = map.MapContainer.GetComponentsInChildren<RectTransform>(true)
            .Select(t => t.gameObject).Where(g => g.name == "UI Room").ToList();
        Assert.Equal(Rooms().Length, uiRooms.Count);
        Assert.Single(uiRooms, g => g.activeSelf);
        Assert.True(map.MinimapMask.gameObject.activeSelf && map.MapContainer.activeSelf);

        // Holding M shows the full map at scale 1 in place of the minimap; releasing M swaps them
        // back.
        EngineHost.Press(KeyCode.M);
        EngineHost.Frame();
        Assert.True(map.MapMask.gameObject.activeSelf);
        Assert.False(map.MinimapMask.gameObject.activeSelf);
        Assert.Equal(Vector3.one, map.MapContainer.transform.localScale);
        EngineHost.Release(KeyCode.M);
        EngineHost.Frame();
        Assert.False(map.MapMask.gameObject.activeSelf);
        Assert.True(map.MinimapMask.gameObject.activeSelf);

        DoorTo(LevelGenerator.InitialRoom.GetComponent<RoomManager>(), out RoomManager next);
        // Arriving in a neighbouring room reveals it, so two rooms now show on the map.
        next.PlayerArrival();
        Assert.True(next.IsRevealed);
        Assert.Equal(2, uiRooms.Count(g => g.activeSelf));
    }

    [Fact]
    public void RoomsNearThePlayerAreOnAndFarOnesOff()
    {
        StartFloor(0);
        LevelLoader loader = LevelLoader.Instance;
        Vector3 player = GameObject.FindGameObjectWithTag("Player").transform.position;
        foreach (RoomManager room in Rooms())
        {
            // A room is near when its centre's distance to the player, less its larger extent, is
            // under DistanceToActivate. For example, a room 30 away with extents 10 and 6 gives
            // 20, so it is on for a threshold of 25.
            float near = Vector3.Distance(room.transform.position, player) - Mathf.Max(room.Xextents, room.Zextents);
            Assert.Equal(near < loader.DistanceToActivate, Scenario(room).activeSelf);
        }
        // The final room stays off whatever its distance, and at least one room besides the
        // starting one is on.
        Assert.False(Scenario(LevelGenerator.FinalRoomManager).activeSelf);
        Assert.Contains(Rooms(), r => Scenario(r).activeSelf && !r.IsInitialRoom);
    }

    [Fact]
    public void RoomTurnedOffReturnsItsEnemiesToThePool()
    {
        GameObject prefab = DungeonRun.RoomPrefab("Guarded", 8f, 8f);
        NodeStaticData data = prefab.GetComponent<RoomInformation>().RoomData;
        // One mob group holds a Goblin at local offset (3, 0, 0). With the room placed at x 50,
        // the goblin appears at x 53 as a child of the room.
        data.AddMob("Goblins");
        data.AddObjectInformation("Goblins", "Goblin", new Vector3(3f, 0f, 0f), Vector3.zero, Vector3.one);
        RoomManager room = null;
        EngineHost.RegisterScene("Room", 2, () =>
        {
            new GameObject("ObjectPool").AddComponent<ObjectPool>().ItemsToPool.Add(new ObjectPoolItem { Prefab = EngineHost.NewPrefab("Goblin"), Amount = 1 });
            room = Object.Instantiate(prefab, new Vector3(50f, 0f, 0f), Quaternion.identity).GetComponent<RoomManager>();
        });
        SceneManager.LoadScene(2);

        room.ToggleRoom(true);
        room.GetComponent<RoomInitializer>().Setup(true);
        GameObject goblin = Assert.Single(room.Enemies);
        Assert.Equal(new Vector3(53f, 0f, 0f), goblin.transform.position);
        Assert.Same(room.transform, goblin.transform.parent);
        // Switching the room off returns the goblin to the pool, inactive, and empties Enemies.
        // Switching it on again brings back the same object, not a new copy.
        room.ToggleRoom(false);
        Assert.False(goblin.activeSelf);
        Assert.Same(ObjectPool.Instance.transform, goblin.transform.parent);
        Assert.Empty(room.Enemies);
        room.ToggleRoom(true);
        Assert.Same(goblin, Assert.Single(room.Enemies));
    }

    [Fact]
    public void DoorSendsThePlayerAlongThePathToTheNextRoom()
    {
        StartFloor(0);
        EngineHost.RunUntil(() => !GameplayManager.IsTransiting, 1000);
        Door door = DoorTo(LevelGenerator.InitialRoom.GetComponent<RoomManager>(), out RoomManager next);
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        List<GameObject> uiPaths = MapUI.Instance.MapContainer.GetComponentsInChildren<RectTransform>(true)
            .Select(t => t.gameObject).Where(g => g.name == "UI Path").ToList();
        // Map paths are hidden before the player steps into the door, and at least one shows once
        // the transit has started.
        Assert.DoesNotContain(uiPaths, g => g.activeSelf);
        // Mana is lowered to 10 so the refill to 100 during the transit can be seen, together with
        // the player's invulnerability.
        PlayerMana.Instance.FirstManaValue = 10f;
        player.transform.position = door.transform.position;
        EngineHost.RunUntil(() => PlayerTransition.Instance.IsTransiting, 10);
        Assert.Contains(uiPaths, g => g.activeSelf);

        Assert.True(GameplayManager.IsTransiting);
        Assert.Equal(100f, PlayerMana.Instance.FirstManaValue);
        Assert.True(player.GetComponent<PlayerHealthPoints>()._Invulnerable);
        // The transit ends in the neighbouring room, which is then cleared, and the player's
        // invulnerability ends with it.
        Assert.True(EngineHost.RunUntil(() => LevelGenerator.CurrentRoom == next, 600));
        Assert.False(PlayerTransition.Instance.IsTransiting || GameplayManager.IsTransiting);
        Assert.False(player.GetComponent<PlayerHealthPoints>()._Invulnerable);
        Assert.True(next.IsCleared);
    }

    [Fact]
    public void BattleLocksTheRoomSpawnsWavesAndScoresTheRank()
    {
        StartFloor(0);
        EngineHost.RunUntil(() => !GameplayManager.IsTransiting, 1000);
        DoorTo(LevelGenerator.InitialRoom.GetComponent<RoomManager>(), out RoomManager room);
        // The spawner and the rank and spawn timings are all set before PlayerArrival starts the
        // battle.
        GameObject spawner = ObjectPool.Instance.GetPooledGameObject("GoblinSpawner");
        room.Enemies.Add(spawner);
        room.GetComponentInChildren<MobRankManager>(true).TimeDecreaseRate = 1f;
        room.GetComponent<RoomSpawnsManager>().FirstSpawnTime = 0.4f;
        room.PlayerArrival();
        // Arrival disables every exit's collider, hides the map, plays the Battle clip and starts
        // the rank at S.
        Collider[] doors = room.Exits.Select(e => e.GetComponent<Collider>()).ToArray();
        Assert.All(doors, c => Assert.False(c.enabled));
        Assert.False(MapUI.Instance.MapContainer.activeSelf);
        Assert.Equal("Battle", MusicManager.Instance.GetComponent<AudioSource>().clip.name);
        Assert.Equal("S", RankHandler.Instance.RankText.text);

        // M is tapped during the battle, yet the full map stays closed. At 1.2 s only the spawner
        // is in Enemies; by 1.5 s two goblins have joined and the rank has fallen to A.
        EngineHost.Tap(KeyCode.M);
        EngineHost.RunSeconds(1.2f);
        Assert.Single(room.Enemies);
        EngineHost.RunSeconds(0.3f);
        Assert.False(MapUI.Instance.MapMask.gameObject.activeSelf);
        Assert.Equal("A", RankHandler.Instance.RankText.text);
        Assert.Equal(3, room.Enemies.Count);
        Assert.All(room.Enemies.Skip(1), g => Assert.StartsWith("Goblin-", g.name));
        Assert.False(room.IsCleared);

        // The player takes 10 damage and each goblin 40. The spawner takes two hits of 60, showing
        // its half model after the first and dying after the second.
        GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerHealthPoints>().ReceiveDamage(10);
        room.Enemies.Skip(1).ToList().ForEach(g => g.GetComponent<EnemyHealthPoints>().ReceiveDamage(40));
        spawner.GetComponent<SpawnerHealthPoints>().ReceiveDamage(60);
        Assert.True(spawner.GetComponent<SpawnerHealthPoints>().HalfModel.activeSelf);
        spawner.GetComponent<SpawnerHealthPoints>().ReceiveDamage(60);
        Assert.True(spawner.GetComponent<SpawnerHealthPoints>().IsDead);
        // About 1.1 s after the kills the room is cleared. 1.1 s later, three essences and one
        // life crystal lie under the pool, open exits are enabled again, the map and the Calm clip
        // are back, and the 60 rank points are also the BestScore stat.
        EngineHost.RunSeconds(1.1f);
        Assert.True(room.IsCleared);
        EngineHost.RunSeconds(1.1f);
        Transform[] pooled = ObjectPool.Instance.GetComponentsInChildren<Transform>();
        Assert.Equal(3, pooled.Count(t => t.name.StartsWith("Essence-")));
        Assert.Single(pooled, t => t.name.StartsWith("LifeCrystal-"));
        Assert.All(doors.Where(c => c.gameObject.activeSelf), c => Assert.True(c.enabled));
        Assert.True(MapUI.Instance.MapContainer.activeSelf);
        Assert.Equal("Calm", MusicManager.Instance.GetComponent<AudioSource>().clip.name);
        Assert.Equal(60, RankHandler.Instance.RankPoints);
        Steamworks.SteamUserStats.GetStat("BestScore", out int best);
        Assert.Equal(60, best);
        // After 2.5 s more, no enemy of the room is still active.
        EngineHost.RunSeconds(2.5f);
        Assert.DoesNotContain(room.Enemies, g => g.activeSelf);
    }

    [Fact]
    public void ClearingTheFinalRoomOfAFullyExploredFloorUnlocksItsAchievements()
    {
        StartFloor(0);
        RoomManager final = LevelGenerator.FinalRoomManager;
        // Every other room is shown on the map first, so the floor is fully explored when the
        // final room is cleared on arrival.
        foreach (RoomManager room in Rooms().Where(r => r != final))
        {
            room.ActivateThisRoomOnMap();
        }
        final.PlayerArrival();
        Assert.True(final.IsCleared);
        // The achievements are read one frame after the clear.
        EngineHost.Frame();
        Steamworks.SteamUserStats.GetAchievement("CompleteLevelOne", out bool completed);
        Steamworks.SteamUserStats.GetAchievement("LevelOneRankS", out bool rankS);
        Assert.True(completed && rankS);
    }

    [Theory]
    [InlineData(1200, "Acolyte")]
    [InlineData(6000, "Divine")]
    public void DeathShowsTheTitleOfTheScore(int points, string title)
    {
        // 1200 points give the title Acolyte and 6000 give Divine. The 1000 damage kills the
        // player, and 3.1 s later the lose screen shows that title.
        StartFloor(0);
        RankHandler.Instance.RankPoints = points;
        GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerHealthPoints>().ReceiveDamage(1000);
        EngineHost.RunSeconds(3.1f);
        Assert.Equal(title, RankHandler.Instance.CongratulationsText.text);
        Assert.True(Singleton<UIManager>.Instance.LoseGameUI.activeSelf);
    }

    /// <summary>
    /// Moves the player far away for two frames and then onto the position, so the touch registers
    /// as a fresh arrival even if the player already stood there.
    /// </summary>
    private static void Touch(GameObject player, Vector3 position)
    {
        player.transform.position = new Vector3(0f, 0f, -3000f);
        EngineHost.RunFrames(2);
        player.transform.position = position;
        EngineHost.RunFrames(2);
    }

    [Fact]
    public void ThreeKeysOpenThePortalToTheFinalRoomAndBack()
    {
        StartFloor(0);
        EngineHost.RunUntil(() => !GameplayManager.IsTransiting, 1000);
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        // The keys are sorted by ID, so the two collected first and the one held back are the same
        // in every run.
        Key[] keys = Object.FindObjectsOfType<Key>().OrderBy(k => k.ID).ToArray();
        Portal portal = GameObject.Find("PortalToLastRoom").GetComponent<Portal>();
        Assert.Equal(3, keys.Length);

        Touch(player, keys[0].transform.position);
        Touch(player, keys[1].transform.position);
        Assert.Single(Object.FindObjectsOfType<Key>());
        // With two of the three keys, the portal stays closed, its MageCollider off, even after 5
        // s.
        Touch(player, portal.transform.position);
        EngineHost.RunSeconds(5f);
        Assert.False(portal.MageCollider.enabled);

        Touch(player, keys[2].transform.position);
        Touch(player, portal.transform.position);
        Assert.True(EngineHost.RunUntil(() => portal.MageCollider.enabled, 600));
        Assert.True(portal.ActivationVFX.activeSelf);

        // Touching the open portal leads to the final room, whose return portal is already open.
        Touch(player, portal.transform.position);
        Assert.True(EngineHost.RunUntil(() => LevelGenerator.CurrentRoom == LevelGenerator.FinalRoomManager, 600));
        Portal back = GameObject.Find("PortalToNormalRooms").GetComponent<Portal>();
        Assert.True(back.MageCollider.enabled);
        // Half a unit off the return portal's centre still counts. During the crossing the player
        // is moved beyond x 1000 while the effect grows past scale 10. The player then lands 4
        // units back along the first portal's up axis.
        Touch(player, back.transform.position + Vector3.right * 0.5f);
        Assert.True(EngineHost.RunUntil(() => player.transform.position.x > 1000f, 600));
        Assert.True(back.ActivationVFX.transform.localScale.x > 10f);
        Assert.True(EngineHost.RunUntil(() => !GameplayManager.IsTransiting && player.transform.position.x < 1000f, 600));
        Assert.Equal(portal.transform.position - portal.transform.up * 4f, player.transform.position);
    }

    [Fact]
    public void PlayerDropsInAndIsPutBackAfterFalling()
    {
        StartFloor(0);
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        // A new floor starts in transit while the player drops in. Afterwards the player stands
        // between height 0 and 0.5, with the camera behaviour and the height correction on.
        Assert.True(GameplayManager.IsTransiting);
        Assert.True(EngineHost.RunUntil(() => !GameplayManager.IsTransiting, 1000));
        Assert.InRange(player.transform.position.y, 0f, 0.5f);
        Assert.True(Camera.main.GetComponent<CameraBahaviour>().enabled);
        Assert.True(player.GetComponent<PlayerHeightCorrection>().enabled);

        DoorTo(LevelGenerator.InitialRoom.GetComponent<RoomManager>(), out RoomManager room);
        room.PlayerArrival();
        // At y -60 the player is left alone for 1.5 s; at y -80 it is put back at the south exit
        // of the room it last arrived in.
        player.transform.position = new Vector3(3000f, -60f, 0f);
        EngineHost.RunSeconds(1.5f);
        Assert.Equal(-60f, player.transform.position.y);
        player.transform.position = new Vector3(3000f, -80f, 0f);
        Assert.True(EngineHost.RunUntil(() => player.transform.position.y > -70f, 120));
        Assert.Equal(room.SouthExit.transform.position, player.transform.position);
    }

    [Fact]
    public void PathParticleSwellsWhenThePlayerPassesThrough()
    {
        StartFloor(0);
        EngineHost.RunSeconds(3f);
        // The touch swells a path particle at height 1.5 past scale 0.5; 2 s later it is back to
        // exactly 0.5 on each axis.
        PathParticleBehaviour particle = Object.FindObjectsOfType<PathParticleBehaviour>().First(p => p.transform.position.y == 1.5f);
        Touch(GameObject.FindGameObjectWithTag("Player"), particle.transform.position);
        Assert.True(particle.transform.localScale.x > 0.5f);
        EngineHost.RunSeconds(2f);
        Assert.Equal(Vector3.one * 0.5f, particle.transform.localScale);
    }

    [Fact]
    public void DecorationFollowsThePlayer()
    {
        GameObject rock = EngineHost.NewPrefab("Rock");
        EngineHost.RegisterResource("BorderEnvironment/Rock", rock);
        GameObject pine = EngineHost.NewPrefab("Pine"), oak = EngineHost.NewPrefab("Oak"), thuja = EngineHost.NewPrefab("Thuja");
        pine.transform.position = new Vector3(0f, 2f, 0f);
        var material = new Material((Shader)null);
        GameObject player = null, clouds = null, trees = null;
        RoomBorderGenerator border = null;
        // A bare scene: Near clouds at the origin, Far clouds at z 100, activation distances of
        // 50, one cover spot at (10, 0, 10), a red clouds colour, and a floor mesh 20 by 20.
        EngineHost.RegisterScene("Decoration", 2, () =>
        {
            new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>().transform.position = new Vector3(0f, 30f, -10f);
            player = new GameObject("Player") { tag = "Player" };
            new GameObject("ObjectPool").AddComponent<ObjectPool>().ItemsToPool.Add(new ObjectPoolItem { Prefab = rock, Amount = 1 });
            CloudsManager cloudsManager = (clouds = new GameObject("Clouds")).AddComponent<CloudsManager>();
            cloudsManager.TopCloudsActivationDistance = cloudsManager.BottomCloudsActivationDistance = 50f;
            new GameObject("Near").transform.SetParent(clouds.transform, false);
            new GameObject("Far").transform.SetParent(clouds.transform, false);
            clouds.transform.GetChild(1).position = new Vector3(0f, 0f, 100f);
            TreesGenerator generator = (trees = new GameObject("Trees")).AddComponent<TreesGenerator>();
            generator.coverTrees = new GameObject("Cover");
            generator.largeTrees = new GameObject("Large");
            generator.smallTrees = new GameObject("Small");
            generator.pineTrees = new[] { pine };
            generator.oakTrees = generator.birchTrees = generator.appleTrees = new[] { oak };
            generator.thujaTrees = generator.simpleTrees = new[] { thuja };
            new GameObject("Spot").transform.SetParent(generator.coverTrees.transform, false);
            generator.coverTrees.transform.GetChild(0).position = new Vector3(10f, 0f, 10f);
            SetCloudsColor color = new GameObject("CloudsColor").AddComponent<SetCloudsColor>();
            color.CloudsColor = Color.red;
            color.CloudsMaterial = material;
            GameObject floor = new GameObject("Floor");
            floor.AddComponent<MeshFilter>().sharedMesh = new Mesh { bounds = new Bounds(Vector3.zero, new Vector3(20f, 0f, 20f)) };
            border = floor.AddComponent<RoomBorderGenerator>();
        });
        SceneManager.LoadScene(2);
        EngineHost.RunFrames(2);

        Assert.True(clouds.transform.GetChild(0).gameObject.activeSelf);
        Assert.False(clouds.transform.GetChild(1).gameObject.activeSelf);
        // With the player at the origin, only Near is on. After StopEvaluationByTime(1) and the
        // move to z 100, Far is still off at 0.5 s and has taken over by 1.1 s.
        clouds.GetComponent<CloudsManager>().StopEvaluationByTime(1f);
        player.transform.position = new Vector3(0f, 0f, 100f);
        EngineHost.RunSeconds(0.5f);
        Assert.False(clouds.transform.GetChild(1).gameObject.activeSelf);
        EngineHost.RunSeconds(0.6f);
        Assert.True(clouds.transform.GetChild(1).gameObject.activeSelf);
        Assert.False(clouds.transform.GetChild(0).gameObject.activeSelf);

        // The pine stands on the cover spot at its own prefab height, (10, 0, 10) plus y 2, and
        // the spot itself is switched off.
        GameObject tree = GameObject.Find("Pine(Clone)");
        Assert.Equal(new Vector3(10f, 2f, 10f), tree.transform.position);
        Assert.False(trees.GetComponent<TreesGenerator>().coverTrees.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal(Color.red, material.color);

        // The floor's bounds reach 10 from the centre. More than eight border rocks are placed,
        // each beyond 8 on x or z, and switching the border off deactivates them all.
        border.ToggleBorder(true);
        GameObject[] props = ObjectPool.Instance.GetComponentsInChildren<Transform>().Select(t => t.gameObject).Where(g => g.name.StartsWith("Rock-")).ToArray();
        Assert.True(props.Length > 8);
        Assert.All(props, p => Assert.True(Mathf.Abs(p.transform.position.x) > 8f || Mathf.Abs(p.transform.position.z) > 8f, p.transform.position.ToString()));
        border.ToggleBorder(false);
        Assert.All(props, p => Assert.False(p.activeSelf));
    }

    [Fact]
    public void BorderPieceHoldsAPooledWallWhileACameraSeesIt()
    {
        GameObject wall = EngineHost.NewPrefab("Wall");
        Camera camera = null;
        GameObject piece = null;
        EngineHost.RegisterScene("Border", 2, () =>
        {
            new GameObject("ObjectPool").AddComponent<ObjectPool>().ItemsToPool.Add(new ObjectPoolItem { Prefab = wall, Amount = 1 });
            camera = new GameObject("Main Camera").AddComponent<Camera>();
            piece = new GameObject("Border");
            piece.transform.position = new Vector3(1f, 0f, 10f);
            piece.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
            piece.AddComponent<MeshRenderer>();
            piece.AddComponent<LevelBorderBehaviour>().WallPrefab = wall;
        });
        SceneManager.LoadScene(2);
        // The camera at the origin faces +z and sees the piece at (1, 0, 10). One frame after
        // loading, a pooled wall stands at the piece's position and rotation.
        EngineHost.RunFrames(1);
        GameObject held = ObjectPool.Instance.GetComponentsInChildren<Transform>(true).Single(t => t.name.StartsWith("Wall-")).gameObject;
        Assert.True(held.activeSelf);
        Assert.Equal(piece.transform.position, held.transform.position);
        Assert.Equal(piece.transform.rotation, held.transform.rotation);

        // Turning the camera around, or disabling it, leaves no camera seeing the piece, so the
        // wall is released. Two frames after re-enabling it, the same single wall is back.
        camera.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        EngineHost.RunFrames(1);
        Assert.False(held.activeSelf);
        camera.transform.rotation = Quaternion.identity;
        camera.enabled = false;
        EngineHost.RunFrames(1);
        Assert.False(held.activeSelf);
        camera.enabled = true;
        EngineHost.RunFrames(2);
        Assert.True(held.activeSelf);
        Assert.Single(ObjectPool.Instance.GetComponentsInChildren<Transform>(true), t => t.name.StartsWith("Wall-"));
    }

    [Fact]
    public void DoublePortalSendsThePlayerToTheDoorOnItsSide()
    {
        StartFloor(0);
        EngineHost.RunUntil(() => !GameplayManager.IsTransiting, 1000);
        LevelGenerator generator = Object.FindObjectOfType<LevelGenerator>();
        Door door = null;
        // Not every floor has a door with two links, so the floor is rebuilt up to 20 times until
        // one does. That door shows the double portal effect, not the single one.
        for (int i = 0; i < 20 && door == null; i++)
        {
            door = Object.FindObjectsOfType<Door>().FirstOrDefault(d => d.DoorsConnected.Count == 2);
            if (door == null)
            {
                generator.ReloadLevel();
                Assert.True(DungeonRun.RunUntilFloorStarts());
            }
        }
        Assert.NotNull(door);
        Assert.True(door.GetComponentInChildren<PortalVFX>(true).DoubleVFX.activeSelf);
        Assert.False(door.GetComponentInChildren<PortalVFX>(true).SingleVFX.activeSelf);

        // The side axis is x for a north or south door and z otherwise. low is the linked door
        // lowest along that axis, and the player steps in one unit from that side, expecting low's
        // room.
        bool northSouth = door.DoorDirection == "North" || door.DoorDirection == "South";
        Vector3 side = northSouth ? Vector3.right : Vector3.forward;
        Transform low = door.DoorsConnected.OrderBy(t => Vector3.Dot(t.position, side)).First();
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        player.transform.position = new Vector3(0f, 0f, -3000f);
        EngineHost.RunFrames(2);
        player.transform.position = door.transform.position - side;
        Assert.True(EngineHost.RunUntil(() => PlayerTransition.Instance.IsTransiting, 10));
        Assert.True(EngineHost.RunUntil(() => !PlayerTransition.Instance.IsTransiting, 600));
        Assert.Same(low.GetComponent<Door>().OwnerRoom, LevelGenerator.CurrentRoom);
    }

    [Fact]
    public void NextLevelPortalCarriesThePlayerToTheNextFloor()
    {
        StartFloor(0);
        EngineHost.RunUntil(() => !GameplayManager.IsTransiting, 1000);
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        // Health 70, 30 essences and a medium potion are set before the final room's portal,
        // hidden until arrival, carries the player to floor 2.
        player.GetComponent<PlayerHealthPoints>().SetHealthPoints(70);
        InventoryManager.Instance.CollectEssence(30);
        HealthPotionAction potion = ScriptableObject.CreateInstance<HealthPotionAction>();
        potion.name = "HealthPotionMedium";
        InventoryManager.Instance.SetPotionOnUI("HealingPotionM", potion);
        RoomManager final = LevelGenerator.FinalRoomManager;
        Assert.False(final.NextLevelPortal.activeSelf);
        final.PlayerArrival();
        Assert.True(final.NextLevelPortal.activeSelf);

        Touch(player, final.NextLevelPortal.transform.position);
        Assert.True(DungeonRun.RunUntilFloorStarts());
        Assert.Equal(2, LevelLoader.CurrentLevel);
        Assert.Equal(new[] { SpellsTypes.Basic }, PlayerInformationForBoss.Spells);
        EngineHost.RunSeconds(1.5f);
        // The player is looked up again on the new floor and keeps its health, its essences, the
        // basic spell and the same potion object.
        player = GameObject.FindGameObjectWithTag("Player");
        Assert.Equal(70, player.GetComponent<PlayerHealthPoints>()._HealthPoints);
        Assert.Equal(30, InventoryManager.Instance.Essences);
        Assert.Equal(SpellsTypes.Basic, player.GetComponent<PlayerSpellsManager>().ContainedSpells[0]);
        Assert.Same(potion, InventoryManager.Instance._currentAction);
    }

    // Floor 3 for a player who has finished the game once: it holds the Normedor portal and cauldron rooms.
    private static void StartNormedorFloor()
    {
        LevelLoader.CurrentLevel = 2;
        PlayerInformationForBoss.Spells = new List<SpellsTypes> { SpellsTypes.Basic };
        Steamworks.SteamStandIn.Reset();
        new GameObject("SteamManager").AddComponent<SteamManager>();
        // The achievement is set after the Steam reset and the new SteamManager, so the reset
        // cannot wipe it before scene 1 loads.
        Steamworks.SteamUserStats.SetAchievement(AchievementType.FinishedGameOnce.ToString());
        DungeonRun.RegisterScenes();
        SceneManager.LoadScene(1);
        Assert.True(DungeonRun.RunUntilFloorStarts());
        EngineHost.RunUntil(() => !GameplayManager.IsTransiting, 1000);
    }

    [Fact]
    public void NormedorPortalOpensWhenHitAndLeadsToTheCauldron()
    {
        StartNormedorFloor();
        GameObject portal = GameObject.Find("NormedorPortalToCauldronRooms");
        GameObject cauldron = GameObject.Find("NormedorPortalToNormalRooms");
        NormedorPortalHealthPoints health = portal.GetComponent<NormedorPortalHealthPoints>();
        // Three hits of 10 start the swelling: scale 1 at once, 1.5 to 2.5 half a second later,
        // still with no NormedorPortal. The fourth hit adds NormedorPortal, and 2 s later the
        // scale is close to 3.
        for (int i = 0; i < 3; i++)
        {
            health.ReceiveDamage(10);
        }
        Assert.Equal(1f, portal.transform.localScale.x);
        EngineHost.RunSeconds(.5f);
        Assert.InRange(portal.transform.localScale.x, 1.5f, 2.5f);
        Assert.Null(portal.GetComponent<NormedorPortal>());
        health.ReceiveDamage(10);
        Assert.NotNull(portal.GetComponent<NormedorPortal>());
        EngineHost.RunSeconds(2f);
        Assert.InRange(portal.transform.localScale.x, 3f, 3.1f);

        GameObject player = GameObject.FindGameObjectWithTag("Player");
        Touch(player, portal.transform.position);
        // Touching the portal lands the player 4 units behind the cauldron-side portal, against
        // that portal's forward axis.
        Assert.True(EngineHost.RunUntil(() => player.transform.position == cauldron.transform.position - cauldron.transform.forward * 4f, 600));
    }

    [Fact]
    public void TheCauldronTakesBothStaffsAndForgesTheNormedorStaff()
    {
        // The essence count is set before the floor starts; after forging, the inventory holds 0.
        PlayerInformationForBoss.EssecesCount = 20;
        StartNormedorFloor();
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        GameObject cauldronPortal = GameObject.Find("NormedorPortalToNormalRooms");
        NormedorPortalHealthPoints portal = GameObject.Find("NormedorPortalToCauldronRooms").GetComponent<NormedorPortalHealthPoints>();
        // The player explores the floor's normal rooms, the Normedor portal's room last.
        foreach (RoomManager room in Rooms().Where(r => r != LevelGenerator.FinalRoomManager && !cauldronPortal.transform.IsChildOf(r.transform))
            .OrderBy(r => portal.transform.IsChildOf(r.transform)))
        {
            room.PlayerArrival();
        }
        // Four hits open the portal, and 2 s later the player enters it. Picking up Thunder
        // afterwards gives the player a second staff.
        for (int i = 0; i < 4; i++)
        {
            portal.ReceiveDamage(10);
        }
        EngineHost.RunSeconds(2f);
        Touch(player, portal.transform.position);
        Assert.True(EngineHost.RunUntil(() => !GameplayManager.IsTransiting, 600));
        PlayerSpellsManager spells = player.GetComponent<PlayerSpellsManager>();
        spells.PickSpell(SpellsTypes.Thunder, player.transform.position);

        NormedorCauldron cauldron = Object.FindObjectOfType<NormedorCauldron>();
        NormedorCauldronUI question = Object.FindObjectOfType<NormedorCauldronUI>();
        // Touching the cauldron shows its prompt, E opens the question, and Yes closes it and
        // disables the portal collider. 0.2 s later both spell slots are None, the second mana bar
        // is hidden and the essences are spent.
        Touch(player, cauldron.transform.position);
        Assert.True(cauldron.InteractionUI.activeSelf);
        EngineHost.Tap(KeyCode.E);
        Assert.True(question.Container.activeSelf);
        question.YesButton();
        Assert.False(question.Container.activeSelf);
        Assert.False(cauldron.PortalCollider.enabled);
        EngineHost.RunSeconds(0.2f);
        Assert.Equal(new[] { SpellsTypes.None, SpellsTypes.None }, spells.ContainedSpells);
        Assert.False(InventoryManager.Instance.ManaBarUI2.activeSelf);
        Assert.Equal(0, InventoryManager.Instance.Essences);
        // The portal collider reopens before any staff exists. 5 s later the Normedor staff
        // appears at StaffPosition, and touching it fills the first spell slot.
        Assert.True(EngineHost.RunUntil(() => cauldron.PortalCollider.enabled, 1200));
        Assert.Empty(Object.FindObjectsOfType<Staff>());
        EngineHost.RunSeconds(5);
        Staff forged = Assert.Single(Object.FindObjectsOfType<Staff>());
        Assert.Equal(SpellsTypes.Normedor, forged._staffType);
        Assert.Equal(cauldron.StaffPosition.position, forged.transform.position);
        Touch(player, forged.transform.position);
        Assert.Equal(SpellsTypes.Normedor, spells.ContainedSpells[0]);
    }
}
