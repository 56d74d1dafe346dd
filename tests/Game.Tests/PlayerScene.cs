/*
 * Builds a working time attack scene for a test out of bare GameObjects. The constructor resets
 * shared static state, then builds an inactive managers object with the object pool, the cameras
 * and ground, the HUD, the registered staff resources, the stats and spell specs, and the player,
 * then runs 0.2 s and starts the round. Any pooled prefabs a test passes in join the pool before
 * it activates, and the public fields expose the parts tests reach into. Static helpers build
 * children, trigger prefabs, staffs on the ground and pickups, and set private fields or call
 * private animation event methods by reflection; AddInventory adds the inventory HUD on demand.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// The smallest time attack scene around the player: managers, HUD, cameras, ground and the player
// built inactive with all its components, then activated so their Awakes find each other.
public class PlayerScene
{
    /// <summary>
    /// Handles a test reaches for after construction; each points at an object the constructor
    /// made, so all are set once the constructor returns.
    /// </summary>
    public PlayerManager Player;
    public InputHandler Input;
    public UIManager UI;
    public PlayerStats Stats;
    public ProjectileAttackSpec Basic;
    public BasicSpecialAttackSpec Special;
    /// <summary>
    /// Prefabs that also go into the pool: Projectile is the Basic spec's shot, and tests hand
    /// Essence and LifeCrystal to their drop components.
    /// </summary>
    public GameObject Projectile;
    public GameObject NormedorClone;
    public GameObject Essence;
    public GameObject LifeCrystal;

    /// <summary>
    /// pooled holds extra prefabs a test needs copies of, one copy each, queued with the rest
    /// before the managers object is activated so they are in the pool's list when its components
    /// wake.
    /// </summary>
    public PlayerScene(params GameObject[] pooled)
    {
        // Static fields outlive a test's objects, so each scene starts with the round not begun,
        // no transition, no pause, level 0 and no bonus damage; the rune and crafting tests change
        // these and rely on this reset.
        TimeAttack.GameplayManager.TimeAttackBegan = false;
        GameplayManager.IsTransiting = false;
        PauseUI.IsPaused = false;
        LevelLoader.CurrentLevel = 0;
        PlayerAttacks.AdditionalDamage = 0;

        // Kept inactive while its components are added and filled, so EventsManager, the input
        // manager, FloatingCombatText and ObjectPool all wake with their settings already in
        // place.
        var managers = new GameObject("Managers");
        managers.SetActive(false);
        managers.AddComponent<EventsManager>();
        managers.AddComponent<Luminosity.IO.InputManager>();
        var noMoney = EngineHost.NewPrefab("NoMoneyText");
        EngineHost.NewPrefab("Text", noMoney).AddComponent<TMPro.TextMeshProUGUI>();
        // The NoMoney slot of TextPrefabs gets this prefab; the crafting test counts pooled
        // NoMoneyText copies when the player cannot pay.
        managers.AddComponent<FloatingCombatText>().TextPrefabs[(int)TextType.NoMoney] = noMoney;
        Projectile = EngineHost.NewPrefab("BasicProjectile");
        var special = EngineHost.NewPrefab("BasicSpecial");
        NormedorClone = EngineHost.NewPrefab("NormedorClone");
        NormedorClone.AddComponent<NormedorCloneHealthPoints>().Model = EngineHost.NewPrefab("Model", NormedorClone);
        Essence = Pickup("Essence");
        var essence = Essence.AddComponent<EssenceBehaviour>();
        essence._manaAmount = 5;
        essence._maxPosition = 1.5f;
        // Child 0 is the Magnet object Pickup created, left inactive inside the prefab; the
        // crystal below is wired the same way.
        essence._magneticObject = Essence.transform.GetChild(0).gameObject;
        LifeCrystal = Pickup("LifeCrystal");
        var crystal = LifeCrystal.AddComponent<LifeCrystalBehaviour>();
        crystal.LifeAmount = 25;
        crystal.MaxPosition = 1.5f;
        crystal.MagneticObject = LifeCrystal.transform.GetChild(0).gameObject;
        var pool = managers.AddComponent<ObjectPool>();
        // Three essence copies match the three the drop test spawns; every other prefab gets one
        // copy, which is why the rewind and rune tests collect the pool before reusing the
        // Normedor clone or the IsaVFX.
        pool.ItemsToPool.Add(new ObjectPoolItem { Prefab = Essence, Amount = 3 });
        pool.ItemsToPool.Add(new ObjectPoolItem { Prefab = noMoney, Amount = 1 });
        pool.ItemsToPool.Add(new ObjectPoolItem { Prefab = EngineHost.NewPrefab("IsaVFX"), Amount = 1 });
        // Extra prefabs are listed after the built-in ones and before the life crystal, one copy
        // each.
        foreach (GameObject prefab in pooled)
        {
            pool.ItemsToPool.Add(new ObjectPoolItem { Prefab = prefab, Amount = 1 });
        }
        pool.ItemsToPool.Add(new ObjectPoolItem { Prefab = LifeCrystal, Amount = 1 });
        pool.ItemsToPool.Add(new ObjectPoolItem { Prefab = NormedorClone, Amount = 1 });
        pool.ItemsToPool.Add(new ObjectPoolItem { Prefab = Projectile, Amount = 1 });
        pool.ItemsToPool.Add(new ObjectPoolItem { Prefab = special, Amount = 1 });
        managers.SetActive(true);

        // The main camera sits 20 units up looking straight down (Euler 90 on x), so screen up
        // maps to world +z and screen right to +x; tests rely on this when they move the mouse to
        // aim, and the MainCamera tag is what makes Camera.main find it.
        new GameObject("UICamera").AddComponent<Camera>();
        var mainCamera = new GameObject("Main Camera");
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<Camera>();
        mainCamera.transform.position = new Vector3(0, 20, 0);
        mainCamera.transform.rotation = Quaternion.Euler(90, 0, 0);
        var ground = new GameObject("Ground");
        // A 100 by 100 collider on the Ground layer with its top face at y = 0 (centre -0.5,
        // height 1), for the player to stand on and for mouse rays to hit.
        ground.layer = LayerMask.NameToLayer("Ground");
        ground.AddComponent<BoxCollider>().size = new Vector3(100, 1, 100);
        ground.transform.position = new Vector3(0, -0.5f, 0);

        BuildUI();
        // One prefab per type, named e.g. "BasicStaff" and registered at "Staffs/BasicStaff"; only
        // Basic and Thunder exist, so a staff the player does not hold can only be Thunder while
        // Basic is held.
        foreach (SpellsTypes type in new[] { SpellsTypes.Basic, SpellsTypes.Thunder })
        {
            var staff = EngineHost.NewPrefab(type + "Staff");
            staff.AddComponent<BoxCollider>();
            staff.AddComponent<Staff>()._staffType = type;
            EngineHost.RegisterResource("Staffs/" + staff.name, staff);
        }

        // Base numbers the tests' arithmetic starts from: 100 HP, speed 11 (5 once the shared -6
        // modifier applies), a 0.5 s attack delay and no mana regeneration, so mana changes only
        // when a test spends or regenerates it.
        Stats = ScriptableObject.CreateInstance<PlayerStats>();
        Stats.HealthPoints = 100;
        Stats.MovementSpeed = 11;
        Stats.AttackDelay = 0.5f;
        Stats.DashCooldown = 2;
        Stats.ManaRegenerationPerSecond = 0;
        Basic = ScriptableObject.CreateInstance<ProjectileAttackSpec>();
        Basic.name = "ProjectileAttackSpec";
        // Basic costs 10 a shot and Special 40; from 100 mana one shot leaves 90, and the input
        // test's 30 mana covers Basic but not Special.
        Basic._manaCost = 10;
        Basic._projectilePrefab = Projectile;
        Special = ScriptableObject.CreateInstance<BasicSpecialAttackSpec>();
        Special._manaCost = 40;

        var go = new GameObject("Player");
        go.SetActive(false);
        go.tag = "Player";
        go.layer = 10;
        go.AddComponent<Rigidbody>();
        go.AddComponent<BoxCollider>();
        Player = go.AddComponent<PlayerManager>();
        Player.EntityStats = Stats;
        var movement = go.AddComponent<PlayerMovement>();
        movement._dashSpeed = 10;
        movement._dashTime = 0.3f;
        var health = go.AddComponent<PlayerHealthPoints>();
        // Both VFX children start inactive; VFX_onActivate lists health then mana, and the health
        // test and the potion action both use index 0, the health one.
        var vfx = Child(go, "VFX").AddComponent<PlayerVFXActivator>();
        var healthVFX = Child(vfx.gameObject, "IncreaseHealthVFX");
        var manaVFX = Child(vfx.gameObject, "IncreaseManaVFX");
        healthVFX.SetActive(false);
        manaVFX.SetActive(false);
        vfx.VFX_onActivate = new[] { healthVFX, manaVFX };
        vfx.VFX_onPlay = new GameObject[0];
        health.VFXParent = vfx;
        health.IncreaseHealthVFX = healthVFX.AddComponent<ParticleSystem>();
        var model = Child(go, "Model");
        model.AddComponent<Animator>();
        model.AddComponent<EntityAnimationEvents>();
        var animation = go.AddComponent<PlayerAnimation>();
        animation.spine = Child(model, "Spine");
        animation.spineRotationController = Child(model, "SpineController");
        animation._mesh = model;
        var attacks = Child(go, "Attacks");
        attacks.AddComponent<ProjectileAttack>();
        attacks.AddComponent<BasicSpecialAttack>().SpecialPrefab = special;
        attacks.AddComponent<ThunderAttack>();
        attacks.AddComponent<RockAttack>();
        attacks.AddComponent<CloneAttack>();
        attacks.AddComponent<DeathAttack>();
        var dash = Child(go, "Dash");
        dash.AddComponent<DashAttack>();
        Child(dash, "DashCollider");
        var playerAttacks = go.AddComponent<PlayerAttacks>();
        playerAttacks.EntityDashAttackSpec = ScriptableObject.CreateInstance<DashAttackSpec>();
        go.AddComponent<PlayerAttackDelay>();
        go.AddComponent<PlayerDashManager>();
        var mana = go.AddComponent<PlayerMana>();
        mana.VFXParent = vfx;
        mana.IncreaseManaVFX = manaVFX.AddComponent<ParticleSystem>();
        var spells = go.AddComponent<PlayerSpellsManager>();
        // No staff-to-spell pairs are set, and each spell field gets its own spec instance that
        // tests then give a projectile or clone prefab. Thunder costs 5 and the Normedor clone 30,
        // the costs the thunder and rewind tests count with.
        spells._spellsStaffs = new PlayerSpellsManager.SpellAndStaff[0];
        spells._emptyAttack = ScriptableObject.CreateInstance<EmptyAttackSpec>();
        spells._projectileAttack = Basic;
        spells._basicSpecialAttack = Special;
        spells._thunderAttack = ScriptableObject.CreateInstance<ThunderAttackSpec>();
        spells._thunderAttack._manaCost = 5;
        spells._thunderCloneAttack = ScriptableObject.CreateInstance<CloneAttackSpec>();
        spells._rockAttack = ScriptableObject.CreateInstance<RockAttackSpec>();
        spells._laserAttack = ScriptableObject.CreateInstance<ProjectileAttackSpec>();
        // Named apart from the Basic spec, which is also a ProjectileAttackSpec.
        spells._laserAttack.name = "LaserAttackSpec";
        spells._fireCloneAttack = ScriptableObject.CreateInstance<CloneAttackSpec>();
        spells._arcaneAttack = ScriptableObject.CreateInstance<ArcaneAttackSpec>();
        spells._arcaneCloneAttack = ScriptableObject.CreateInstance<CloneAttackSpec>();
        spells._deathAttack = ScriptableObject.CreateInstance<DeathAttackSpec>();
        spells._normedorAttack = ScriptableObject.CreateInstance<NormedorAttackSpec>();
        spells._normedorCloneAttack = ScriptableObject.CreateInstance<CloneAttackSpec>();
        spells._normedorCloneAttack.ClonePrefab = NormedorClone;
        spells._normedorCloneAttack._manaCost = 30;
        Input = go.AddComponent<InputHandlerTimeAttack>();
        go.SetActive(true);
        // Mana is filled 0.1 s after Start, before the round begins.
        EngineHost.RunSeconds(0.2f);
        // Set only after the warm-up, so no input is read during the constructor's 0.2 s; the
        // input test clears it again to show that nothing is read without it.
        TimeAttack.GameplayManager.TimeAttackBegan = true;
    }

    // The inventory HUD: a staff icon per spell (named as the staffs' StaffName), two slots, a potion
    // icon and the essence panel. Staff1 and Staff2 hold the scene's icons as the scene assigns them.
    public InventoryManager AddInventory()
    {
        // Built inactive and switched on at the end, so IconsManager and InventoryManager wake
        // with their references set.
        var hud = new GameObject("Inventory");
        hud.SetActive(false);
        var icons = hud.AddComponent<IconsManager>();
        // The names double as SpellsTypes names: Enum.Parse turns "Rock" into SpellsTypes.Rock and
        // would throw on a name with no matching member.
        var names = new[] { "Basic", "Thunder", "Rock" };
        icons.StaffIcons = new GameObject[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            icons.StaffIcons[i] = Child(hud, names[i]);
            icons.StaffIcons[i].AddComponent<PickableStaff>().SpellType = (SpellsTypes)System.Enum.Parse(typeof(SpellsTypes), names[i]);
        }
        icons.ItensIcons = new[] { Child(hud, "HealthPotion") };
        var inventory = hud.AddComponent<InventoryManager>();
        inventory._iconsManager = icons;
        inventory.StaffSlot1 = Child(hud, "Slot1");
        inventory.StaffSlot2 = Child(hud, "Slot2");
        // Slot 2 sits one unit right of slot 1, so tests tell which slot is current by comparing
        // the indicator's position with StaffSlot2's.
        inventory.StaffSlot2.transform.position = new Vector3(1, 0, 0);
        inventory.StaffIndicator = Child(hud, "Indicator");
        inventory.PotionBackground = Child(hud, "PotionBackground");
        inventory.ManaBarUI1 = Child(hud, "ManaBar1");
        inventory.ManaBarUI2 = Child(hud, "ManaBar2");
        // Off until a second staff is held; the staff test sees it switch on after the first
        // pickup.
        inventory.ManaBarUI2.SetActive(false);
        inventory.Staff1 = icons.StaffIcons[0];
        // Slot 2 starts with an empty placeholder in place of a staff icon.
        inventory.Staff2 = Child(hud, "NoStaff");
        var essences = Child(hud, "Essences");
        var essencesUI = essences.AddComponent<CollectiblesUI>();
        essencesUI.UItransform = essences.AddComponent<RectTransform>();
        essencesUI.UIText = essences.AddComponent<TMPro.TextMeshProUGUI>();
        // _essencesUI is private, so it is set through reflection.
        Set(inventory, "_essencesUI", essencesUI);
        hud.SetActive(true);
        EngineHost.Frame();
        return inventory;
    }

    // A pickable staff lying at the given spot, with the trigger the player walks into.
    public static Staff StaffOnGround(SpellsTypes type, Vector3 position)
    {
        // Inactive while its type, name and trigger are set, so the Staff wakes configured;
        // AchievementOnCollect is CollectThunderStaff whatever type is passed.
        var go = new GameObject(type + "Staff");
        go.SetActive(false);
        go.transform.position = position;
        go.AddComponent<BoxCollider>().isTrigger = true;
        var staff = go.AddComponent<Staff>();
        staff._staffType = type;
        staff.StaffName = type.ToString();
        staff.AchievementOnCollect = AchievementType.CollectThunderStaff;
        go.SetActive(true);
        return staff;
    }

    // A prefab with a trigger box (and a moving body) holding T.
    public static T Prefab<T>(string name, bool body = false) where T : Component
    {
        // The trigger is always added; the Rigidbody only when body is true, as for the shots and
        // clones the tests build.
        var prefab = EngineHost.NewPrefab(name);
        if (body)
        {
            prefab.AddComponent<Rigidbody>();
        }
        prefab.AddComponent<BoxCollider>().isTrigger = true;
        return prefab.AddComponent<T>();
    }

    // A collectible that rises, then a magnet child pulls it to the player.
    private static GameObject Pickup(string name)
    {
        var prefab = Prefab<Transform>(name).gameObject;
        // The magnet child is inactive in the prefab with MagneticOnEnable and speed 10 already
        // set; the essence and crystal behaviours reach it as child 0.
        var magnet = EngineHost.NewPrefab("Magnet", prefab).AddComponent<MagneticBehaviour>();
        magnet._speed = 10;
        magnet.MagneticOnEnable = true;
        magnet.gameObject.SetActive(false);
        return prefab;
    }

    public static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        // worldPositionStays false puts the child at its parent's origin, so children of the
        // player or crafter start at their parent's position.
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    // Sets a private serialized field, as the inspector would.
    public static void Set(object target, string field, object value)
    {
        // Looks the field up on the runtime type only, so private fields declared on a base class
        // are not found. GetField returns null for a missing or misspelled name, which then throws
        // NullReferenceException, and SetValue throws if the value does not fit the field's type.
        target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
    }

    /// <summary>
    /// The first Animator in the player's hierarchy; in the scene as built that is the one on
    /// Model, where the movement tests read Speed and Angle.
    /// </summary>
    public Animator Animator => Player.GetComponentInChildren<Animator>();

    // What an animation clip's event does: Unity calls the named method on the animated object.
    public void AnimationEvent(string method)
    {
        var events = Player.GetComponentInChildren<EntityAnimationEvents>();
        // Invokes the named non-public instance method with no arguments, so only parameterless
        // events can be called; an unknown name makes GetMethod return null and the call throw.
        typeof(EntityAnimationEvents).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(events, null);
    }

    private void BuildUI()
    {
        // The canvas stays inactive until every UIManager reference is filled.
        var canvas = new GameObject("Canvas");
        canvas.SetActive(false);
        canvas.AddComponent<Canvas>();
        UI = canvas.AddComponent<UIManager>();
        // Bars are Images whose fillAmount tests read, e.g. 0.8 at 80 of 100 HP.
        UI._hp = Bar(canvas, "HP");
        UI.GameplayHP = Bar(canvas, "GameplayHP");
        UI._mana = Bar(canvas, "Mana");
        UI._mana2 = Bar(canvas, "Mana2");
        UI.GameplayMana = Bar(canvas, "GameplayMana");
        UI.Blood = Bar(canvas, "Blood");
        UI.BlackFade = Bar(canvas, "BlackFade");
        UI.HPText = Child(canvas, "HPText").AddComponent<TMPro.TextMeshProUGUI>();
        UI.DashIcon = new[] { Child(canvas, "Dash1"), Child(canvas, "Dash2"), Child(canvas, "Dash3") };
        UI.DashIconGameplayCanvas = new[] { Child(canvas, "GDash1"), Child(canvas, "GDash2"), Child(canvas, "GDash3") };
        UI.GameplayUI = Child(canvas, "GameplayUI");
        UI.MayhemIndicator = Child(canvas, "Mayhem");
        UI.WinGameUI = Child(canvas, "Win");
        UI.LoseGameUI = Child(canvas, "Lose");
        canvas.SetActive(true);
    }

    // Each bar sits in a frame that shakes when its pool runs out.
    private static Image Bar(GameObject canvas, string name)
    {
        // Returns the inner Image; the frame with ObjectShake is its parent and is reachable only
        // through the hierarchy.
        var frame = Child(canvas, name + "Frame");
        frame.AddComponent<ObjectShake>();
        return Child(frame, name).AddComponent<Image>();
    }
}
