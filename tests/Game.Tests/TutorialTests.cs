/*
 * xUnit tests for the tutorial and a few other scene components, run through EngineHost frames,
 * elapsed time and key taps. Each tutorial test builds a fresh TutorialScene, presses a stage
 * button, waits two seconds for the fade and the stage spawn, and then moves through pages with
 * NextPage while checking input state and goal progress. The other tests set up small object
 * graphs by hand: performance hotkeys, loading a sample scene, triangulation, vertex markers and
 * goblin spawners. xUnit creates a new instance for each test and calls Dispose after it, so the
 * shared statics are reset between tests.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

public class TutorialTests : EngineTest, System.IDisposable
{
    // The stages set game statics that outlive a scene; other areas' tests start from their defaults.
    public void Dispose()
    {
        LevelLoader.CurrentLevel = 0;
        LevelGenerator.CurrentRoom = null;
        PauseTutorialUI.IsPaused = false;
    }

    [Fact]
    public void StageButtonFadesInTheStageAtItsStart()
    {
        TutorialScene s = TutorialScene.Build();
        // One frame lets the manager show the home and turn player input off.
        EngineHost.Frame();
        Assert.True(s.Home.activeSelf);
        Assert.False(Singleton<InputHandler>.Instance.enabled);

        s.Manager.DashTutorialButton();
        // Half a second in, the home is hidden and the screen is mostly faded, but the stage has
        // not been spawned yet.
        EngineHost.RunSeconds(0.5f);
        Assert.False(s.Home.activeSelf);
        Assert.True(s.Fade.color.a > 0.4f);
        Assert.Null(Object.FindObjectOfType<DashTutorial>());
        // Two more seconds cover the stage spawn, the move to its Start point (50, 0, 0) and the
        // fade back to clear.
        EngineHost.RunSeconds(2f);

        Assert.NotNull(Object.FindObjectOfType<DashTutorial>());
        Assert.Equal(new Vector3(50, 0, 0), s.Player.transform.position);
        Assert.True(s.Fade.color.a <= 0f);
    }

    [Fact]
    public void DashStageEndsAfterBothCheckpointsAndBringsThePlayerHome()
    {
        TutorialScene s = TutorialScene.Build();
        EngineHost.Frame();
        s.Manager.DashTutorialButton();
        EngineHost.RunSeconds(2f);
        TutorialScene.NextPage();
        // In the dash stage, input comes back after the first page but shooting stays off until
        // the player returns home.
        Assert.True(Singleton<InputHandler>.Instance.enabled);
        Assert.False(Singleton<InputHandler>.Instance.CanShoot);

        // Reaching the second checkpoint first does not check it, so the checkpoints must be
        // reached in order.
        s.Player.transform.position = new Vector3(70, 0, 0);
        // Three frames give the physics step time to raise the checkpoint's trigger.
        EngineHost.RunFrames(3);
        Assert.False(Object.FindObjectOfType<DashTutorial>().SecondCheckpoint.Checked);
        s.Player.transform.position = new Vector3(60, 0, 0);
        EngineHost.RunFrames(3);
        s.Player.transform.position = new Vector3(70, 0, 0);
        EngineHost.RunFrames(3);
        // Input turns off once both checkpoints are checked, because the closing page is now
        // showing.
        Assert.False(Singleton<InputHandler>.Instance.enabled);

        TutorialScene.NextPage();
        // 2.5 seconds cover the fade out, the removal of the stage and the return to
        // HomePlayerPosition.
        EngineHost.RunSeconds(2.5f);
        Assert.Null(Object.FindObjectOfType<DashTutorial>());
        Assert.True(s.Home.activeSelf);
        Assert.Equal(new Vector3(0, 0, -10), s.Player.transform.position);
        Assert.True(Singleton<InputHandler>.Instance.CanShoot);
    }

    [Fact]
    public void TutorialHitTakesNoHealthButSendsThePlayerBackToTheStageStart()
    {
        TutorialScene s = TutorialScene.Build();
        EngineHost.Frame();
        s.Manager.DashTutorialButton();
        EngineHost.RunSeconds(2f);
        TutorialScene.NextPage();
        // This checks the first checkpoint, so the test can show that a hit clears progress.
        s.Player.transform.position = new Vector3(60, 0, 0);
        EngineHost.RunFrames(3);
        EntityHealthPoints health = s.Player.GetComponent<EntityHealthPoints>();
        int before = health._HealthPoints;

        // A hit of 30 leaves the health unchanged but sends the player back to Start (50, 0, 0)
        // and unchecks the first checkpoint.
        health.ReceiveDamage(30);
        EngineHost.RunSeconds(0.6f);

        Assert.Equal(before, health._HealthPoints);
        Assert.Equal(new Vector3(50, 0, 0), s.Player.transform.position);
        Assert.False(Object.FindObjectOfType<DashTutorial>().FirstCheckpoint.Checked);
    }

    [Fact]
    public void SpellsStageAsksForProjectilesClonesAndStaffChangesInTurn()
    {
        TutorialScene s = TutorialScene.Build();
        EngineHost.Frame();
        s.Manager.SpellsTutorialButton();
        EngineHost.RunSeconds(2f);
        TutorialScene.NextPage();
        SpellsTutorial stage = Object.FindObjectOfType<SpellsTutorial>();
        var projectile = new GameObject("Projectile");
        projectile.SetActive(false);
        projectile.AddComponent<SimpleProjectile>().HasShootAudio = true;
        // Five activations of the projectile meet the projectile goal; after them the staff
        // appears and input stops for the next page.
        for (int i = 0; i < 5; i++)
        {
            projectile.SetActive(true);
            projectile.SetActive(false);
        }
        EngineHost.Frame();
        Assert.True(stage.Staff.activeSelf);
        Assert.False(Singleton<InputHandler>.Instance.enabled);

        TutorialScene.NextPage();
        var clone = ScriptableObject.CreateInstance<CloneAttackSpec>();
        // Three clone preactivations meet the clone goal, and three staff-change events after it
        // meet the last goal.
        for (int i = 0; i < 3; i++)
        {
            clone.Preactivate(s.Player.GetComponent<PlayerManager>());
        }
        EngineHost.Frame();
        TutorialScene.NextPage();
        for (int i = 0; i < 3; i++)
        {
            // What PlayerSpellsManager raises on the Change key.
            Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.OnChangeStaff);
        }
        EngineHost.Frame();
        Assert.NotNull(Object.FindObjectOfType<SpellsTutorial>());

        TutorialScene.NextPage();
        EngineHost.RunSeconds(2.5f);
        Assert.Null(Object.FindObjectOfType<SpellsTutorial>());
        Assert.True(s.Home.activeSelf);
    }

    [Fact]
    public void PauseKeyStopsTimeAndQuitLeavesForTheTitle()
    {
        bool titleBuilt = false;
        // Title is registered at index 0, and the callback records that it was built.
        EngineHost.RegisterScene("Title", 0, () => titleBuilt = true);
        TutorialScene s = TutorialScene.Build();
        var pause = new GameObject("PauseUI").AddComponent<PauseTutorialUI>();
        pause.pauseScreen = new GameObject("PauseScreen");
        pause.pauseScreen.SetActive(false);
        pause.FadeScreen = s.Fade;
        pause.FadeSpeed = 2f;
        // A nonzero level lets the test check that quitting resets CurrentLevel to 0.
        LevelLoader.CurrentLevel = 2;

        EngineHost.Tap(KeyCode.Escape);
        Assert.True(pause.pauseScreen.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        // A second Escape tapped straight away leaves the game paused; after 0.6 seconds the next
        // tap unpauses and sets timeScale back to 1.
        EngineHost.Tap(KeyCode.Escape);
        Assert.True(PauseTutorialUI.IsPaused);
        EngineHost.RunSeconds(0.6f);
        EngineHost.Tap(KeyCode.Escape);
        Assert.False(PauseTutorialUI.IsPaused);
        Assert.Equal(1f, Time.timeScale);

        EngineHost.Tap(KeyCode.Escape);
        pause.OnQuitButtonDown();
        // Quitting fades out and then loads Title; the test checks that the level, the pause flag
        // and timeScale are reset afterwards.
        EngineHost.RunSeconds(1.5f);
        Assert.True(titleBuilt);
        Assert.Equal(0, LevelLoader.CurrentLevel);
        Assert.False(PauseTutorialUI.IsPaused);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void SpawnerStageEndsOnceTheSpawnerIsDestroyedAndTheRoomCleared()
    {
        TutorialScene s = TutorialScene.Build();
        // The spawner stage is built after Build, because it needs Camera.main, and it is assigned
        // before the button is pressed.
        s.Manager.SpawnerTutorialPrefab = TutorialScene.SpawnerStage();
        EngineHost.Frame();
        s.Manager.SpawnerTutorialButton();
        EngineHost.RunSeconds(2f);
        TutorialScene.NextPage();
        SpawnerTutorial stage = Object.FindObjectOfType<SpawnerTutorial>();
        // Opening this stage makes its RoomManager the LevelGenerator's current room.
        Assert.Same(stage.GetComponent<RoomManager>(), LevelGenerator.CurrentRoom);
        Assert.True(Singleton<InputHandler>.Instance.enabled);

        // 500 damage is enough to destroy the spawner here; 1.2 seconds later the room is cleared
        // and input is off for the closing page.
        stage.SpawnerHealth.ReceiveDamage(500);
        EngineHost.RunSeconds(1.2f);
        Assert.True(stage.GetComponent<RoomManager>().IsCleared);
        Assert.False(Singleton<InputHandler>.Instance.enabled);

        TutorialScene.NextPage();
        EngineHost.RunSeconds(2.5f);
        Assert.Null(Object.FindObjectOfType<SpawnerTutorial>());
        Assert.True(s.Home.activeSelf);
    }

    [Fact]
    public void PerformanceHotkeysToggleThePostProcessingAndCamera()
    {
        var camera = new GameObject("Camera").AddComponent<Camera>();
        var post = camera.gameObject.AddComponent<PostProcessingBehaviour>();
        post.profile = ScriptableObject.CreateInstance<PostProcessingProfile>();
        new GameObject("Performance").AddComponent<PerformanceManager>()._camera = camera.gameObject;
        EngineHost.Frame();
        // The starting HDR value is recorded, so the test checks that it flipped without assuming
        // a default.
        bool hdr = camera.allowHDR;

        // Tapped together, the five hotkeys leave post-processing off, fog and bloom on, vignette
        // off, deferred shading set and HDR flipped.
        foreach (KeyCode key in new[] { KeyCode.P, KeyCode.F, KeyCode.B, KeyCode.R, KeyCode.H })
        {
            EngineHost.Tap(key);
        }

        Assert.False(post.enabled);
        Assert.True(post.profile.fog.enabled);
        Assert.True(post.profile.bloom.enabled);
        Assert.False(post.profile.vignette.enabled);
        Assert.Equal(RenderingPath.DeferredShading, camera.renderingPath);
        Assert.NotEqual(hdr, camera.allowHDR);
    }

    [Fact]
    public void SampleSceneKeyLoadsItsScene()
    {
        bool loaded = false;
        // OrcSample is registered at build index 7, and the B key is expected to load it and make
        // it the active scene.
        EngineHost.RegisterScene("OrcSample", 7, () => loaded = true);
        new GameObject("Samples").AddComponent<EnemiesScenesManager>();
        EngineHost.Frame();

        EngineHost.Tap(KeyCode.B);

        Assert.True(loaded);
        Assert.Equal("OrcSample", EngineHost.ActiveSceneName);
    }

    [Fact]
    public void TriangulationTestMeshesItsPoints()
    {
        var test = new GameObject("Triangulation");
        test.AddComponent<MeshFilter>();
        var points = new List<GameObject>();
        // Four corners of a 10 by 10 square at height 0, plus a raised point (5, 2, 4) at index 4.
        foreach (Vector3 p in new[] { Vector3.zero, new Vector3(10, 0, 0), new Vector3(0, 0, 10), new Vector3(10, 0, 10), new Vector3(5, 2, 4) })
        {
            points.Add(new GameObject("Point"));
            points[points.Count - 1].transform.position = p;
        }
        test.AddComponent<TriangulationTest>().points = points.ToArray();

        EngineHost.RunFrames(2);

        Mesh mesh = test.GetComponent<MeshFilter>().mesh;
        Assert.Equal(new Vector3(5, 2, 4), mesh.vertices[4]);
        // 12 indices make four triangles, and each one uses vertex 4, so every triangle joins the
        // raised point to the square.
        Assert.Equal(12, mesh.triangles.Length);
        for (int i = 0; i < 12; i += 3)
        {
            Assert.Contains(4, new[] { mesh.triangles[i], mesh.triangles[i + 1], mesh.triangles[i + 2] });
        }
        EngineHost.Frame();
        // Unity's overloaded equality makes a destroyed Mesh compare equal to null, which shows
        // the mesh is thrown away a frame later.
        Assert.True(mesh == null);
    }

    [Fact]
    public void AreaInsideBoundsTestMarksEachVertexOnce()
    {
        var area = new GameObject("Area");
        area.transform.position = new Vector3(0, 5, 0);
        var mesh = new Mesh();
        // Index 3 repeats Vector3.right from index 1, so four vertices hold only three distinct
        // positions.
        mesh.vertices = new[] { Vector3.zero, Vector3.right, Vector3.forward, Vector3.right };
        mesh.triangles = new[] { 2, 1, 0, 3, 0, 2 };
        area.AddComponent<MeshFilter>().sharedMesh = mesh;
        area.AddComponent<AreaInsideBoundsTest>().ToInstantiate = EngineHost.NewPrefab("Marker");

        EngineHost.RunFrames(1);

        // Instantiate appends "(Clone)" to the names of copies; positions are taken relative to
        // the area at (0, 5, 0).
        Vector3[] marks = Object.FindObjectsOfType<Transform>().Where(t => t.name.EndsWith("(Clone)")).Select(t => t.position - area.transform.position).ToArray();
        // Three markers for four vertex entries shows the repeated vertex is marked only once.
        Assert.Equal(3, marks.Length);
        Assert.All(new[] { Vector3.zero, Vector3.right, Vector3.forward }, v => Assert.Contains(v, marks));
    }

    [Fact]
    public void GoblinsSpawnProvokedAtEachPointOnTheirTimer()
    {
        new GameObject("Player").tag = "Player";
        new GameObject("EventsManager").AddComponent<EventsManager>();
        new GameObject("TargetManager").AddComponent<TargetManager>();
        GameObject goblin = EngineHost.NewPrefab("Goblin");
        goblin.AddComponent<RuntimeAIInformation>();
        var spawners = new GameObject("Spawners").AddComponent<GoblinsSpawnersMaanger>();
        spawners.GoblinPrefab = goblin;
        spawners.SpawnPoints = new List<Transform> { new GameObject("A").transform, new GameObject("B").transform };
        spawners.SpawnPoints[1].position = new Vector3(4, 0, 4);

        // No goblin exists at 2.9 seconds, while there are two at 3.1 seconds, one per spawn
        // point, and all are provoked.
        EngineHost.RunSeconds(2.9f);
        Assert.Empty(Object.FindObjectsOfType<RuntimeAIInformation>());
        EngineHost.RunSeconds(0.2f);
        RuntimeAIInformation[] spawned = Object.FindObjectsOfType<RuntimeAIInformation>();
        Assert.Equal(2, spawned.Length);
        Assert.All(spawned, g => Assert.True(g.Provoked));
        Assert.Contains(spawned, g => g.transform.position == new Vector3(4, 0, 4));
        // By 4.6 seconds a second wave has spawned, which brings the total to four.
        EngineHost.RunSeconds(1.5f);
        Assert.Equal(4, Object.FindObjectsOfType<RuntimeAIInformation>().Length);
    }
}
