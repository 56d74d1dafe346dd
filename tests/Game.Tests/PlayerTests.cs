/*
 * Drives the player through the scene PlayerScene builds, feeding simulated mouse, key and axis
 * input through EngineHost and advancing frames or seconds. Each test then asserts on the player's
 * components, the HUD, the object pool and events recorded from EventsManager. Each test builds
 * its own scene and adds the prefabs or objects its feature needs, and checks numbers that follow
 * from the scene's stats and spec costs. Record subscribes to events, filling a per-test list that
 * Count reads back, while Click, Shoot, ActiveCopies, Enemy and Crafter are shared setups. Attacks
 * are finished by calling the BeginAttack animation event by hand, in place of an attack clip.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests : EngineTest
{
    /// <summary>
    /// Filled by Record's listeners in the order events fire; xUnit makes a new instance of the
    /// test class for each test, so the list starts empty each time.
    /// </summary>
    private readonly List<EventsTypes> _events = new List<EventsTypes>();

    private void Record(params EventsTypes[] types)
    {
        foreach (EventsTypes type in types)
        {
            // Each listener captures its own iteration's type, so every event adds itself; a type
            // passed twice would be added twice per trigger.
            EventsManager.Instance.StartListening(type, () => _events.Add(type));
        }
    }

    private int Count(EventsTypes type) => _events.FindAll(e => e == type).Count;

    // A mouse button held for one frame.
    private static void Click(int button)
    {
        // The press is seen during the one frame run here; the release is only set, and takes
        // effect at the next frame the caller runs.
        EngineHost.SetMouseButton(button, true);
        EngineHost.Frame();
        EngineHost.SetMouseButton(button, false);
    }

    // Fire1 pressed, then the attack clip's BeginAttack event.
    private static void Shoot(PlayerScene scene)
    {
        // The button is left held: the caller chooses when to let go, and tests that keep it held
        // keep firing each attack delay.
        EngineHost.SetMouseButton(0, true);
        EngineHost.Frame();
        scene.AnimationEvent("BeginAttack");
    }

    // 1. Input

    [Fact]
    public void Fire1AndFire2RaiseTheAttackInputsAndTheirReleasesOnlyWhenLetGo()
    {
        var scene = new PlayerScene();
        Record(EventsTypes.SimpleAttackInput, EventsTypes.SimpleAttackInputUP, EventsTypes.SpecialAttackInput, EventsTypes.SpecialAttackInputUP);

        // Held for five frames, Fire1 raises SimpleAttackInput once (the count is still 1 at the
        // end) and starts the attack delay; the release event waits for the button to go up.
        EngineHost.SetMouseButton(0, true);
        EngineHost.RunFrames(5);
        Assert.True(scene.Input.ButtonFire1Down);
        Assert.True(scene.Player.PlayerAttackDelay.IsOnDelay);
        Assert.Equal(0, Count(EventsTypes.SimpleAttackInputUP));
        EngineHost.SetMouseButton(0, false);
        EngineHost.Frame();
        Assert.False(scene.Input.ButtonFire1Down);
        Assert.Equal(1, Count(EventsTypes.SimpleAttackInputUP));

        // Fire2 during the attack delay does nothing; after it, it raises the special attack.
        EngineHost.SetMouseButton(1, true);
        // This press falls within the 0.5 s delay Fire1 started, so no special input is raised.
        EngineHost.Frame();
        Assert.Equal(0, Count(EventsTypes.SpecialAttackInput));
        EngineHost.SetMouseButton(1, false);
        // 0.6 s is past the 0.5 s AttackDelay, so the next Fire2 click is read and starts a new
        // delay.
        EngineHost.RunSeconds(0.6f);
        Click(1);
        EngineHost.Frame();
        Assert.Equal(1, Count(EventsTypes.SimpleAttackInput));
        Assert.Equal(1, Count(EventsTypes.SpecialAttackInput));
        Assert.True(scene.Player.PlayerAttackDelay.IsOnDelay);
    }

    [Fact]
    public void AttackInputsNeedTheSpecsManaAndNoInputIsReadBeforeTheRoundBegins()
    {
        var scene = new PlayerScene();
        Record(EventsTypes.SimpleAttackInput, EventsTypes.SpecialAttackInput, EventsTypes.OutOfMana, EventsTypes.DashInput);
        // 30 mana is under Special's 40 but over Basic's 10, so Fire2 gives only OutOfMana while
        // Fire1 still raises its input.
        scene.Player.PlayerMana.FirstManaValue = 30;

        Click(1);
        EngineHost.Frame();
        Assert.Equal(0, Count(EventsTypes.SpecialAttackInput));
        Assert.Equal(1, Count(EventsTypes.OutOfMana));
        EngineHost.SetMouseButton(0, true);
        EngineHost.Frame();
        Assert.Equal(1, Count(EventsTypes.SimpleAttackInput));
        EngineHost.SetMouseButton(0, false);

        // With the round flag cleared, Fire1, Space (dash) and D (horizontal) are all ignored: the
        // counts stay put and Horizontal stays 0.
        TimeAttack.GameplayManager.TimeAttackBegan = false;
        EngineHost.RunSeconds(1);
        EngineHost.SetMouseButton(0, true);
        EngineHost.Press(KeyCode.Space);
        EngineHost.Press(KeyCode.D);
        EngineHost.RunFrames(3);
        Assert.Equal(1, Count(EventsTypes.SimpleAttackInput));
        Assert.Equal(0, Count(EventsTypes.DashInput));
        Assert.Equal(0f, scene.Input.Horizontal);
    }

    [Fact]
    public void MoveAxesHaveADeadZoneAndTheRightStickSwitchesToTheGamepad()
    {
        var scene = new PlayerScene();
        // 0.25 falls inside the dead zone and reads 0, while -0.35 passes unchanged, so the
        // threshold lies between the two magnitudes.
        EngineHost.SetAxis("Horizontal", 0.25f);
        EngineHost.SetAxis("Vertical", -0.35f);
        EngineHost.RunFrames(2);
        Assert.Equal(0f, scene.Input.Horizontal);
        Assert.Equal(-0.35f, scene.Input.Vertical, 3);

        var inputManager = Object.FindObjectOfType<Luminosity.IO.InputManager>();
        var icons = new GameObject("Icons").AddComponent<UIButtonsIconsManager>();
        icons.AtGameplayScene = true;
        icons.KeyboardControls = PlayerScene.Child(icons.gameObject, "Keys");
        icons.XBOX_JoystickControls = PlayerScene.Child(icons.gameObject, "Xbox");
        // The four references the test never checks share one placeholder child.
        icons.PS4_JoystickControls = icons.KeyboardMapButton = icons.PS4_JoystickMapButton = icons.XBOX_JoystickMapButton = PlayerScene.Child(icons.gameObject, "Other");
        // Right-stick input alone switches IsJoystickConnected on and the icons to the Xbox set
        // within one frame.
        EngineHost.SetAxis("HorizontalR", 0.8f);
        EngineHost.Frame();
        Assert.True(scene.Input.IsJoystickConnected);
        Assert.Equal("fff7d837547044b68b20f00997ab546a", inputManager.PlayerOneDefault);
        Assert.True(icons.XBOX_JoystickControls.activeSelf);
        Assert.False(icons.KeyboardControls.activeSelf);
        // With the right stick pushed, aim follows it.
        EngineHost.Frame();
        Assert.True(scene.Input.JoystickAim);
        Assert.Equal(new Vector3(0.8f, 0, 0), scene.Input.LookDir);
        // The gamepad's Fire2 trigger is an axis: each pull raises the special attack, each let-go its release.
        Record(EventsTypes.SpecialAttackInput, EventsTypes.SpecialAttackInputUP);
        // Each round pulls for three frames, lets go, then waits 0.6 s, past the 0.5 s attack
        // delay, so both pulls are read: two presses and two releases.
        for (int i = 0; i < 2; i++)
        {
            EngineHost.SetAxis("Fire2", 1f);
            EngineHost.RunFrames(3);
            EngineHost.SetAxis("Fire2", 0f);
            EngineHost.RunSeconds(0.6f);
        }
        Assert.Equal(2, Count(EventsTypes.SpecialAttackInput));
        Assert.Equal(2, Count(EventsTypes.SpecialAttackInputUP));

        // Moving the mouse goes back to keyboard and mouse; aim then follows the mouse ray on the ground.
        EngineHost.SetAxis("HorizontalR", 0f);
        // With the camera 20 up looking down, the mouse at the right edge and mid-height maps to a
        // ground point well to the right, giving LookDir.x over 10.
        EngineHost.SetMousePosition(new Vector3(Screen.width, Screen.height / 2f, 0));
        EngineHost.Frame();
        Assert.False(scene.Input.IsJoystickConnected);
        Assert.True(icons.KeyboardControls.activeSelf);
        Assert.True(scene.Input.LookDir.x > 10);
    }

    // 2. Movement and aim

    [Fact]
    public void KeysMoveThePlayerAimFollowsTheMouseAndTheCameraFollowsAndShakes()
    {
        var scene = new PlayerScene();
        var aim = PlayerScene.Child(scene.Player.gameObject, "Aim");
        aim.AddComponent<AimRotation>();
        var spine = scene.Player.gameObject.AddComponent<SpineRotation>();
        spine._targetObject = PlayerScene.Child(scene.Player.gameObject, "LookTarget").transform;
        var camera = Camera.main;
        var rig = new GameObject("CameraRig");
        rig.AddComponent<ObjectShake>();
        camera.transform.SetParent(rig.transform, false);
        // The camera is turned off while CameraBahaviour is added and its private _speed and
        // _distanceReductor are set, so it wakes with them.
        camera.gameObject.SetActive(false);
        var follow = camera.gameObject.AddComponent<CameraBahaviour>();
        PlayerScene.Set(follow, "_speed", 10f);
        PlayerScene.Set(follow, "_distanceReductor", 1f);
        camera.gameObject.SetActive(true);

        // With this camera the top centre of the screen lies toward world +z, so the aim should
        // face Vector3.forward.
        EngineHost.SetMousePosition(new Vector3(Screen.width / 2f, Screen.height, 0));
        EngineHost.Press(KeyCode.D);
        EngineHost.RunSeconds(1);
        var body = scene.Player.GetComponent<Rigidbody>();
        // MovementSpeed 11 plus the shared -6 modifier.
        Assert.Equal(5f, body.velocity.x, 3);
        // At 5 units a second for one second the player ends near x = 5; the 4.5 to 5.5 range
        // leaves room for frame timing.
        Assert.InRange(scene.Player.transform.position.x, 4.5f, 5.5f);
        Assert.Equal(1f, scene.Animator.GetFloat("Speed"));
        Assert.Equal(1f, scene.Animator.GetFloat("Angle"), 3);
        Assert.True(Vector3.Angle(aim.transform.forward, Vector3.forward) < 1);
        Assert.True(Vector3.Angle(spine._targetObject.forward, scene.Input.LookDir) < 1);
        EngineHost.RunSeconds(1);
        // After another second of following, the camera's x is within one unit of the player's.
        Assert.InRange(camera.transform.position.x - scene.Player.transform.position.x, -1f, 1f);

        EngineHost.Release(KeyCode.D);
        EngineHost.RunFrames(5);
        // Letting go zeroes the velocity and makes the body kinematic within five frames.
        Assert.Equal(Vector3.zero, body.velocity);
        Assert.True(body.isKinematic);
        Assert.Equal(0f, scene.Animator.GetFloat("Speed"));

        // The shake moves the rig, the camera's parent, off its local origin.
        EventsManager.Instance.TriggerEvent(EventsTypes.CameraShake);
        EngineHost.Frame();
        Assert.NotEqual(Vector3.zero, rig.transform.localPosition);
    }

    [Fact]
    public void MovementIsNormalizedAddsTheDashSpeedAndWalksBackwardsAwayFromTheFacing()
    {
        var scene = new PlayerScene();
        var movement = scene.Player.EntityMovement;
        var body = scene.Player.GetComponent<Rigidbody>();
        // Diagonal input is normalized: the speed is 5, not 5√2 ≈ 7.07.
        movement.Move(1, 1);
        Assert.Equal(5f, body.velocity.magnitude, 3);
        // During a dash the dash speed 10 is added: 5 + 10 = 15 along -z for input (0, -1).
        movement._onDash = true;
        movement.Move(0, -1);
        Assert.Equal(new Vector3(0, 0, -15), body.velocity);
        movement._onDash = false;

        // Input (0, -1) plays as walking backwards, Speed -1; with the round not begun, any input
        // gives Speed 0.
        scene.Player.PlayerAnimation.MovementAnimation(0, -1);
        Assert.Equal(-1f, scene.Animator.GetFloat("Speed"));
        TimeAttack.GameplayManager.TimeAttackBegan = false;
        scene.Player.PlayerAnimation.MovementAnimation(1, 0);
        Assert.Equal(0f, scene.Animator.GetFloat("Speed"));
    }

    // 4. Attacks, spells and mana

    private static int ActiveCopies(string prefab)
    {
        // Counts active direct children of the pool whose names start with the prefab name plus a
        // dash; copies back in the pool are inactive and do not count.
        return ObjectPool.Instance.transform.Cast<Transform>().Count(t => t.name.StartsWith(prefab + "-") && t.gameObject.activeSelf);
    }

    [Fact]
    public void HeldFire1ShootsTheStaffsProjectileEachAttackDelay()
    {
        var scene = new PlayerScene();
        var mana = scene.Player.PlayerMana;

        // Each shot costs Basic's 10, so one shot leaves 90. Over the next 1.1 s with the 0.5 s
        // AttackDelay two more shots fire, giving 3 copies and 100 - 30 = 70 mana, a 0.7 fill.
        Shoot(scene);
        Assert.Equal(1, ActiveCopies("BasicProjectile"));
        Assert.Equal(90f, mana.FirstManaValue);
        EngineHost.RunSeconds(1.1f);
        Assert.Equal(3, ActiveCopies("BasicProjectile"));
        Assert.Equal(70f, mana.FirstManaValue);
        Assert.Equal(0.7f, scene.UI._mana.fillAmount, 3);

        // Once let go, no more shots fire, mana stays at 70 with no regeneration, and the attack
        // is no longer active.
        EngineHost.SetMouseButton(0, false);
        EngineHost.RunSeconds(1);
        Assert.Equal(70f, mana.FirstManaValue);
        Assert.False(scene.Player.EntityAttacks.ProjectileAttack.IsActive);
    }

    [Fact]
    public void TheDeathStaffsProjectileHurtsEnemiesAroundItUntilItsLifetimeEnds()
    {
        var death = EngineHost.NewPrefab("DeathProjectile");
        death.AddComponent<DeathProjectile>().Damage = 10;
        EngineHost.NewPrefab("Particles", death).AddComponent<ParticleSystem>();
        // The death projectile is passed as a pooled prefab, and the counts below read its copies
        // in the pool.
        var scene = new PlayerScene(death);
        scene.Player.PlayerSpellsManager._deathAttack._projectilePrefab = death;
        scene.Player.PlayerSpellsManager.PickSpell(SpellsTypes.Death, Vector3.zero);
        var enemyHP = Enemy(new Vector3(0, 0, 3), 100);
        enemyHP.gameObject.layer = LayerMask.NameToLayer("Enemy");

        Shoot(scene);
        EngineHost.SetMouseButton(0, false);
        // At Damage 10 the enemy is at 70 after 1.2 s. The copy is gone by 3.2 s, and health is
        // still within 40 to 50 a second later, so hurting stops with the lifetime.
        EngineHost.RunSeconds(1.2f);
        Assert.Equal(1, ActiveCopies("DeathProjectile"));
        Assert.Equal(70, enemyHP._HealthPoints);
        EngineHost.RunSeconds(2);
        Assert.Equal(0, ActiveCopies("DeathProjectile"));
        Assert.InRange(enemyHP._HealthPoints, 40, 50);
        EngineHost.RunSeconds(1);
        Assert.InRange(enemyHP._HealthPoints, 40, 50);
    }

    [Fact]
    public void TheFireStaffsPiercingLaserBurnsWhatItCrossesAndStopsOnRelease()
    {
        var laser = EngineHost.NewPrefab("PiercingLaser");
        laser.AddComponent<PiercingLaser>().Damage = 10;
        var scene = new PlayerScene(laser);
        scene.Player.PlayerSpellsManager._laserAttack._projectilePrefab = laser;
        scene.Player.PlayerSpellsManager.PickSpell(SpellsTypes.Fire, Vector3.zero);
        Record(EventsTypes.FireLaser);
        var enemyHP = Enemy(new Vector3(0.5f, 0, 8), 100);

        // Two FireLaser events in 0.6 s at Damage 10 take the enemy from 100 to 80 and leave a
        // Combustion component; after release neither the count nor the health changes.
        Shoot(scene);
        EngineHost.RunSeconds(0.6f);
        Assert.Equal(2, Count(EventsTypes.FireLaser));
        Assert.Equal(80, enemyHP._HealthPoints);
        Assert.NotNull(enemyHP.GetComponent<Combustion>());
        EngineHost.SetMouseButton(0, false);
        EngineHost.RunSeconds(1);
        Assert.Equal(2, Count(EventsTypes.FireLaser));
        Assert.Equal(80, enemyHP._HealthPoints);
    }

    [Fact]
    public void TheArcaneSpecialSendsAPooledCloneForwardEachCast()
    {
        var clone = EngineHost.NewPrefab("ArcaneClone");
        clone.AddComponent<Rigidbody>();
        clone.AddComponent<CloneManager>().EntityStats = ScriptableObject.CreateInstance<FighterStats>();
        clone.AddComponent<ArcaneCloneMovement>();
        var scene = new PlayerScene(clone);
        var spec = scene.Player.PlayerSpellsManager._arcaneCloneAttack;
        spec.ClonePrefab = clone;
        spec._manaCost = 20;
        scene.Player.PlayerSpellsManager.PickSpell(SpellsTypes.Arcane, Vector3.zero);
        Record(EventsTypes.OnCloneAttack);
        var clones = new List<AchievementType>();
        EventsManager.Instance.StartListening(AchievementType.UseManyClones, () => clones.Add(AchievementType.UseManyClones));

        // A Fire2 click then BeginAttack casts once: one OnCloneAttack, one UseManyClones
        // achievement and 100 - 20 = 80 mana.
        Click(1);
        scene.AnimationEvent("BeginAttack");
        EngineHost.RunSeconds(1);
        Assert.Equal(1, Count(EventsTypes.OnCloneAttack));
        Assert.Single(clones);
        Assert.Equal(80f, scene.Player.PlayerMana.FirstManaValue);
        var copy = ObjectPool.Instance.transform.Cast<Transform>().First(t => t.name.StartsWith("ArcaneClone-"));
        // FighterStats' MovementSpeed 100 plus the shared -6 modifier, for about a second.
        Assert.InRange(copy.position.z, 85f, 100f);
    }

    private static EntityHealthPoints Enemy(Vector3 position, int health)
    {
        // Built inactive, given its health, then activated; it is tagged Enemy but left on the
        // default layer, so tests that need the Enemy layer set it themselves.
        var enemy = new GameObject("Enemy");
        enemy.SetActive(false);
        enemy.tag = "Enemy";
        enemy.transform.position = position;
        enemy.AddComponent<BoxCollider>();
        enemy.AddComponent<EntityManager>();
        var hp = enemy.AddComponent<EntityHealthPoints>();
        hp.SetHealthPoints(health);
        enemy.SetActive(true);
        return hp;
    }

    [Fact]
    public void ThunderShotsHitAndEveryFifthHitOnATargetCallsDownThunder()
    {
        var thunderShot = PlayerScene.Prefab<ThunderShot>("ThunderShot", true);
        var shot = thunderShot.gameObject;
        EngineHost.NewPrefab("Trail", shot);
        var explosion = EngineHost.NewPrefab("ShotExplosion");
        thunderShot._explosionEffect = explosion;
        thunderShot.Thunder = EngineHost.NewPrefab("Thunder");
        // Both the shot and its explosion are pooled.
        var scene = new PlayerScene(shot, explosion);
        scene.Player.PlayerSpellsManager._thunderAttack._projectilePrefab = shot;
        scene.Player.PlayerSpellsManager.PickSpell(SpellsTypes.Thunder, Vector3.zero);
        Record(EventsTypes.OnThunderAttack);
        var enemy = Enemy(new Vector3(0, 0, 5), 500);

        // Five OnThunderAttack events, and 100 - 75 = 25 mana spent at the spec's cost of 5, both
        // come to five shots over 2.2 s at the 0.5 s delay.
        Shoot(scene);
        EngineHost.RunSeconds(2.2f);
        EngineHost.SetMouseButton(0, false);
        EngineHost.RunSeconds(0.5f);
        Assert.Equal(5, Count(EventsTypes.OnThunderAttack));
        Assert.Equal(200, enemy._HealthPoints);
        Assert.NotNull(GameObject.Find("Thunder(Clone)"));
        Assert.Equal(75f, scene.Player.PlayerMana.FirstManaValue);
    }

    [Fact]
    public void ARockShotHurtsItsTargetAndItsBouncingRockHurtsAgainThenGoes()
    {
        var projectile = PlayerScene.Prefab<RockProjectile>("RockProjectile", true);
        var rock = projectile.gameObject;
        EngineHost.NewPrefab("Trail", rock);
        var explosion = EngineHost.NewPrefab("RockExplosion");
        projectile._explosionEffect = explosion;
        // Set to 100, like the life crystal chance, and the test expects the bouncing rock after
        // the hit every run.
        projectile.ChanceToBounce = 100;
        var bouncing = PlayerScene.Prefab<BouncingRock>("BouncingRock", true);
        projectile.BouncingRock = bouncing.gameObject;
        bouncing.Damage = 15;
        bouncing.TimeAlive = 1;
        var scene = new PlayerScene(rock, explosion);
        scene.Player.PlayerSpellsManager._rockAttack._projectilePrefab = rock;
        scene.Player.PlayerSpellsManager.PickSpell(SpellsTypes.Rock, Vector3.zero);
        var enemy = Enemy(new Vector3(0, 0, 5), 100);

        Shoot(scene);
        EngineHost.SetMouseButton(0, false);
        // The 35 lost includes the bouncing rock's Damage 15; with TimeAlive 1 its clone is gone a
        // second later.
        EngineHost.RunSeconds(0.5f);
        Assert.Equal(65, enemy._HealthPoints);
        Assert.NotNull(GameObject.Find("BouncingRock(Clone)"));
        EngineHost.RunSeconds(1);
        Assert.Null(GameObject.Find("BouncingRock(Clone)"));
    }

    [Fact]
    public void TheFireCloneRunsAlongTheGroundAndExplodesOnAnEnemyAndTheTorchBurnsAround()
    {
        var clone = PlayerScene.Prefab<Transform>("FireClone", true).gameObject;
        var stats = ScriptableObject.CreateInstance<FighterStats>();
        stats.MovementSpeed = 16;
        clone.AddComponent<CloneManager>().EntityStats = stats;
        clone.AddComponent<FireCloneMovement>();
        clone.AddComponent<FireCloneHealthPoints>();
        var scene = new PlayerScene(clone);
        scene.Player.PlayerSpellsManager._fireCloneAttack.ClonePrefab = clone;
        scene.Player.PlayerSpellsManager.PickSpell(SpellsTypes.Fire, Vector3.zero);
        // A second 100 by 100 floor on the WalkableGround layer, placed like the scene's Ground,
        // for the fire clone to run along.
        var walkable = new GameObject("Walkable");
        walkable.layer = LayerMask.NameToLayer("WalkableGround");
        walkable.AddComponent<BoxCollider>().size = new Vector3(100, 1, 100);
        walkable.transform.position = new Vector3(0, -0.5f, 0);
        var target = Enemy(new Vector3(0, 0, 10), 100);
        var near = Enemy(new Vector3(-1.2f, 0, -1.2f), 100);
        near.gameObject.layer = LayerMask.NameToLayer("Enemy");
        var torches = PlayerScene.Child(scene.Player.gameObject, "FireTorchCaster").AddComponent<FireTorchCaster>();
        torches.TimeToCast = 1;
        torches.FireTorchPrefab = EngineHost.NewPrefab("FireTorch");
        torches.FireTorchPrefab.AddComponent<FireTorch>().Damage = 5;

        Click(1);
        scene.AnimationEvent("BeginAttack");
        // 0.95 s is just short of the torch's TimeToCast 1, so the near enemy is still untouched;
        // by 1.45 s the clone has hit the target (100 to 40) and gone back to the pool, and the
        // near enemy has lost 15.
        EngineHost.RunSeconds(0.95f);
        Assert.Equal(100, near._HealthPoints);
        EngineHost.RunSeconds(0.5f);
        Assert.Equal(40, target._HealthPoints);
        Assert.Equal(0, ActiveCopies("FireClone"));
        Assert.Equal(85, near._HealthPoints);
    }

    [Fact]
    public void TwoManaPoolsSwitchWithTheStaffRegenerateToTheirCapAndWarnOncePerSecond()
    {
        var scene = new PlayerScene();
        Record(EventsTypes.OutOfMana);
        var mana = scene.Player.PlayerMana;

        // Overspending stops at 0: 150 from 100 leaves 0, not -50. OnChangeStaff then makes pool 2
        // active, where spending 70 leaves 30.
        mana.DecreaseMana(150);
        Assert.Equal(0f, mana.FirstManaValue);
        EventsManager.Instance.TriggerEvent(EventsTypes.OnChangeStaff);
        Assert.Equal(2, mana.ActiveManaID);
        mana.DecreaseMana(70);
        Assert.Equal(30f, mana.SecondManaValue);
        // Two failed checks in a row warn once, and a third check 1.1 s later warns again,
        // matching one warning per second.
        Assert.False(mana.VerifyIfHasMana(false));
        Assert.False(mana.VerifyIfHasMana(false));
        Assert.Equal(1, Count(EventsTypes.OutOfMana));
        EngineHost.RunSeconds(1.1f);
        Assert.False(mana.VerifyIfHasMana(false));
        Assert.Equal(2, Count(EventsTypes.OutOfMana));

        // Regeneration of 50 a second fills both pools, not only the active one: 30 to about 80
        // and 0 to about 50 after one second, then both stop near 100 after two more.
        mana.IncreaseManaRegen(50);
        EngineHost.RunSeconds(1);
        Assert.InRange(mana.SecondManaValue, 79f, 81.5f);
        Assert.InRange(mana.FirstManaValue, 49f, 51.5f);
        EngineHost.RunSeconds(2);
        Assert.InRange(mana.FirstManaValue, 100f, 101f);
        Assert.InRange(mana.SecondManaValue, 100f, 101f);
    }

    // 5. Staffs

    [Fact]
    public void WalkingOverAStaffTakesItChangeSwitchesAndAThirdDropsTheHeldOne()
    {
        var scene = new PlayerScene();
        var inventory = scene.AddInventory();
        Record(EventsTypes.OnTakeStaff, EventsTypes.OnChangeStaff);
        var achievements = new List<AchievementType>();
        EventsManager.Instance.StartListening(AchievementType.CollectThunderStaff, () => achievements.Add(AchievementType.CollectThunderStaff));
        var spells = scene.Player.PlayerSpellsManager;
        // Holding one staff, Change switches nothing and keeps the mana pool.
        EngineHost.Tap(KeyCode.Tab);
        Assert.Equal(1, scene.Player.PlayerMana.ActiveManaID);
        Assert.Equal(0, Count(EventsTypes.OnChangeStaff));
        EngineHost.RunSeconds(0.5f);
        // 50 is spent from pool 1 before the pickup, yet pool 1 reads 100 afterwards.
        scene.Player.PlayerMana.DecreaseMana(50);

        // Placed at the player's position, so the player's collider meets its trigger within three
        // frames and the staff object is destroyed (Unity's == null).
        var thunder = PlayerScene.StaffOnGround(SpellsTypes.Thunder, Vector3.zero);
        EngineHost.RunFrames(3);
        Assert.True(thunder == null);
        // The new staff takes the first slot and becomes the current spell while Basic moves to
        // second; the achievement StaffOnGround set fires once.
        Assert.Equal(new[] { SpellsTypes.Thunder, SpellsTypes.Basic }, spells.ContainedSpells);
        Assert.IsType<ThunderAttackSpec>(scene.Player.PlayerAttacks.CurrentSimpleAttackSpec);
        Assert.Equal(100f, scene.Player.PlayerMana.FirstManaValue);
        Assert.Equal(1, Count(EventsTypes.OnTakeStaff));
        Assert.Single(achievements);
        Assert.True(inventory.ManaBarUI2.activeSelf);

        // Tab now switches to Basic and pool 2, and the indicator moves to slot 2 at (1, 0, 0).
        EngineHost.Tap(KeyCode.Tab);
        Assert.Same(scene.Basic, scene.Player.PlayerAttacks.CurrentSimpleAttackSpec);
        Assert.Equal(2, scene.Player.PlayerMana.ActiveManaID);
        Assert.Equal(inventory.StaffSlot2.transform.position, inventory.StaffIndicator.transform.position);

        EngineHost.RunSeconds(0.5f);
        // Holding two, a third staff takes the held one's slot and drops the held one where it lay.
        var rock = PlayerScene.StaffOnGround(SpellsTypes.Rock, new Vector3(0, 0, 0.2f));
        EngineHost.RunFrames(3);
        Assert.True(rock == null);
        Assert.Equal(new[] { SpellsTypes.Thunder, SpellsTypes.Rock }, spells.ContainedSpells);
        Assert.IsType<RockAttackSpec>(scene.Player.PlayerAttacks.CurrentSimpleAttackSpec);
        // The only Staff left in the scene is the dropped Basic, at the Rock staff's spot (0, 0,
        // 0.2).
        var onGround = Object.FindObjectsOfType<Staff>();
        Assert.Single(onGround);
        Assert.Equal(SpellsTypes.Basic, onGround[0]._staffType);
        Assert.Equal(new Vector3(0, 0, 0.2f), onGround[0].transform.position);

        // Both slots set to one staff, as the two loadout choosers can: its one icon stays current.
        inventory.ClearStaffUI();
        // Index 0 set to Rock makes both entries Rock; after two Tabs, half a second apart, the
        // indicator is on slot 2, where it was before.
        spells.SetHeldStaff(SpellsTypes.Rock, 0);
        for (int i = 0; i < 2; i++)
        {
            EngineHost.RunSeconds(0.5f);
            EngineHost.Tap(KeyCode.Tab);
        }
        Assert.Equal(inventory.StaffSlot2.transform.position, inventory.StaffIndicator.transform.position);
    }

    // 6. Health

    [Fact]
    public void HitsHurtWithAShortInvulnerabilityHealingIsCappedAndPastLifeResurrectsOnce()
    {
        var scene = new PlayerScene();
        Record(EventsTypes.OnPlayerDamage, EventsTypes.OnPlayerDie, EventsTypes.GameOver, EventsTypes.Ressurrect);
        var hp = (PlayerHealthPoints)scene.Player.EntityHealthPoints;
        new GameObject("LevelManager").AddComponent<LevelManager>().enabled = false;
        var gameplay = new GameObject("Gameplay");
        gameplay.AddComponent<TimeAttack.SetupPlayerInformations>();
        gameplay.AddComponent<TimeAttack.GameplayManager>();
        var runeVFX = PlayerScene.Child(scene.Player.gameObject, "PastLifeVFX").AddComponent<PastLifeVFX>();
        runeVFX.RuneAnimator = runeVFX.gameObject.AddComponent<Animator>();
        runeVFX.Particles = runeVFX.gameObject.AddComponent<ParticleSystem>();
        hp.RessurrectionVFX = runeVFX;
        EngineHost.Frame();

        // The second 20 lands inside the short invulnerability after the first, so only 20 is
        // taken and one OnPlayerDamage is raised; 80 of 100 shows as a 0.8 fill and "80".
        hp.ReceiveDamage(20);
        hp.ReceiveDamage(20);
        Assert.Equal(80, hp._HealthPoints);
        Assert.Equal(1, Count(EventsTypes.OnPlayerDamage));
        Assert.Equal(0.8f, scene.UI._hp.fillAmount, 3);
        Assert.Equal("80", scene.UI.HPText.text);
        // 0.3 s later hits count again: 80 - 30 = 50, and healing 70 stops at the 100 cap and
        // switches on the health VFX (VFX_onActivate[0]).
        EngineHost.RunSeconds(0.3f);
        hp.ReceiveDamage(30);
        hp.IncreaseHealth(70);
        Assert.Equal(100, hp._HealthPoints);
        Assert.True(hp.VFXParent.VFX_onActivate[0].activeSelf);

        // With PastLife's rune set up, the 150 hit kills and raises OnPlayerDie but no GameOver.
        new GameObject("PastLife").AddComponent<PastLife>().SetupRune();
        EngineHost.RunSeconds(0.3f);
        hp.ReceiveDamage(150);
        Assert.True(hp.IsDead);
        Assert.Equal(1, Count(EventsTypes.OnPlayerDie));
        Assert.Equal(0, Count(EventsTypes.GameOver));
        // After 3.6 s the player is back with 1 HP, the rune's particles playing and no extra
        // lives left.
        EngineHost.RunSeconds(3.6f);
        Assert.Equal(1, Count(EventsTypes.Ressurrect));
        Assert.True(runeVFX.Particles.isPlaying);
        Assert.False(hp.IsDead);
        Assert.Equal(1, hp._HealthPoints);
        Assert.Equal(0, hp.ExtraLives);

        EngineHost.RunSeconds(0.3f);
        // With no extra life, 5 damage on 1 HP kills for good: a second OnPlayerDie, one GameOver,
        // and the lose screen is up half a second later.
        hp.ReceiveDamage(5);
        Assert.Equal(2, Count(EventsTypes.OnPlayerDie));
        Assert.Equal(1, Count(EventsTypes.GameOver));
        EngineHost.RunSeconds(0.5f);
        Assert.True(scene.UI.LoseGameUI.activeSelf);
    }

    // 7. Normedor rewind

    [Fact]
    public void TheNormedorCloneRewindsThePlayersHealthAndPositionToTheOldestSample()
    {
        var scene = new PlayerScene();
        var rewind = scene.Player.gameObject.AddComponent<NormedorSpellManager>();
        rewind.TimeIndicator = PlayerScene.Child(scene.Player.gameObject, "TimeIndicator");
        rewind.ActivationVFX = EngineHost.NewPrefab("RewindVFX");
        scene.Player.PlayerSpellsManager.PickSpell(SpellsTypes.Normedor, Vector3.zero);
        var hp = scene.Player.EntityHealthPoints;
        Record(EventsTypes.BasicSpecial);

        // One second standing at the origin, one second moving right, then 40 damage: two seconds
        // of samples in all.
        EngineHost.RunSeconds(1);
        EngineHost.Press(KeyCode.D);
        EngineHost.RunSeconds(1);
        EngineHost.Release(KeyCode.D);
        hp.ReceiveDamage(40);
        // Less than three seconds kept: the cast has its effect but nothing to go back to.
        Click(1);
        scene.AnimationEvent("BeginAttack");
        // The cast costs the Normedor clone's 30 (100 - 30 = 70) while health stays at 60.
        Assert.Equal(1, Count(EventsTypes.BasicSpecial));
        Assert.Equal(60, hp._HealthPoints);
        Assert.Equal(70f, scene.Player.PlayerMana.FirstManaValue);

        // 1.2 s more makes 3.2 s kept. The pool holds a single Normedor clone, so it is collected
        // before the second cast, which restores the oldest sample: 100 HP at the origin, also
        // shown on the HUD.
        EngineHost.RunSeconds(1.2f);
        ObjectPool.Instance.CollectAllPoolObjects();
        Assert.True(rewind.TimeIndicator.activeSelf);
        Click(1);
        scene.AnimationEvent("BeginAttack");
        Assert.Equal(100, hp._HealthPoints);
        Assert.True(scene.Player.transform.position.magnitude < 0.01f);
        Assert.Equal("100", scene.UI.HPText.text);
    }

    // 8. Items

    [Fact]
    public void AKilledEntityDropsAPotionThePlayerTakesItAndUseItemHeals()
    {
        var scene = new PlayerScene();
        var inventory = scene.AddInventory();
        Record(EventsTypes.OnTakePotion, EventsTypes.OnUsePotion);
        var potion = PlayerScene.Prefab<Transform>("SmallHealthPotion").gameObject;
        var heal = ScriptableObject.CreateInstance<HealthPotionAction>();
        heal._healthAmount = 30;
        heal._potionUsageVFX = scene.Player.GetComponent<PlayerHealthPoints>().VFXParent.VFX_onActivate[0];
        heal.ItemEvent = EventsTypes.OnUsePotion;
        potion.AddComponent<PotionBehaviour>()._itemAction = heal;
        var enemy = new GameObject("Enemy");
        enemy.AddComponent<EntityManager>();
        enemy.AddComponent<EntityHealthPoints>().SetHealthPoints(10);
        var drop = enemy.AddComponent<PotionDrop>();
        // All three sizes point at one prefab, so whichever size the drop picks, the potion is
        // this one.
        drop.SmallPotion = drop.MediumPotion = drop.LargePotion = potion;
        // The enemy sits half a unit from the player, so the dropped potion lands where the player
        // stands.
        enemy.transform.position = new Vector3(0, 0, 0.5f);
        // 50 damage first, so the heal can be seen: 50 + 30 = 80.
        scene.Player.EntityHealthPoints.ReceiveDamage(50);

        // Nothing held: UseItem does nothing.
        EngineHost.Tap(KeyCode.Q);
        Assert.Equal(0, Count(EventsTypes.OnUsePotion));
        // 10 damage kills the 10-HP enemy; within three frames its potion is taken, none is left
        // in the scene, and the HUD shows the potion.
        enemy.GetComponent<EntityHealthPoints>().ReceiveDamage(10);
        EngineHost.RunFrames(3);
        Assert.Equal(1, Count(EventsTypes.OnTakePotion));
        Assert.Empty(Object.FindObjectsOfType<PotionBehaviour>());
        Assert.True(inventory.PotionBackground.activeSelf);
        Assert.True(inventory._iconsManager.ItensIcons[0].activeSelf);

        // Q now uses the potion: one OnUsePotion, health 80, the potion background hidden and
        // UsedPotion set.
        EngineHost.Tap(KeyCode.Q);
        Assert.Equal(1, Count(EventsTypes.OnUsePotion));
        Assert.Equal(80, scene.Player.EntityHealthPoints._HealthPoints);
        Assert.False(inventory.PotionBackground.activeSelf);
        Assert.True(InventoryManager.UsedPotion);
    }

    [Fact]
    public void DroppedEssencesAndLifeCrystalsRiseAreDrawnToThePlayerAndCollected()
    {
        var scene = new PlayerScene();
        var inventory = scene.AddInventory();
        var managers = new GameObject("DropManagers");
        managers.AddComponent<EssencesManager>();
        managers.AddComponent<LifeCrystalManager>();
        var spawner = new GameObject("Spawner");
        spawner.transform.position = new Vector3(3, 0, 0);
        // The spawner is three units to the player's right; the three essences match the pool's
        // three copies, and chance 100 makes the crystal drop.
        var essences = spawner.AddComponent<EssenceDrop>();
        essences.EssencePrefab = scene.Essence;
        essences.EssencesAmount = 3;
        var crystal = spawner.AddComponent<LifeCrystalDrop>();
        crystal.LifeCristalPrefab = scene.LifeCrystal;
        crystal.LifeCrystalChance = 100;
        scene.Player.EntityHealthPoints.ReceiveDamage(50);
        Record(EventsTypes.CollectEssence, EventsTypes.OnCollectCrystalLife);

        essences.Drop();
        crystal.Drop();
        EngineHost.Frame();
        Assert.Equal(1, ActiveCopies("Essence"));
        // Three seconds are enough for all three to be collected: 15 essences on the HUD, and the
        // crystal's 25 life takes 50 HP to 75.
        EngineHost.RunSeconds(3);
        Assert.Equal(0, ActiveCopies("Essence"));
        Assert.Equal(3, Count(EventsTypes.CollectEssence));
        Assert.Equal(15, inventory.Essences);
        Assert.Equal("15", inventory.GetComponentInChildren<CollectiblesUI>().UIText.text);
        Assert.Equal(1, Count(EventsTypes.OnCollectCrystalLife));
        Assert.Equal(75, scene.Player.EntityHealthPoints._HealthPoints);
    }

    // 9. Crafting

    private static ItemCrafterBehaviour Crafter()
    {
        // Placed at (10, 0, 0) and built inactive; the staff platform trigger sits at the
        // crafter's origin, where the test puts the player, and potions appear at the staff
        // position too.
        var crafter = new GameObject("ItemCrafter");
        crafter.SetActive(false);
        crafter.transform.position = new Vector3(10, 0, 0);
        var behaviour = crafter.AddComponent<ItemCrafterBehaviour>();
        PlayerScene.Child(crafter, "Model").AddComponent<Animator>();
        behaviour.StaffMenu = PlayerScene.Child(crafter, "StaffMenu");
        behaviour.PotionMenu = PlayerScene.Child(crafter, "PotionMenu");
        behaviour.StaffMenu.SetActive(false);
        behaviour.PotionMenu.SetActive(false);
        behaviour.StaffPriceText = PlayerScene.Child(crafter, "StaffPrice").AddComponent<TMPro.TextMeshProUGUI>();
        behaviour.PotionPriceText = PlayerScene.Child(crafter, "PotionPrice").AddComponent<TMPro.TextMeshProUGUI>();
        behaviour.CraftingItemVFX = PlayerScene.Child(crafter, "CraftingVFX");
        behaviour.StaffPosition = PlayerScene.Child(crafter, "StaffPosition").transform;
        behaviour.PotionPosition = behaviour.StaffPosition;
        var platform = PlayerScene.Child(crafter, "StaffPlatform");
        platform.AddComponent<BoxCollider>().isTrigger = true;
        platform.AddComponent<ItemCrafterPlaftorm>().IsStaffMenu = true;
        crafter.SetActive(true);
        return behaviour;
    }

    [Fact]
    public void TheCrafterSellsARandomStaffNotHeldForEssencesAndRaisesItsPrice()
    {
        var scene = new PlayerScene();
        // Set before the crafter is built; its first staff price then reads 60.
        LevelLoader.CurrentLevel = 1;
        var inventory = scene.AddInventory();
        Record(EventsTypes.CraftingItem);

        var behaviour = Crafter();
        Assert.Equal("60", behaviour.StaffPriceText.text);
        inventory.CollectEssence(50);

        // Stepping onto the platform opens the staff menu within two frames; 50 essences are short
        // of 60, so E shows the pooled NoMoneyText and takes nothing.
        scene.Player.transform.position = new Vector3(10, 0, 0);
        EngineHost.RunFrames(2);
        Assert.True(behaviour.StaffMenu.activeSelf);
        EngineHost.Tap(KeyCode.E);
        Assert.Equal(1, ActiveCopies("NoMoneyText"));
        Assert.Equal(50, inventory.Essences);

        inventory.CollectEssence(30);
        // 80 essences pay the 60: 20 remain, the price rises to 80 and the menu closes. Basic is
        // held and only Basic and Thunder are registered, so the staff that appears at
        // StaffPosition within five seconds is Thunder.
        EngineHost.Tap(KeyCode.E);
        Assert.Equal(20, inventory.Essences);
        Assert.Equal("80", behaviour.StaffPriceText.text);
        Assert.Equal(1, Count(EventsTypes.CraftingItem));
        Assert.False(behaviour.StaffMenu.activeSelf);
        EngineHost.RunSeconds(5);
        var crafted = Object.FindObjectsOfType<Staff>();
        Assert.Single(crafted);
        Assert.Equal(SpellsTypes.Thunder, crafted[0]._staffType);
        Assert.Equal(behaviour.StaffPosition.position, crafted[0].transform.position);
    }

    // 10. Runes

    [Fact]
    public void TheChosenRuneIsSetUpWhenTheRoundBeginsAndResetOnGameOver()
    {
        var scene = new PlayerScene();
        scene.UI.BlackFade.color = new Color(0, 0, 0, 0);
        var container = PlayerScene.Child(scene.Player.gameObject, "Runes").transform;
        var chooser = new GameObject("RuneChooser").AddComponent<ItemChooser>();
        var picks = PlayerScene.Child(chooser.gameObject, "Items");
        var runes = new GameObject("Runes");
        runes.SetActive(false);
        var manager = runes.AddComponent<RunesManager>();
        manager.RunesChooser = chooser;
        manager.PlayerRunesContainer = container;
        var isa = PlayerScene.Child(runes, "Isa").AddComponent<Isa>();
        isa.VFX = EngineHost.NewPrefab("IsaVFX");
        var goodHealth = PlayerScene.Child(runes, "GoodHealth").AddComponent<GoodHealth>();
        // Only Isa's pick is active, and after one frame Isa has been moved under the player's
        // rune container.
        foreach (BaseRune rune in new BaseRune[] { isa, goodHealth })
        {
            rune.RuneData = ScriptableObject.CreateInstance<RuneData>();
            var pick = PlayerScene.Child(picks, rune.name).AddComponent<PickableRune>();
            pick.RuneData = rune.RuneData;
            pick.Avaliable = true;
            pick.gameObject.SetActive(rune == isa);
        }
        runes.SetActive(true);
        EngineHost.Frame();
        Assert.Same(container, isa.transform.parent);

        // GameBegin turns Isa on, and a Space press then spawns its pooled IsaVFX; GameOver turns
        // it off and gives it back to the runes object.
        EventsManager.Instance.TriggerEvent(EventsTypes.GameBegin_TimeAttack);
        Assert.True(isa.gameObject.activeSelf);
        EngineHost.Tap(KeyCode.Space);
        Assert.Equal(1, ActiveCopies("IsaVFX"));
        EventsManager.Instance.TriggerEvent(EventsTypes.GameOver);
        Assert.False(isa.gameObject.activeSelf);
        Assert.Same(runes.transform, isa.transform.parent);
        // Collecting the pool returns the IsaVFX copy, so a count of 0 after the second Space
        // shows the reset rune no longer reacts.
        ObjectPool.Instance.CollectAllPoolObjects();
        EngineHost.RunSeconds(0.5f);
        EngineHost.Tap(KeyCode.Space);
        Assert.Equal(0, ActiveCopies("IsaVFX"));

        // NextItem selects GoodHealth: the round start raises health to 120 on the HUD, and game
        // over puts it back to 100.
        chooser.NextItem();
        Assert.Same(container, goodHealth.transform.parent);
        EventsManager.Instance.TriggerEvent(EventsTypes.GameBegin_TimeAttack);
        Assert.Equal(120, scene.Player.EntityHealthPoints._HealthPoints);
        Assert.Equal("120", scene.UI.HPText.text);
        EventsManager.Instance.TriggerEvent(EventsTypes.GameOver);
        Assert.Equal(100, scene.Player.EntityHealthPoints._HealthPoints);
    }

    [Fact]
    public void RunesChangeThePlayerWhileSetUpAndGiveItBackOnReset()
    {
        var thornsPrefab = EngineHost.NewPrefab("Thornes");
        var thorns = thornsPrefab.AddComponent<Thornes>();
        thorns.Damage = 7;
        thorns.PulseCount = 2;
        thorns.Particle = thornsPrefab.AddComponent<ParticleSystem>();
        var scene = new PlayerScene(thornsPrefab);
        var movement = (PlayerMovement)scene.Player.EntityMovement;
        var hp = scene.Player.EntityHealthPoints;
        // Local helper that puts the rune type on a new GameObject named after it; the runes here
        // are set up and reset by hand, not by events.
        T Rune<T>() where T : BaseRune => new GameObject(typeof(T).Name).AddComponent<T>();

        var sleipnir = Rune<Sleupinir>();
        // Sleupinir allows moving while dashing and stretches the dash from 0.3 s to 0.75 s; reset
        // restores 0.3.
        sleipnir.SetupRune();
        Assert.True(movement.CanMoveDashing);
        Assert.Equal(0.75f, movement._dashTime);
        sleipnir.ResetRune();
        Assert.Equal(0.3f, movement._dashTime);

        var swiftness = Rune<Swiftness>();
        // Swiftness raises speed from 5 to 7.5; an attack drops it to 5, it is back at 7.5 after
        // 3.1 s, and reset leaves 5.
        swiftness.SetupRune();
        Assert.Equal(7.5f, movement._speed);
        EngineHost.SetMouseButton(0, true);
        EngineHost.Frame();
        EngineHost.SetMouseButton(0, false);
        Assert.Equal(5f, movement._speed);
        EngineHost.RunSeconds(3.1f);
        Assert.Equal(7.5f, movement._speed);
        swiftness.ResetRune();
        Assert.Equal(5f, movement._speed);

        var mana = Rune<AdditionalManaRegen>();
        mana.AdditionalValue = 10;
        mana.SetupRune();
        // Base regeneration is 0, so the 10 a second is the rune's: 50 + 10 = 60 after a second,
        // and after reset it stays at 60.
        scene.Player.PlayerMana.DecreaseMana(50);
        EngineHost.RunSeconds(1);
        Assert.InRange(scene.Player.PlayerMana.FirstManaValue, 59f, 61f);
        mana.ResetRune();
        EngineHost.RunSeconds(1);
        Assert.InRange(scene.Player.PlayerMana.FirstManaValue, 59f, 61f);

        // MagicSpace: a zone left where the rune was, giving mana regen inside and slowing enemies.
        var magic = Rune<MagicSpaceInvoker>();
        var zone = PlayerScene.Child(magic.gameObject, "MagicSpace");
        zone.SetActive(false);
        zone.AddComponent<BoxCollider>().isTrigger = true;
        zone.AddComponent<MagicSpace>().ManaRegenAmount = 20;
        magic.SetupRune();
        Assert.True(zone.activeSelf && zone.transform.parent == null);
        // Mana is 60 - 50 = 10 here; a second inside the zone at 20 a second gives about 30. Reset
        // hides the zone and puts it back under the rune.
        scene.Player.PlayerMana.DecreaseMana(50);
        EngineHost.RunSeconds(1);
        Assert.InRange(scene.Player.PlayerMana.FirstManaValue, 29f, 31f);
        magic.ResetRune();
        Assert.False(zone.activeSelf);
        Assert.Same(magic.transform, zone.transform.parent);

        var thornes = Rune<ThornesInvoker>();
        thornes.ThornesPrefab = thornsPrefab;
        thornes.SetupRune();
        var enemy = Enemy(new Vector3(2, 0, 0), 100);
        enemy.gameObject.layer = LayerMask.NameToLayer("Enemy");
        // One point of damage sets off the thorns: PulseCount 2 at Damage 7 takes the enemy two
        // units away from 100 to 86, and the pooled copy is gone within the second.
        hp.ReceiveDamage(1);
        EngineHost.RunSeconds(1);
        Assert.Equal(86, enemy._HealthPoints);
        Assert.Equal(0, ActiveCopies("Thornes"));
        thornes.ResetRune();
        // Health back to 100 for the runes that follow.
        hp.SetHealthPoints(100);

        var protection = Rune<DivineProtection>();
        protection.VFX = PlayerScene.Child(protection.gameObject, "VFX");
        protection.ProtectionTime = 2;
        protection.SetupRune();
        var needfire = Rune<Needfire>();
        needfire.FirstVFX = PlayerScene.Child(needfire.gameObject, "First");
        needfire.SecondVFX = PlayerScene.Child(needfire.gameObject, "Second");
        needfire.SetupRune();
        // 85 leaves 15; Needfire's bonus damage then reads 50 at 15 HP and 130 at 5 HP.
        hp.ReceiveDamage(85);
        // Protected for ProtectionTime after the hit, not only the usual 0.2 s.
        EngineHost.RunSeconds(1);
        hp.ReceiveDamage(10);
        Assert.Equal(15, hp._HealthPoints);
        Assert.Equal(50, PlayerAttacks.AdditionalDamage);
        // 2.2 s after the 85 hit, past ProtectionTime 2, the next 10 lands: 15 to 5.
        EngineHost.RunSeconds(1.2f);
        hp.ReceiveDamage(10);
        Assert.Equal(5, hp._HealthPoints);
        Assert.Equal(130, PlayerAttacks.AdditionalDamage);
        protection.ResetRune();
        needfire.ResetRune();
        Assert.Equal(0, PlayerAttacks.AdditionalDamage);
        // After reset the usual short window is back: two hits 0.3 s apart both land, 5 to 3.
        EngineHost.RunSeconds(2.1f);
        hp.ReceiveDamage(1);
        EngineHost.RunSeconds(0.3f);
        hp.ReceiveDamage(1);
        Assert.Equal(3, hp._HealthPoints);
    }
}
