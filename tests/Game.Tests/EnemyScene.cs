/*
 * Builds the smallest Unity scenes the enemy tests need, from plain GameObjects and
 * ScriptableObject assets. World resets the static game flags, creates a tagged main camera, the
 * player and a Managers object whose ObjectPool is seeded with three mesh-effect prefabs plus any
 * prefabs passed in. Player and Managers are static and are overwritten by each World call. Enemy,
 * Target, UI and TimeAttackRound all go through Build, which adds every component while the object
 * is inactive and activates it only after setup has filled the fields. State, To and Remain
 * assemble the state-machine assets that Enemy plugs into each StateMachine.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

// The smallest enemy world: the managers enemies look up, a player and enemies built as a prefab would be.
public static class EnemyScene
{
    /// <summary>
    /// Set by World; PlayerHealth reads it, so it only holds a live object after World has run.
    /// </summary>
    public static GameObject Player;
    public static GameObject Managers;

    /// <summary>
    /// Without input the player is the default Target kit: an EntityManager with
    /// EntityHealthPoints.
    /// </summary>
    public static void World(Vector3 playerPosition, params GameObject[] pooled) => World(playerPosition, false, pooled);

    // With input, the player is a PlayerManager with the input handler, movement and dash that cutscenes stop.
    public static void World(Vector3 playerPosition, bool input, params GameObject[] pooled)
    {
        // These are statics that outlive a test, so values left by an earlier test would leak in;
        // the state-machine test shows IsTransiting alone holds every state.
        GameplayManager.IsTransiting = false;
        GameplayManager.GameOver = false;
        TimeAttack.GameplayManager.TimeAttackBegan = false;
        PlayerAttacks.AdditionalDamage = 0;
        ComboManager.ComboModifier = 1f;
        PauseUI.IsPaused = false;
        // The MainCamera tag is what Camera.main looks up, and the boss tests move and compare
        // this camera through it.
        var camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        // The camera sits 25 up and 25 back, looking along (0, -1, 1), which is 45 degrees down
        // onto the origin.
        camera.transform.position = new Vector3(0, 25, -25);
        camera.transform.rotation = Quaternion.LookRotation(new Vector3(0, -1, 1));
        // The input handler is switched off inside setup, so the player activates with it
        // disabled; the boss-room test expects the game code to enable it later.
        Player = input ? Target("Player", playerPosition, g =>
        {
            Child(g, "Dash").AddComponent<DashAttack>();
            g.GetComponent<InputHandler>().enabled = false;
        }, typeof(PlayerManager), typeof(EntityHealthPoints), typeof(EntityMovement), typeof(EntityAttacks), typeof(InputHandler))
            : Target("Player", playerPosition);
        // Each effect prefab is registered under the "MeshEffects/" resource path and pooled once,
        // so its first instance appears as "BurningMesh-0" and so on; the frost test relies on
        // there being no "FrozenMesh-1".
        var items = new System.Collections.Generic.List<ObjectPoolItem>();
        foreach (string effect in new[] { "BurningMesh", "StunnedMesh", "FrozenMesh" })
        {
            GameObject prefab = EngineHost.NewPrefab(effect);
            EngineHost.RegisterResource("MeshEffects/" + effect, prefab);
            items.Add(new ObjectPoolItem { Prefab = prefab, Amount = 1 });
        }
        // Each extra prefab also gets a pool amount of 1.
        foreach (GameObject prefab in pooled)
        {
            items.Add(new ObjectPoolItem { Prefab = prefab, Amount = 1 });
        }
        // ItemsToPool is set in setup, before Build activates the object, so the pool already has
        // its list when it starts.
        Managers = Build("Managers", g => g.GetComponent<ObjectPool>().ItemsToPool = items, typeof(EventsManager), typeof(TargetManager),
            typeof(RaycastUtility), typeof(ObjectPool), typeof(MeshEffectsManager));
    }

    // Something on the player's side with health, as the player and its clones are.
    public static GameObject Target(string name, Vector3 position, Action<GameObject> setup = null, params Type[] kit)
    {
        // An empty kit falls back to EntityManager plus EntityHealthPoints; Rigidbody and
        // BoxCollider are appended in every case.
        var components = new System.Collections.Generic.List<Type>(kit.Length > 0 ? kit : new[] { typeof(EntityManager), typeof(EntityHealthPoints) });
        components.AddRange(new[] { typeof(Rigidbody), typeof(BoxCollider) });
        return Build(name, g =>
        {
            g.tag = "Player";
            g.layer = LayerMask.NameToLayer("Player");
            g.transform.position = position;
            // Every target starts with 1000 health, the base for the tests' damage checks such as
            // 1000 - 15.
            g.GetComponent<EntityManager>().EntityStats = Asset<FighterStats>(st => st.HealthPoints = 1000);
            setup?.Invoke(g);
        }, components.ToArray());
    }

    /// <summary>
    /// Extension so tests can write someTarget.Health() for any object with EntityHealthPoints.
    /// </summary>
    public static int Health(this GameObject target) => target.GetComponent<EntityHealthPoints>()._HealthPoints;

    public static int PlayerHealth => Player.GetComponent<EntityHealthPoints>()._HealthPoints;

    // What an enemy's death reaches in a time-attack round: score, level list and the UI they update.
    public static UIManager UI()
    {
        // A separate UI camera alongside the main one.
        new GameObject("UICamera").AddComponent<Camera>();
        // The floating-points display gets an empty text array, so it has no texts to update.
        GameObject points = Build("Points", g => g.GetComponent<FloatingPointsBehaviour>().Texts = new TMPro.TextMeshProUGUI[0],
            typeof(TMPro.TextMeshProUGUI), typeof(FloatingPointsBehaviour));
        return Build("UI", g =>
        {
            UIManager ui = g.GetComponent<UIManager>();
            ui._hp = new GameObject("Hp").AddComponent<Image>();
            ui._mana = new GameObject("Mana").AddComponent<Image>();
            ui._mana2 = new GameObject("Mana2").AddComponent<Image>();
            ui.PointsIndicator = points.GetComponent<FloatingPointsBehaviour>();
            ui.WhiteFade = new GameObject("White").AddComponent<Image>();
            ui.WhiteFadeSpeed = 2;
            ui.Blood = new GameObject("Blood").AddComponent<Image>();
            // The boss bar root starts inactive; the boss test expects it to be active once the
            // boss takes damage.
            var barRoot = new GameObject("BossBar");
            barRoot.SetActive(false);
            GameObject bar = Child(barRoot, "Bar", typeof(Image), typeof(BossHealthBarBehaviour));
            ui.BossHeathbar = bar.GetComponent<BossHealthBarBehaviour>();
            ui.BossHeathbar.HealthBarImage = bar.GetComponent<Image>();
            ui.BossHeathbar.HealthBarBackgroundImage = Child(bar, "Back", typeof(Image)).GetComponent<Image>();
        }, typeof(Canvas), typeof(UIManager)).GetComponent<UIManager>();
    }

    /// <summary>
    /// Builds the UI and then a Gameplay object with PunctuationManager, the time-attack
    /// GameplayManager and a LevelManager whose definition holds one empty Level.
    /// </summary>
    public static PunctuationManager TimeAttackRound()
    {
        UI();
        GameObject round = Build("Gameplay", g =>
        {
            g.GetComponent<PunctuationManager>().EnemiesRatePoints = Asset<EnemiesRate>();
            g.GetComponent<LevelManager>().LevelDefinition = Asset<LevelDefinition>(d => d.Levels = new[] { Asset<Level>() });
        }, typeof(PunctuationManager), typeof(TimeAttack.GameplayManager), typeof(LevelManager));
        // One frame lets the round's components start before the PunctuationManager is returned.
        EngineHost.Frame();
        return round.GetComponent<PunctuationManager>();
    }

    // Builds inactive with all components, as a scene or prefab holds them, then activates (a prefab stays an asset).
    public static GameObject Build(string name, Action<GameObject> setup, params Type[] components)
    {
        // "prefab:" is 7 characters, so "prefab:Goblin" creates a prefab named "Goblin"; any other
        // name makes a scene object.
        bool prefab = name.StartsWith("prefab:");
        GameObject go = prefab ? EngineHost.NewPrefab(name.Substring(7)) : new GameObject(name);
        // A scene object is made inactive so that no component starts before every component
        // exists and setup has run; a prefab is set active because, as an asset, activating it
        // does not start it.
        go.SetActive(prefab);
        foreach (Type type in components)
        {
            go.AddComponent(type);
        }
        setup?.Invoke(go);
        go.SetActive(true);
        return go;
    }

    /// <summary>
    /// Creates the asset and lets the caller fill its fields before returning it.
    /// </summary>
    public static T Asset<T>(Action<T> setup = null) where T : ScriptableObject
    {
        T asset = ScriptableObject.CreateInstance<T>();
        setup?.Invoke(asset);
        return asset;
    }

    /// <summary>
    /// A state asset with the given actions and transitions, in that order.
    /// </summary>
    public static State State(EnemyAI.Action[] actions, params Transition[] transitions)
    {
        return Asset<State>(s => { s.actions = actions; s.transitions = transitions; });
    }

    /// <summary>
    /// A transition that moves to trueState when its decisions pass and to falseState otherwise;
    /// passing Remain for either side means staying.
    /// </summary>
    public static Transition To(State trueState, State falseState, params Decision[] decisions)
    {
        return new Transition { decisions = decisions, trueState = trueState, falseState = falseState };
    }

    /// <summary>
    /// One shared instance, set as every enemy's _remainState; the state-machine test shows
    /// ChangeState(Remain) leaves the current state unchanged.
    /// </summary>
    public static readonly State Remain = ScriptableObject.CreateInstance<State>();

    /// <summary>
    /// The manager and health types can be swapped, as the boss helper does with BossManager and
    /// BossHealthPoints; the cast below throws if the manager type is not an EnemyManager.
    /// </summary>
    public static EnemyManager Enemy(State initial, Vector3 position, Action<GameObject> setup = null, EnemyStats stats = null, Type manager = null,
        string name = "Goblin", Type health = null)
    {
        GameObject go = Build(name, g =>
        {
            g.tag = "Enemy";
            g.layer = LayerMask.NameToLayer("Enemy");
            g.transform.position = position;
            var em = (EnemyManager)g.GetComponent(typeof(EnemyManager));
            // Without explicit stats an enemy moves at 10 and has 50 health, the value the death
            // and health tests check.
            em.EntityStats = stats ?? Asset<EnemyStats>(s => { s.MovementSpeed = 10f; s.HealthPoints = 50; });
            StateMachine sm = g.GetComponent<StateMachine>();
            // The initial state is placed directly rather than entered, which is why tests use
            // Entering to run an action.
            sm._currentState = initial;
            sm._remainState = Remain;
            setup?.Invoke(g);
        }, manager ?? typeof(EnemyManager), typeof(StateMachine), typeof(RuntimeAIInformation), health ?? typeof(EnemyHealthPoints),
           typeof(EnemyAnimation), typeof(EntityMovement), typeof(NavMeshAgent), typeof(EntityNavMeshManager), typeof(EnemyRotation),
           typeof(EntityMeshEffects), typeof(EntityAttacks), typeof(BoxCollider), typeof(Animator));
        return go.GetComponent<EnemyManager>();
    }

    /// <summary>
    /// A bare collider with no Rigidbody, used as walls, rocks, clones or extra enemies that the
    /// decisions detect by layer, tag or name.
    /// </summary>
    public static GameObject Box(string name, Vector3 position, string layer, string tag = "Untagged")
    {
        var go = new GameObject(name);
        go.layer = LayerMask.NameToLayer(layer);
        go.tag = tag;
        go.transform.position = position;
        go.AddComponent<BoxCollider>();
        return go;
    }

    // A skinned model under MaterialParent, as EntityMaterialManager needs; the editor sets the private field.
    public static void Flashable(GameObject go)
    {
        // The model is parented without keeping world position, so it sits exactly on the enemy.
        var model = new GameObject("Model");
        model.transform.SetParent(go.transform, false);
        model.AddComponent<SkinnedMeshRenderer>();
        EntityMaterialManager materials = go.AddComponent<EntityMaterialManager>();
        // The field is private, so it is set through reflection with the non-public instance
        // binding flags.
        typeof(EntityMaterialManager).GetField("MaterialParent", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .SetValue(materials, new[] { model });
    }

    /// <summary>
    /// The child keeps its local transform, so it starts at the parent's position.
    /// </summary>
    public static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        foreach (Type type in components)
        {
            go.AddComponent(type);
        }
        return go;
    }

    // A damaging trigger box, as enemy weapons carry.
    public static T Weapon<T>(GameObject parent, string name, float size) where T : Component
    {
        // A trigger cube with an edge of size units; a 3-unit weapon reaches 1.5 units from the
        // parent's centre.
        GameObject go = Child(parent, name, typeof(BoxCollider), typeof(T));
        go.GetComponent<BoxCollider>().isTrigger = true;
        go.GetComponent<BoxCollider>().size = Vector3.one * size;
        return go.GetComponent<T>();
    }

    public static BeamVFX Beam(GameObject parent)
    {
        // The beam and its start and end points start inactive; the beam test expects the attack
        // to show it.
        GameObject go = Child(parent, "Beam", typeof(LineRenderer), typeof(BeamVFX));
        go.GetComponent<LineRenderer>().sharedMaterial = new Material((Shader)null);
        BeamVFX beam = go.GetComponent<BeamVFX>();
        beam.beamStart = Child(go, "Start");
        beam.beamEnd = Child(go, "End");
        go.SetActive(false);
        return beam;
    }

    public static GameObject Bullet()
    {
        // A pooled shot: a trigger collider with a Rigidbody and SimpleProjectile, used both by
        // enemies and as the player's bullet.
        GameObject bullet = EngineHost.NewPrefab("Bullet");
        bullet.AddComponent<Rigidbody>();
        bullet.AddComponent<BoxCollider>().isTrigger = true;
        bullet.AddComponent<SimpleProjectile>();
        return bullet;
    }

    /// <summary>
    /// A state with no actions and no transitions, so the enemy never leaves it on its own.
    /// </summary>
    public static State Idle() => State(new EnemyAI.Action[0]);

    /// <summary>
    /// Extension to read an enemy's runtime AI information.
    /// </summary>
    public static RuntimeAIInformation Info(this EnemyManager enemy) => enemy._RuntimeAIInformation;
}
