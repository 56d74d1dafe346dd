/*
 * Runs enemy behaviour end to end under an engine host: each test resets the world with World,
 * builds enemies with state-machine assets from EnemyScene, advances simulated time with Run or
 * EngineHost.Frame, and then asserts positions, states, health, animator flags and pooled objects.
 * The tests run in sections: state machine, decisions, actions, attacks, damage and death,
 * navigation, spawners and hazards, bosses and targeting. Pooled instances are found by name as
 * "Prefab-index", and GameObject.Find only returns active objects, so finding or not finding one
 * also checks whether it is shown. Time values are chosen around each exit time, delay or duration
 * so that one run falls just short and the next passes.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;
using System.Linq;
using Steamworks;
using Xunit;
using static EnemyScene;

public class EnemyTests : EngineTest
{
    // 1. The AI state machine

    [Fact]
    public void EnemyFollowsThePlayerUntilInReachThenChangesStateAndStops()
    {
        // The player is 10 units along x; the enemy chases from the origin and switches to attack
        // when ReachDecision passes.
        World(new Vector3(10, 0, 0));
        State attack = State(new EnemyAI.Action[] { Asset<WaitAction>() });
        State chase = State(new EnemyAI.Action[] { Asset<FollowAction>() }, To(attack, Remain, Asset<ReachDecision>()));
        EnemyManager enemy = Enemy(chase, Vector3.zero);

        // After 0.2 s the enemy has not moved; the navigation test likewise shows no destination
        // is set yet at that point.
        Run(0.2f);
        Assert.Equal(0f, enemy.transform.position.x);
        Run(2f);

        Assert.Same(attack, enemy._StateMachine._currentState);
        // It stops short of the player at x = 10 and the new state leaves the agent stopped.
        Assert.InRange(enemy.transform.position.x, 7f, 10f);
        Assert.True(enemy.GetComponent<NavMeshAgent>().isStopped);
    }

    [Fact]
    public void FirstTransitionThatChangesStateWinsAfterExitTimeAndNotWhileTransiting()
    {
        // The first transition leads to Remain either way, so it never changes state; the second
        // goes to b, and the third is never reached because the first transition that changes the
        // state wins.
        World(new Vector3(10, 0, 0));
        State b = State(None);
        State c = State(None);
        State a = State(None, To(Remain, Remain, Always), To(b, Remain, Always),
            To(c, Remain, Always));
        a.ExitTime = 0.1f;
        StateMachine sm = Enemy(a, Vector3.zero)._StateMachine;

        // While IsTransiting is set, even 0.5 s, well past the 0.1 s exit time, leaves a in place.
        GameplayManager.IsTransiting = true;
        Run(0.5f);
        Assert.Same(a, sm._currentState);
        GameplayManager.IsTransiting = false;
        // Only 0.06 s after transiting ends the state is still a, and after 0.16 s it has moved to
        // b, so the exit time counts only from when transiting stopped.
        Run(0.06f);
        Assert.Same(a, sm._currentState);
        Run(0.1f);
        Assert.Same(b, sm._currentState);

        sm.ChangeState(Remain);
        Assert.Same(b, sm._currentState);
    }

    [Fact]
    public void EnteringAStateStartsItsDecisionsAndReturnToInitialStateGoesBack()
    {
        // start waits for provocation, wait leaves after 0.5 s, and back's action returns the
        // enemy to its initial state.
        World(new Vector3(10, 0, 0));
        State back = State(new EnemyAI.Action[] { Asset<ReturnToInitialStateAction>() });
        State wait = State(None, To(back, Remain, Asset<TimeDecision>(d => d._timeToWait = 0.5f)));
        State start = State(None, To(wait, Remain, Asset<ProvokedDecision>()));
        EnemyManager enemy = Enemy(start, Vector3.zero);
        StateMachine sm = enemy._StateMachine;

        // Provoked after 0.2 s; 0.1 s later the enemy is in wait and the flag has been cleared by
        // ProvokedDecision.
        Run(0.2f);
        enemy.Info().Provoked = true;
        Run(0.1f);
        Assert.Same(wait, sm._currentState);
        Assert.False(enemy.Info().Provoked);
        // At 0.6 s since the scene began, wait still holds because its timer started on entering
        // wait, 0.3 s earlier.
        Run(0.3f);
        Assert.Same(wait, sm._currentState);
        // Another 0.3 s passes the 0.5 s wait, back runs its action, and the enemy is back in
        // start.
        Run(0.3f);
        Assert.Same(start, sm._currentState);
    }

    // 2. Decisions

    [Fact]
    public void DistanceDecisionsCompareTheTargetDistanceWithTheirOwnStat()
    {
        // The player is 5 units ahead of the enemy.
        World(new Vector3(0, 0, 5));
        EnemyStats stats = Asset<EnemyStats>(s =>
        {
            // With a distance of 5, the stats of 6 pass for Reach, Ranged and Escape, the stats of
            // 4 fail for InRange and Charge, and OutOfRange passes because 5 is beyond 4.
            s.ReachDistance = 6; s.RangedDistance = 6; s.DistanceToEscape = 6; s.InRangeDistance = 4; s.DistanceToCharge = 4;
        });
        EnemyManager enemy = Enemy(Idle(), Vector3.zero, stats: stats);
        StateMachine sm = enemy._StateMachine;

        Assert.True(Asset<ReachDecision>().Decide(sm));
        Assert.True(Asset<InRangedDistanceDecision>().Decide(sm));
        Assert.True(Asset<EscapeDecision>().Decide(sm));
        Assert.False(Asset<InRangeDecision>().Decide(sm));
        Assert.True(Asset<OutOfRangeDecision>().Decide(sm));
        Assert.False(Asset<InChargeRangeDecision>().Decide(sm));
        // With no target, both Reach and Escape fail.
        enemy.Info()._target = null;
        Assert.False(Asset<ReachDecision>().Decide(sm));
        Assert.False(Asset<EscapeDecision>().Decide(sm));
    }

    [Fact]
    public void TimerDecisionsPassAfterTheirDelayAndTheCountingOnesOnlyOnce()
    {
        World(new Vector3(0, 0, 5));
        // Delays of 0.2 s for attack, 0.4 s for special and 0.3 s for timer 3, and a 0.2 s
        // TimeDecision.
        EnemyStats stats = Asset<EnemyStats>(s => { s.AttackDelay = 0.2f; s.AttackSpecialDelay = 0.4f; s.Timer3Delay = 0.3f; });
        StateMachine sm = Enemy(Idle(), Vector3.zero, stats: stats)._StateMachine;
        Decision delay = Asset<DelayDecision>(), special = Asset<SpecialDelayDecision>(), timer3 = Asset<Timer3Decision>();
        Decision time = Asset<TimeDecision>(d => d._timeToWait = 0.2f);
        // Timer 3 is reset and each decision's entry hook starts its count, as entering a state
        // would.
        sm._runtimeInfo.ResetTimer3();
        foreach (Decision d in new[] { delay, special, timer3, time })
        {
            d.OnEnterDecision(sm);
        }

        // At 0.1 s none has passed.
        Run(0.1f);
        Assert.False(delay.Decide(sm) || special.Decide(sm) || timer3.Decide(sm) || time.Decide(sm));
        // At 0.25 s the 0.2 s ones pass; a second call to the delay decision fails, since it
        // counts once, while the time decision keeps passing.
        Run(0.15f);
        Assert.True(delay.Decide(sm));
        Assert.True(time.Decide(sm));
        Assert.False(delay.Decide(sm));
        Assert.True(time.Decide(sm));
        // At 0.45 s both the 0.4 s special delay and the 0.3 s timer 3 pass.
        Run(0.2f);
        Assert.True(special.Decide(sm));
        Assert.True(timer3.Decide(sm));
        // At 0.95 s none of the three counting decisions passes again, although their delays have
        // long gone by.
        Run(0.5f);
        Assert.False(delay.Decide(sm) || special.Decide(sm) || timer3.Decide(sm));
    }

    [Fact]
    public void SightAndSurroundingDecisionsReadTheColliders()
    {
        // The enemy faces +z with the identity rotation, so the player 3 units along z is straight
        // ahead.
        World(new Vector3(0, 0, 3));
        EnemyManager enemy = Enemy(Idle(), Vector3.zero);
        StateMachine sm = enemy._StateMachine;
        Decision sight = Asset<InSightDecision>(), bumped = Asset<BumpedDecision>();

        Assert.True(sight.Decide(sm));
        Assert.False(bumped.Decide(sm));
        // With an angle of 30, OutOfWay fails while the enemy faces the player, and passes once it
        // is turned 90 degrees to +x, where sight also fails.
        Assert.False(Asset<OutOfWayDecision>(d => d._angleToOut = 30).Decide(sm));
        enemy.transform.rotation = Quaternion.LookRotation(Vector3.right);
        Assert.True(Asset<OutOfWayDecision>(d => d._angleToOut = 30).Decide(sm));
        Assert.False(sight.Decide(sm));
        GameObject near = Box("Shield", new Vector3(-1, 0, 0), "Player");
        Assert.False(sight.Decide(sm));
        near.SetActive(false);
        // Bumped passes for a box ahead that is tagged Wall or named RoomBorder, and fails for the
        // same box when untagged and otherwise named.
        GameObject wall = Box("Wall", new Vector3(3, 1, 0), "Default", "Wall");
        Assert.True(bumped.Decide(sm));
        wall.tag = "Untagged";
        Assert.False(bumped.Decide(sm));
        wall.name = "RoomBorder";
        Assert.True(bumped.Decide(sm));

        // Facing the player again, a Collider-layer rock at z = 2, between the enemy and the
        // player at z = 3, blocks sight.
        enemy.transform.rotation = Quaternion.identity;
        Box("Rock", new Vector3(0, 0, 2), "Collider");
        Assert.False(sight.Decide(sm));

        // Within a radius of 5 there is no clone at first; an ArcaneClone box on the Player layer
        // 2 units away makes it pass.
        Decision clone = Asset<DetectCloneDecision>(d => d.Radius = 5);
        Assert.False(clone.Decide(sm));
        Box("ArcaneClone", new Vector3(-2, 0, 0), "Player");
        Assert.True(clone.Decide(sm));

        // With Amount 1 and Range 5 it passes with one other Enemy-layer box 3 units away and
        // fails once a second box is also 3 units away.
        Decision fewEnemies = Asset<EnemiesCountDecision>(d => { d.Amount = 1; d.Range = 5; });
        Box("Other", new Vector3(-3, 0, 0), "Enemy");
        Assert.True(fewEnemies.Decide(sm));
        Box("Another", new Vector3(3, 0, 0), "Enemy");
        Assert.False(fewEnemies.Decide(sm));
    }

    [Fact]
    public void ChanceProvocationSummonCountAndTrueDecisions()
    {
        World(new Vector3(0, 0, 3));
        // Two active imps count; the inactive third and the null entry do not.
        GameObject[] summons = { new GameObject("Imp"), new GameObject("Imp"), new GameObject("Imp"), null };
        summons[2].SetActive(false);
        StateMachine sm = Enemy(Idle(), Vector3.zero, g => g.AddComponent<SummonAttack>().Summons = summons)._StateMachine;

        // A chance of 0 never passes and one of 101 always does.
        Assert.True(Always.Decide(sm));
        Assert.False(Asset<PercentageDecision>(d => d.PercentageChance = 0).Decide(sm));
        Assert.True(Asset<PercentageDecision>(d => d.PercentageChance = 101).Decide(sm));
        Decision provoked = Asset<ProvokedDecision>();
        // The provoked decision passes once after Provoked is set and fails on the next call.
        Assert.False(provoked.Decide(sm));
        sm._runtimeInfo.Provoked = true;
        Assert.True(provoked.Decide(sm));
        Assert.False(provoked.Decide(sm));
        // With 2 counted summons, "more than" passes for 2 and fails for 3, and the other mode
        // passes for 2 and fails for 1, so both comparisons include equality.
        Assert.True(Asset<SummonAmountDecision>(d => { d.SummonsCount = 2; d.MoreThen = true; }).Decide(sm));
        Assert.False(Asset<SummonAmountDecision>(d => { d.SummonsCount = 3; d.MoreThen = true; }).Decide(sm));
        Assert.True(Asset<SummonAmountDecision>(d => { d.SummonsCount = 2; d.MoreThen = false; }).Decide(sm));
        Assert.False(Asset<SummonAmountDecision>(d => { d.SummonsCount = 1; d.MoreThen = false; }).Decide(sm));
    }

    // 2. Actions

    static readonly EnemyAI.Action[] None = new EnemyAI.Action[0];
    /// <summary>
    /// Each access creates a fresh TrueDecision asset.
    /// </summary>
    static Decision Always => Asset<TrueDecision>();
    /// <summary>
    /// Advances simulated time by the given seconds.
    /// </summary>
    static void Run(float seconds) => EngineHost.RunSeconds(seconds);

    /// <summary>
    /// A state running one action with the given transitions.
    /// </summary>
    static State Doing(EnemyAI.Action action, params Transition[] transitions) => State(new[] { action }, transitions);

    // The initial state is never entered, so actions start from the state after it.
    static State Entering(EnemyAI.Action action, params Transition[] transitions) =>
        State(None, To(Doing(action, transitions), Remain, Always));

    [Fact]
    public void MovementActionsRunByTheStateMachineMoveAndTurnTheEnemy()
    {
        // The player stands at the origin and every enemy is placed around it.
        World(Vector3.zero);
        EnemyStats stats = Asset<EnemyStats>(s => { s.MovementSpeed = 10f; s.ChargeSpeed = 5f; s.SlowlyLookSpeed = 10f; });
        // Default stats give movement 10, charge 5 and slow-look 10 for all of them.
        EnemyManager escaper = Enemy(Entering(Asset<EscapeAction>()), new Vector3(0, 0, 3), stats: stats);
        EnemyManager charger = Enemy(Entering(Asset<ChargeAction>()), new Vector3(0, 0, -3), stats: stats);
        EnemyManager looker = Enemy(Entering(Asset<LookAction>()), new Vector3(3, 0, 0), stats: stats);
        EnemyManager slowLooker = Enemy(Entering(Asset<SlowlyLookAction>()), new Vector3(-3, 1, 0), stats: stats);
        EnemyManager seeker = Enemy(Entering(Asset<InSightFollowAction>()), new Vector3(9, 0, 0), stats: stats);
        FlyFollowAction fly = Asset<FlyFollowAction>(a => a.Speed = 5f);
        // A flyer gets a flashable model and an inactive Body with PlayerHeightCorrection, which
        // the fly action is expected to show.
        System.Action<GameObject> flying = g =>
        {
            Flashable(g);
            var body = new GameObject("Body");
            body.transform.SetParent(g.transform, false);
            body.AddComponent<PlayerHeightCorrection>();
            body.SetActive(false);
        };
        EnemyManager flyer = Enemy(Entering(fly), new Vector3(0, 2, 9), flying, stats);
        EnemyManager otherFlyer = Enemy(Entering(fly), new Vector3(20, 2, 9), flying, stats);
        // This flyer's target is a decoy at z = 30, so it follows its own target rather than the
        // player.
        otherFlyer.Info()._target = new GameObject("Decoy").transform;
        otherFlyer.Info()._target.position = new Vector3(20, 0, 30);
        // The jumper waits 0.3 s before entering the jump state, whose climb velocity is 5.
        State jump = Doing(Asset<JumpFlyAction>(a => a.ClimbVelocity = 5f));
        EnemyManager jumper = Enemy(Entering(Asset<WaitAction>(), To(jump, Remain, Asset<TimeDecision>(d => d._timeToWait = 0.3f))),
            new Vector3(-9, 0, 0), stats: stats);

        Run(2f);

        // The escaper moves away past z = 5, and the charger from z = -3 runs on past the player
        // to beyond z = 3.
        Assert.True(escaper.transform.position.z > 5f);
        Assert.True(charger.transform.position.z > 3f);
        // The looker at x = 3 turns to face -x, toward the player; the slow looker, one unit
        // higher, faces +x with no vertical tilt.
        Assert.Equal(-1f, looker.transform.forward.x, 3);
        Assert.Equal(1f, slowLooker.transform.forward.x, 3);
        Assert.Equal(0f, slowLooker.transform.forward.y, 3);
        // The seeker from x = 9 stops between 3 and 5.5 with its agent stopped.
        Assert.InRange(seeker.transform.position.x, 3f, 5.5f);
        Assert.True(seeker.GetComponent<NavMeshAgent>().isStopped);
        // The flyer reaches the player's z while keeping its height of 2, with its body shown and
        // its animation off; the other flyer reaches the decoy's z of 30.
        Assert.InRange(flyer.transform.position.z, -0.5f, 0.5f);
        Assert.InRange(otherFlyer.transform.position.z, 29.5f, 30.5f);
        Assert.Equal(2f, flyer.transform.position.y);
        Assert.True(flyer.GetComponentInChildren<PlayerHeightCorrection>().gameObject.activeSelf);
        Assert.False(flyer.EntityAnimation.enabled);
        // The jumper has climbed above 10 with its NavMeshAgent disabled.
        Assert.True(jumper.transform.position.y > 10f);
        Assert.False(jumper.GetComponent<NavMeshAgent>().enabled);
    }

    [Fact]
    public void StunAndLoadActionsHoldTheEnemyUntilTheStateEnds()
    {
        World(Vector3.zero);
        State idle = Idle();
        // stun is never an initial state; it is entered through OnStun via StunState and returns
        // to idle after 0.5 s.
        State stun = Doing(Asset<StunAction>(), To(idle, Remain, Asset<TimeDecision>(d => d._timeToWait = 0.5f)));
        State load = Entering(Asset<LoadAttackAction>(), To(Idle(), Remain, Asset<TimeDecision>(d => d._timeToWait = 0.5f)));
        EnemyManager stunned = Enemy(idle, new Vector3(5, 0, 0));
        EnemyManager loader = Enemy(load, new Vector3(-5, 0, 0));
        stunned._StateMachine.StunState = stun;
        Run(0.3f);

        // Stunning disables the agent and shows the pooled StunnedMesh-0 effect, while the loader
        // has set its LoadAttack animator flag.
        stunned._StateMachine.OnStun();
        Run(0.1f);
        Assert.False(stunned.EntityNavMesh.enabled);
        GameObject effect = GameObject.Find("StunnedMesh-0");
        Assert.True(effect.activeSelf);
        Assert.True(loader.GetComponent<Animator>().GetBool("LoadAttack"));
        // After 0.6 s the stun's 0.5 s timer has passed: the enemy is idle with its agent back,
        // the effect is hidden, and the loader clears LoadAttack on leaving its state.
        Run(0.6f);
        Assert.Same(idle, stunned._StateMachine._currentState);
        Assert.True(stunned.EntityNavMesh.enabled);
        Assert.False(effect.activeSelf);
        Assert.False(loader.GetComponent<Animator>().GetBool("LoadAttack"));

        // A dead enemy ignores OnStun and stays idle.
        stunned.EntityHealthPoints.IsDead = true;
        stunned._StateMachine.OnStun();
        Assert.Same(idle, stunned._StateMachine._currentState);
    }

    [Fact]
    public void AwakeAndRoarActionsSetTheirAnimatorTriggersOnEnteringTheirStates()
    {
        World(new Vector3(10, 0, 0));
        State awake = Doing(Asset<AwakeAction>(), To(Doing(Asset<RoarAction>()), Remain, Asset<ProvokedDecision>()));
        // The sleeper enters awake at once, setting Awake; Roar is set only after provocation
        // moves it on.
        EnemyManager sleeper = Enemy(State(None, To(awake, Remain, Always)), Vector3.zero);
        Animator animator = sleeper.GetComponent<Animator>();
        Run(0.3f);
        Assert.Equal((true, false), (animator.GetBool("Awake"), animator.GetBool("Roar")));

        sleeper.Info().Provoked = true;
        Run(0.1f);
        Assert.True(animator.GetBool("Roar"));
    }

    // 3. Enemy attacks

    // Enters an attack state once: the AttackAction begins the spec, then the state waits its exit time.
    static EnemyManager Attacker(EntityAttackSpec spec, Vector3 position, Vector3 facing, System.Action<GameObject> setup, float stopAfter = 0f,
        AttackAnimationType animation = AttackAnimationType.None)
    {
        // With stopAfter the follow-up state runs StopAttackAction after that exit time; without
        // it the attack state holds for 5 s, longer than any test here runs.
        State attack = Doing(Asset<AttackAction>(a => { a.attackToPerform = spec; a.AnimationToPerform = animation; }),
            To(stopAfter > 0 ? Doing(Asset<StopAttackAction>()) : Idle(), Remain, Always));
        attack.ExitTime = stopAfter > 0 ? stopAfter : 5f;
        State start = State(None, To(attack, Remain, Always));
        // Every attacker deals 15 damage and moves at 10.
        EnemyStats stats = Asset<EnemyStats>(s => { s.Damage = 15; s.MovementSpeed = 10f; });
        return Enemy(start, position, g => { g.transform.rotation = Quaternion.LookRotation(facing); setup?.Invoke(g); }, stats);
    }

    [Fact]
    public void AreaMeleeAttackBegunByTheAttackActionHitsThePlayerThroughTheWeaponCollider()
    {
        // The player is 1.5 units ahead of the first attacker, and target B is just as close to
        // the second one.
        World(new Vector3(0, 0, 1.5f));
        GameObject waiting = Target("B", new Vector3(20, 0, 1.5f));
        AreaMeleeAttackSpec spec = Asset<AreaMeleeAttackSpec>();
        var indicators = new List<GameObject>();
        // A 3-unit weapon trigger reaches the target 1.5 units ahead; the Indicator child is kept
        // so both attackers' indicators can be checked.
        System.Action<GameObject> areaMelee = g =>
        {
            GameObject melee = Child(g, "AreaMelee");
            Weapon<EnemyWeaponCollision>(melee, "Hit", 3f);
            Child(melee, "VFX");
            indicators.Add(Child(melee, "Indicator"));
            melee.AddComponent<AreaMeleeAttack>();
        };
        Attacker(spec, Vector3.zero, Vector3.forward, areaMelee);
        // This attacker waits on the Attack animation and the third has no AreaMeleeAttack
        // component at all.
        Attacker(spec, new Vector3(20, 0, 0), Vector3.forward, areaMelee, animation: AttackAnimationType.Attack);
        Attacker(spec, new Vector3(40, 0, 40), Vector3.forward, null);

        Run(0.5f);

        // Only the attacker without an animation has hit within 0.5 s: the player loses 15 and B
        // is untouched, though both indicators are shown.
        Assert.Equal(1000 - 15, PlayerHealth);
        Assert.Equal(1000, waiting.Health());
        Assert.True(indicators[0].activeSelf && indicators[1].activeSelf);
    }

    [Fact]
    public void ProjectileAttacksShootPooledShotsThatPassEnemiesAndHitThePlayer()
    {
        // The shotgun fires 4 bullets 0.1 s apart; both prefabs are pooled so shots come from the
        // pool.
        GameObject bullet = Bullet();
        GameObject shotgun = EngineHost.NewPrefab("Shotgun");
        Shotgun spread = shotgun.AddComponent<Shotgun>();
        spread.BulletPrefab = bullet;
        spread.Amount = 4;
        spread.Interval = 0.1f;
        World(new Vector3(0, 0, 8), bullet, shotgun);
        // The burst shooter faces the player 8 units ahead, with a bystander enemy halfway in the
        // line of fire.
        EnemyManager burst = Attacker(Asset<BurstShotsAttackSpec>(s => { s.ProjectilePrefab = bullet; s.Delay = 0.1f; }), Vector3.zero,
            Vector3.forward, g => g.AddComponent<BurstShotsAttack>());
        EnemyManager bystander = Enemy(Idle(), new Vector3(0, 0, 4));
        // The cone shooter is level with the player and faces it along -x, firing 3 bullets with
        // no spread.
        Attacker(Asset<ConeRandomAttackSpec>(), new Vector3(8, 0, 8), Vector3.left, g =>
        {
            ConeRandomAttack cone = g.AddComponent<ConeRandomAttack>();
            cone.ProjectilePrefab = bullet;
            cone.Amount = 3;
            cone.Angle = 0;
        });
        Attacker(Asset<BombAttackSpec>(s => s._projectilePrefab = bullet), new Vector3(-8, 0, 0), Vector3.back, g => g.AddComponent<BombAttack>());
        // This attack's projectile is the shotgun, which in turn fires its own four bullets.
        Attacker(Asset<ProjectileAttackSpec>(s => s._projectilePrefab = shotgun), new Vector3(0, 0, 16), Vector3.back,
            g => g.AddComponent<ProjectileAttack>());

        Run(1.5f);

        // Neither the shooter nor the bystander is hurt, so the shots pass through enemies; the
        // shooter's stats set no health and it reads 100.
        Assert.Equal((100, 50), (burst.EntityHealthPoints._HealthPoints, bystander.EntityHealthPoints._HealthPoints));
        // The expected sum counts eleven bullets of 20 each: 1000 - 220 = 780.
        Assert.Equal(1000 - 20 * (3 + 3 + 1 + 4), PlayerHealth);
    }

    [Fact]
    public void BeamAndBladeAttacksHurtWhileOnAndStopWithTheirState()
    {
        // The player is far behind at z = -20; targets A, B and C each stand in front of one
        // attacker.
        World(new Vector3(0, 0, -20));
        GameObject laserTarget = Target("A", new Vector3(0, 0, 6));
        GameObject hellTarget = Target("B", new Vector3(20, 0, 6));
        GameObject swordTarget = Target("C", new Vector3(-20, 0, 1.5f));
        BeamVFX laserBeam = null, hellBeam = null;
        // The laser is held by HoldAttackAction and ends after 0.5 s.
        State hold = Doing(Asset<HoldAttackAction>(a => { a.attackToPerform = Asset<LaserAttackSpec>(); a.AnimationToPerform = AttackAnimationType.None; }),
            To(Idle(), Remain, Asset<TimeDecision>(d => d._timeToWait = 0.5f)));
        Enemy(State(None, To(hold, Remain, Always)), Vector3.zero, g =>
        {
            laserBeam = Beam(g);
            g.AddComponent<LaserAttack>();
        });
        // Two hell lasers, one facing +z toward B and one facing +x past it; hellBeam keeps the
        // second.
        Attacker(Asset<LaserHellAttackSpec>(), new Vector3(20, 0, 0), Vector3.forward, g =>
        {
            foreach (Vector3 facing in new[] { Vector3.forward, Vector3.right })
            {
                GameObject laser = Child(g, "Hell");
                laser.transform.rotation = Quaternion.LookRotation(facing);
                hellBeam = Beam(laser);
                laser.AddComponent<LaserHellAttack>();
            }
        }, 0.7f);
        DoubleLaserSwordAttack swords = null;
        // Two 3-unit blade triggers of 7 damage each both reach C at 1.5 units, so C loses 14.
        Attacker(Asset<DoubleLaserSwordAttackSpec>(), new Vector3(-20, 0, 0), Vector3.forward, g =>
        {
            swords = g.AddComponent<DoubleLaserSwordAttack>();
            swords.Swords = new[] { Weapon<EnemyDamageCollision>(g, "Blade", 3f).gameObject, Weapon<EnemyDamageCollision>(g, "Blade", 3f).gameObject };
            System.Array.ForEach(swords.Swords, b => b.GetComponent<EnemyDamageCollision>().Damage = 7);
        }, 0.5f);
        // Specs and a hold on enemies lacking their attack component or animation end as quietly as they begin.
        Attacker(Asset<DeathAttackSpec>(), new Vector3(40, 0, 40), Vector3.forward, null, 0.5f);
        Attacker(Asset<NormedorAttackSpec>(), new Vector3(40, 0, 60), Vector3.forward, null, 0.5f);
        // The hold here runs on an enemy whose EntityAnimation is cleared through reflection.
        State bareHold = Doing(Asset<HoldAttackAction>(a => a.attackToPerform = Asset<ProjectileAttackSpec>()),
            To(Idle(), Remain, Asset<TimeDecision>(d => d._timeToWait = 0.5f)));
        EnemyManager stiff = Enemy(State(None, To(bareHold, Remain, Always)), new Vector3(-40, 0, 40));
        typeof(EntityManager).GetProperty("EntityAnimation").SetValue(stiff, null);

        // At 0.3 s the laser has dealt 5 to 15, the forward hell laser exactly 10, and the blades
        // 14, with the beam and a sword still shown.
        Run(0.3f);
        Assert.InRange(laserTarget.Health(), 985, 995);
        Assert.Equal(990, hellTarget.Health());
        Assert.Equal(1000 - 14, swordTarget.Health());
        Assert.True(laserBeam.gameObject.activeSelf && swords.Swords[1].activeSelf);
        // Health taken after 0.9 s does not change over the next 0.6 s, so every attack has
        // stopped.
        Run(0.6f);
        int[] after = { laserTarget.Health(), hellTarget.Health() };
        Run(0.6f);
        Assert.Equal(after, new[] { laserTarget.Health(), hellTarget.Health() });
        // By then the laser has dealt more than 10 and the hell laser exactly 20.
        Assert.True(after[0] < 990 && after[1] == 980);
        Assert.False(laserBeam.gameObject.activeSelf || hellBeam.gameObject.activeSelf || swords.Swords[0].activeSelf);
        // The bare hold has cleared the enemy's attack spec.
        Assert.Null(stiff.EntityAttackSpec);
    }

    [Fact]
    public void AreaAttacksSlamLeaveFrostDestroyNearClonesAndBlowUp()
    {
        // The frost prefab is pooled, and TimeAttackRound gives the round's managers for the
        // kamikaze's death.
        GameObject frost = EngineHost.NewPrefab("Frost");
        World(new Vector3(0, 0, -20), frost);
        TimeAttackRound();
        // B stands 2 units ahead of the kamikaze.
        GameObject blastTarget = Target("B", new Vector3(-40, 0, 2));
        EnemyManager kamikaze = Attacker(Asset<KamikazeAttackSpec>(), new Vector3(-40, 0, 0), Vector3.forward,
            g => g.AddComponent<KamikazeAttack>());
        // A 100 by 100 WalkableGround slab whose top is at y = 0.
        Box("Ground", new Vector3(0, -0.5f, 0), "WalkableGround").transform.localScale = new Vector3(100, 1, 100);
        GameObject slamTarget = Target("A", new Vector3(0, 0, 1));
        GameObject impact = null, body = null;
        // The flyer starts 5 units up; its 4-unit impact trigger deals 25 and its attack ends
        // after 0.3 s.
        EnemyManager flyer = Attacker(Asset<FlyImpactAttackSpec>(), new Vector3(0, 5, 0), Vector3.forward, g =>
        {
            FlyImpactAttack fly = g.AddComponent<FlyImpactAttack>();
            fly.ImpactCollider = impact = Weapon<EnemyDamageCollision>(g, "Impact", 4f).gameObject;
            impact.GetComponent<EnemyDamageCollision>().Damage = 25;
            body = Child(g, "Body", typeof(PlayerHeightCorrection));
        }, 0.3f);
        // The trail drops a frost piece every 0.2 s during a 0.5 s attack.
        Attacker(Asset<FrostTrailAttackSpec>(), new Vector3(20, 0, 0), Vector3.forward, g =>
        {
            FrostTrailAttack trail = g.AddComponent<FrostTrailAttack>();
            trail.TrailPrefab = frost;
            trail.SpawnInterval = 0.2f;
        }, 0.5f);
        // One clone 3 units ahead of the destroyer and one 30 units ahead.
        GameObject nearClone = Box("ArcaneClone", new Vector3(-20, 0, 3), "Player");
        GameObject farClone = Box("ArcaneClone", new Vector3(-20, 0, 30), "Player");
        Attacker(Asset<DestroyCloneAttackSpec>(), new Vector3(-20, 0, 0), Vector3.forward, g => g.AddComponent<DestroyCloneAttack>());

        Run(0.2f);
        // By 0.2 s the flyer has landed at exactly y = 0 and its impact has cost A 25.
        Assert.Equal(0f, flyer.transform.position.y);
        Assert.Equal(975, slamTarget.Health());
        // Only the near clone has been deactivated.
        Assert.False(nearClone.activeSelf);
        Assert.True(farClone.activeSelf);
        // The blast costs B 30 and the kamikaze deactivates itself.
        Assert.Equal(970, blastTarget.Health());
        Assert.False(kamikaze.gameObject.activeSelf);
        Run(1f);
        // After the attack the impact collider and the body are hidden again.
        Assert.False(impact.activeSelf || body.activeSelf);
        // Exactly three trail pieces, -0 to -2, are active.
        Assert.NotNull(GameObject.Find("Frost-2"));
        Assert.Null(GameObject.Find("Frost-3"));
    }

    // 4. Damage and death

    [Fact]
    public void PooledEnemyShotDeadInTheTimeAttackScoresDropsAndGoesBackToThePool()
    {
        // Bullet, potion and smoke prefabs; the potion has a 100 percent drop chance.
        GameObject bullet = Bullet(), potion = EngineHost.NewPrefab("Potion"), smoke = EngineHost.NewPrefab("Smoke");
        State chase = State(None);
        State start = State(None, To(chase, Remain, Always));
        GameObject goblin = Enemy(start, Vector3.zero, g =>
        {
            EnemyHealthPoints health = g.GetComponent<EnemyHealthPoints>();
            health.DeathVFX = smoke;
            health.DeathEvent = EventsTypes.OnEnemyDie;
            g.AddComponent<EntityDrop>().DropAsset = Asset<DropAsset>(d => d.drops = new[] { new Drop { ToDrop = potion, Percentage = 100 } });
        }, name: "prefab:Goblin").gameObject;
        World(new Vector3(0, 0, -10), goblin, bullet, smoke);
        PunctuationManager score = TimeAttackRound();
        int deaths = 0;
        // Counts OnEnemyDie events, the death event the goblin's health is given.
        Singleton<EventsManager>.Instance.StartListening(EventsTypes.OnEnemyDie, () => deaths++);
        PlayerAttacks.AdditionalDamage = 25;
        // A pooled goblin is placed at x = 3 and registered with the LevelManager so its death can
        // remove it.
        GameObject enemy = ObjectPool.Instance.GetPooledGameObject("Goblin");
        enemy.transform.position = new Vector3(3, 0, 0);
        LevelManager.Instance.Enemies.Add(enemy);
        Run(0.1f);

        // Two player-tagged bullets are spawned 5 units behind it on its x and travel along +z
        // into it, with the 25 bonus damage set above.
        for (int shot = 0; shot < 2; shot++)
        {
            ProjectileAttackBase.Spawn(bullet, new Vector3(3, 0, -5), Quaternion.identity, "Player");
            Run(0.5f);
        }

        // After death the goblin is inactive, the event fired once, the round scored 10 and the
        // level list is empty.
        Assert.False(enemy.activeSelf);
        Assert.Equal(1, deaths);
        Assert.Equal(10f, score.Points);
        Assert.Empty(LevelManager.Instance.Enemies);
        // The potion drops where the goblin died, and the pooled smoke effect is shown.
        Assert.Equal(new Vector3(3, 0, 0), GameObject.Find("Potion(Clone)").transform.position);
        Assert.True(GameObject.Find("Smoke-0").activeSelf);
        // The pool hands back the same instance, reset to 50 health, alive and in its initial
        // state rather than chase.
        Assert.Same(enemy, ObjectPool.Instance.GetPooledGameObject("Goblin"));
        EnemyManager again = enemy.GetComponent<EnemyManager>();
        Assert.Equal(50, again.EntityHealthPoints._HealthPoints);
        Assert.False(again.EntityHealthPoints.IsDead);
        Assert.Same(start, again._StateMachine._currentState);
    }

    [Fact]
    public void HealthRulesInvulnerabilityBonusDamageFlashAndBar()
    {
        World(new Vector3(0, 0, -10));
        // The enemy canvas prefab carries the health bar Image that EntityHealthBar is given.
        GameObject canvas = EngineHost.NewPrefab("EnemyCanvas");
        Child(canvas, "Bar", typeof(UnityEngine.UI.Image));
        var highlight = new Shader();
        EnemyManager enemy = Enemy(Idle(), Vector3.zero, g =>
        {
            Flashable(g);
            g.GetComponent<EntityMaterialManager>().HighLightShader = highlight;
            g.AddComponent<EntityHealthBar>().EnemyCanvas = canvas;
        });
        EntityHealthPoints health = enemy.EntityHealthPoints;
        var bar = enemy.GetComponentInChildren<UnityEngine.UI.Image>();
        // The renderer's material instance, whose shader the flash swaps.
        Material skin = enemy.GetComponentInChildren<SkinnedMeshRenderer>().material;
        EngineHost.Frame();

        // While invulnerable, damage is ignored.
        health.SetInvulnerability(true);
        health.ReceiveDamage(10);
        Assert.Equal(50, health._HealthPoints);
        health.SetInvulnerability(false);
        // After timed invulnerability of 0.5 s, a 0.1 s request and an explicit false, damage at
        // 0.3 s is still ignored, so the longer timer holds.
        health.SetInvulnerabilityPerTime(0.5f);
        health.SetInvulnerabilityPerTime(0.1f);
        health.SetInvulnerability(false);
        Run(0.3f);
        health.ReceiveDamage(10);
        Assert.Equal(50, health._HealthPoints);
        Run(0.3f);
        // After 0.6 s the timer is over; the 25 bonus turns 10 into 12, so 50 becomes 38.
        PlayerAttacks.AdditionalDamage = 25;
        health.ReceiveDamage(10);
        Assert.Equal(50 - 12, health._HealthPoints);
        // A hit swaps in the highlight shader.
        Assert.Same(highlight, skin.shader);
        EngineHost.Frame();
        // After a frame the bar shows 38 / 50 = 0.76, at alpha 255.
        Assert.Equal(0.76f, bar.fillAmount, 3);
        Assert.Equal(255f, bar.color.a);
        Run(0.1f);
        // The shader is restored after 0.1 s, and the bar fades to alpha 0 within 3 s.
        Assert.NotSame(highlight, skin.shader);
        Run(3f);
        Assert.Equal(0f, bar.color.a);
    }

    [Fact]
    public void StatusEffectsSlowBurnAndExplodeIntoNeighbours()
    {
        World(new Vector3(0, 0, -10));
        TimeAttackRound();
        EnemyManager burning = Enemy(Idle(), Vector3.zero);
        // The neighbour stands 2 units from the enemy that will burn.
        EnemyManager neighbour = Enemy(Idle(), new Vector3(2, 0, 0));
        Run(0.3f);
        NavMeshAgent agent = neighbour.EntityNavMesh;

        // Two identical slows and two frost effects: the agent speed halves once, from 4 to 2, and
        // only one FrozenMesh instance is shown.
        neighbour.EntityMovement.DebuffSpeed(0.5f, 50);
        neighbour.EntityMovement.DebuffSpeed(0.5f, 50);
        neighbour.EntityMeshEffects.SetupEffect(MeshEffectType.Frost);
        neighbour.EntityMeshEffects.SetupEffect(MeshEffectType.Frost);
        Assert.Equal(2f, agent.speed);
        GameObject frost = GameObject.Find("FrozenMesh-0");
        Assert.True(frost.activeSelf);
        Assert.Null(GameObject.Find("FrozenMesh-1"));
        // After 0.6 s the slow has worn off, back to 4, and the frost is hidden.
        Run(0.6f);
        Assert.Equal(4f, agent.speed);
        Assert.False(frost.activeSelf);

        // Combustion is set up with both arguments null and raised by 1, which shows the
        // BurningMesh effect.
        Combustion fire = burning.gameObject.AddComponent<Combustion>();
        fire.SetupCombustion(null, null);
        fire.ModifyCombustionValue(1f);
        GameObject flames = GameObject.Find("BurningMesh-0");
        Assert.True(flames.activeSelf);
        // Killing the burning enemy makes it explode: one frame later the neighbour 2 units away
        // is gone, the flames are hidden and the Combustion component has been removed.
        burning.EntityHealthPoints.ReceiveDamage(100);
        EngineHost.Frame();
        Assert.False(neighbour.gameObject.activeSelf);
        Assert.False(flames.activeSelf);
        Assert.Null(burning.GetComponent<Combustion>());
    }

    // 5. Navigation

    [Fact]
    public void NavigationStartsLateThrottlesFarPathsAndHeightAdjustSnapsOntoObstacles()
    {
        World(new Vector3(0, 0, 10));
        // The rock is 4 wide and 2 high and centred at y = 1, so its top is at y = 2, below the
        // enemy at y = 5.
        Box("Rock", new Vector3(0, 1, 0), "Obstacle").transform.localScale = new Vector3(4, 2, 4);
        EnemyStats stats = Asset<EnemyStats>(s => { s.MovementSpeed = 10f; s.HasVariableSpeed = true; });
        EnemyManager enemy = Enemy(Idle(), new Vector3(0, 5, 0), g => g.AddComponent<HeightAdjust>().IsAdjusting = true, stats);
        EntityNavMeshManager nav = enemy._EntityNavMeshManager;
        NavMeshAgent agent = enemy.EntityNavMesh;

        // At 0.2 s the destination is not yet applied, so navigation starts late.
        nav.SetEntityDestination(new Vector3(0, 0, 20));
        Run(0.2f);
        Assert.Equal(Vector3.zero, agent.destination);
        // By 0.5 s HeightAdjust has snapped the enemy onto the rock top at y = 2; variable speed
        // puts the agent between 4 and 6, the value _MaxSpeed also holds.
        Run(0.3f);
        Assert.Equal(2f, enemy.transform.position.y);
        Assert.InRange(agent.speed, 4f, 6f);
        Assert.Equal(agent.speed, nav._MaxSpeed);

        // A second far request right after the first is dropped, so the destination stays at (0,
        // 0, 20).
        nav.SetEntityDestination(new Vector3(0, 0, 20));
        nav.SetEntityDestination(new Vector3(20, 0, 0));
        Assert.Equal(new Vector3(0, 0, 20), agent.destination);
        // A near destination is applied at once.
        nav.SetEntityDestination(new Vector3(0.5f, 2, 0));
        Assert.Equal(new Vector3(0.5f, 2, 0), agent.destination);
        nav.StopPathFinding();
        Assert.True(agent.isStopped);
    }

    // 6. Spawners, danger zones, alarm and hazards

    [Fact]
    public void SpawnerBreaksInStagesCrumblesOutOfTheRoomAndComesBackWholeFromThePool()
    {
        GameObject imp = EngineHost.NewPrefab("Imp");
        GameObject[] parts = null;
        GameObject prefab = Build("prefab:Spawner", g =>
        {
            g.tag = "Enemy";
            g.layer = LayerMask.NameToLayer("Enemy");
            // Children by index: 0 Full, 1 Half, 2 Quarter, 3 Stone, 4 VFX, 5 Icon, 6 the spawn
            // point with shake and particles.
            parts = new[] { Child(g, "Full"), Child(g, "Half"), Child(g, "Quarter"), Child(g, "Stone"), Child(g, "VFX"), Child(g, "Icon"),
                Child(g, "Point", typeof(ObjectShake), typeof(ParticleSystem)) };
            // Only the Full model and the Stone start shown.
            parts[1].SetActive(false);
            parts[2].SetActive(false);
            SpawnerHealthPoints health = g.GetComponent<SpawnerHealthPoints>();
            (health.FullModel, health.HalfModel, health.QuarterModel, health.Stone) = (parts[0], parts[1], parts[2], parts[3]);
            // The spawn point's particles, the SpawnActive icon objects and the spawner's single
            // summon and respawn position are all wired from these children.
            health.DamageParticles = parts[6].GetComponent<ParticleSystem>();
            health.SpawnActiveIcon = g.GetComponent<SpawnActive>();
            (health.SpawnActiveIcon.SpawnVFX, health.SpawnActiveIcon.SpawnIcon) = (parts[4], parts[5]);
            SimpleSpawner spawner = g.GetComponent<SimpleSpawner>();
            spawner._summonsPrefabs = new[] { imp };
            spawner._respawnsPositions = new[] { parts[6].transform };
        }, typeof(SpawnerManager), typeof(SpawnerHealthPoints), typeof(SpawnActive), typeof(SimpleSpawner), typeof(EntityMeshEffects),
            typeof(BoxCollider));
        // The spawner and imp prefabs are pooled; the spawner works inside a current level and
        // room.
        World(new Vector3(0, 0, -20), prefab, imp);
        LevelLoader.CurrentLevel = 1;
        RoomManager room = new GameObject("Room").AddComponent<RoomManager>();
        LevelGenerator.CurrentRoom = room;
        // The pooled spawner is placed at (5, 0, 5) and listed among the room's enemies.
        GameObject spawnerObject = ObjectPool.Instance.GetPooledGameObject("Spawner");
        spawnerObject.transform.position = new Vector3(5, 0, 5);
        room.Enemies.Add(spawnerObject);
        var spawn = spawnerObject.GetComponent<SimpleSpawner>();
        var health = spawnerObject.GetComponent<SpawnerHealthPoints>();
        var icon = spawnerObject.GetComponent<SpawnActive>().SpawnIcon;
        int destroyed = 0;
        EventsManager.Instance.StartListening(EventsTypes.SpawnerDestroyed, () => destroyed++);

        // Two spawns fill the first two summon slots and leave the third empty; the first summon
        // appears at the spawn point, which sits at the spawner's position.
        spawnerObject.GetComponent<SpawnActive>().ActiveVFX();
        spawn.Spawn();
        spawn.Spawn();
        Assert.Equal(new Vector3(5, 0, 5), spawn._summons[0].transform.position);
        Assert.NotNull(spawn._summons[1]);
        Assert.Null(spawn._summons[2]);
        // 60 damage switches Full off and Half on, with the Stone still shown; FindIn is used
        // because parts holds the prefab's children, not the pooled instance's.
        health.ReceiveDamage(60);
        Assert.Equal(new[] { false, true, false, true }, new[] { parts[0], parts[1], parts[2], parts[3] }.Select(p => FindIn(spawnerObject, p.name).activeSelf));
        // Two more hits of 70 total 200; the listener has counted two SpawnerDestroyed events by
        // then.
        health.ReceiveDamage(70);
        health.ReceiveDamage(70);
        Assert.Equal(2, destroyed);
        // The broken spawner shows Quarter without the Stone, is untagged, and keeps its icon for
        // now.
        Assert.True(FindIn(spawnerObject, "Quarter").activeSelf && !FindIn(spawnerObject, "Stone").activeSelf);
        Assert.Equal("Untagged", spawnerObject.tag);
        Assert.True(icon.activeSelf);
        // After 1.1 s it has left the room's enemy list and its icon is hidden.
        Run(1.1f);
        Assert.Empty(room.Enemies);
        Assert.False(icon.activeSelf);

        // Collected and handed out again, the same instance is back to Enemy tag, 120 health, the
        // Full model and no summons.
        ObjectPool.Instance.CollectAllPoolObjects();
        Assert.Same(spawnerObject, ObjectPool.Instance.GetPooledGameObject("Spawner"));
        Assert.Equal(("Enemy", 120), (spawnerObject.tag, health._HealthPoints));
        Assert.True(FindIn(spawnerObject, "Full").activeSelf && !FindIn(spawnerObject, "Quarter").activeSelf);
        Assert.Null(spawn._summons[0]);
    }

    /// <summary>
    /// Searches inactive children as well; First throws if no child has that name.
    /// </summary>
    static GameObject FindIn(GameObject parent, string name) =>
        parent.GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject;

    [Fact]
    public void DangerZoneAndAlarmProvokeTheEnemiesAroundAndCrushersHurtWhatIsNear()
    {
        // The alarm prefab is a 10-unit trigger and is pooled by World.
        GameObject alarm = EngineHost.NewPrefab("Alarm");
        alarm.AddComponent<BoxCollider>().isTrigger = true;
        alarm.GetComponent<BoxCollider>().size = Vector3.one * 10;
        alarm.AddComponent<Alarm>();
        World(new Vector3(0, 0, -20), alarm);
        // The danger zone is a 10 by 2 by 10 trigger centred at z = 10.
        GameObject zone = Build("Zone", g =>
        {
            g.layer = LayerMask.NameToLayer("DangerZone");
            g.transform.position = new Vector3(0, 0, 10);
            g.transform.localScale = new Vector3(10, 2, 10);
            g.AddComponent<BoxCollider>().isTrigger = true;
        }, typeof(DangerZone));
        // The sleeper stands inside the zone and the outside enemy 10 units beyond its edge; both
        // register for events.
        State chase = Doing(Asset<FollowAction>());
        EnemyManager sleeper = Enemy(Entering(Asset<WaitAction>(), To(chase, Remain, Asset<ProvokedDecision>())), new Vector3(2, 0, 10),
            g => g.AddComponent<EntityEventsRegistor>());
        EnemyManager outside = Enemy(Idle(), new Vector3(20, 0, 10), g => g.AddComponent<EntityEventsRegistor>());
        // The caller raises the alarm at x = -20 and the called enemy waits 3 units away.
        EnemyManager caller = Enemy(Entering(Asset<AlarmAction>(a => a.AlarmPrefab = alarm)), new Vector3(-20, 0, 0));
        EnemyManager called = Enemy(Entering(Asset<WaitAction>(), To(chase, Remain, Asset<ProvokedDecision>())), new Vector3(-17, 0, 0));
        // The crushed target is 1 unit from the crusher, inside its radius of 2.
        GameObject crushed = Target("Crushed", new Vector3(20, 0, -20));
        Crusher crusher = Build("Crusher", null, typeof(Crusher)).GetComponent<Crusher>();
        (crusher.Damage, crusher.DamageRadius, crusher.DamageInterval, crusher.RotationSpeed) = (5, 2, 0.5f, 90);
        crusher.transform.position = new Vector3(20, 0, -19);
        // By 0.5 s the alarm has provoked its neighbour into chase and is no longer shown.
        Run(0.5f);
        Assert.Same(chase, called._StateMachine._currentState);
        Assert.False(GameObject.Find("Alarm-0") != null);

        // Moving the player into the zone provokes the enemies inside it.
        Player.transform.position = new Vector3(0, 0, 8);
        Run(0.2f);

        Assert.Same(chase, sleeper._StateMachine._currentState);
        Assert.False(outside.Info().Provoked);
        // Unity's == reports a destroyed object as null, so the zone is gone.
        Assert.True(zone == null);
        // Over 0.7 s the crusher hits twice, 0.5 s apart, for 5 each, and turns 90 x 0.7 = 63
        // degrees.
        Assert.Equal(1000 - 10, crushed.Health());
        Assert.Equal(90f * 0.7f, crusher.transform.rotation.eulerAngles.y, 0);
    }

    // 7. Bosses

    static BossManager Boss(string name, State initial, Vector3 position, System.Action<GameObject> setup = null)
    {
        return (BossManager)Enemy(initial, position, g =>
        {
            // Each boss stays stunned for 1 s and has 100 health; the Gilgamesh weapons are
            // inactive children in pocket order.
            g.AddComponent<BossStunManager>().StunedDuration = 1f;
            g.AddComponent<FlawlesslyKilledAchievementChecker>().AchievementOnDeath = AchievementType.FlawlessKillGilgamesh;
            g.GetComponent<BossHealthPoints>().AchievementOnDeath = AchievementType.KillGilgamesh;
            if (name == "Gilgamesh")
            {
                g.AddComponent<GilgameshWeaponManager>().WeaponsInPocket = new[] { "Sword", "Hammer", "Axe" }.Select(w => Child(g, w)).ToList();
                g.GetComponent<GilgameshWeaponManager>().WeaponsInPocket.ForEach(w => w.SetActive(false));
            }
            setup?.Invoke(g);
        }, Asset<EnemyStats>(s => s.HealthPoints = 100), typeof(BossManager), name, typeof(BossHealthPoints));
    }

    [Fact]
    public void BossIsHurtOnlyWhileStunnedAndItsDeathPansTheCameraAndCompletesTheGame()
    {
        // Needs the input player, Steam, the follow camera, UI and a dungeon GameplayManager for
        // the ending.
        GameObject smoke = EngineHost.NewPrefab("Smoke");
        World(new Vector3(0, 0, -10), true, smoke);
        new GameObject("Steam").AddComponent<SteamManager>();
        // The three boss kill achievements are set in Steam beforehand.
        foreach (string boss in new[] { "KillGilgamesh", "KillShiva", "KillMagicForger" })
        {
            SteamUserStats.SetAchievement(boss);
        }
        CameraBahaviour follow = Camera.main.gameObject.AddComponent<CameraBahaviour>();
        UIManager ui = UI();
        Build("Dungeon", null, typeof(GameplayManager), typeof(BossExtraAchievements));
        var unlocked = new List<AchievementType>();
        // Records the order in which these achievement events are raised.
        foreach (AchievementType type in new[] { AchievementType.KillGilgamesh, AchievementType.FlawlessKillGilgamesh, AchievementType.FinishedGameOnce,
            AchievementType.KillAllBosses })
        {
            EventsManager.Instance.StartListening(type, () => unlocked.Add(type));
        }
        BossManager gilgamesh = Boss("Gilgamesh", Idle(), new Vector3(10, 0, 10), g =>
        {
            g.AddComponent<BossDeathHelper>();
            g.GetComponent<BossHealthPoints>().DeathVFX = smoke;
        });
        EntityHealthPoints health = gilgamesh.EntityHealthPoints;
        Run(0.1f);

        // The first 30 is ignored because the boss is not stunned; the second lands, leaving 70
        // and a bar at 0.7 that is now shown.
        health.ReceiveDamage(30);
        gilgamesh._BossStumManager.StunBoss();
        health.ReceiveDamage(30);
        EngineHost.Frame();
        Assert.Equal(0.7f, ui.BossHeathbar.HealthBarImage.fillAmount, 3);
        Assert.True(ui.BossHeathbar.transform.parent.gameObject.activeSelf);
        // After 1.1 s the 1 s stun is over and damage is ignored again.
        Run(1.1f);
        health.ReceiveDamage(30);
        Assert.Equal(70, health._HealthPoints);
        // The killing blow stops the boss's state machine, player input and camera follow, and
        // raises the kill and flawless kill achievements.
        gilgamesh._BossStumManager.StunBoss();
        health.ReceiveDamage(100);
        Assert.False(gilgamesh._StateMachine.enabled || InputHandler.Instance.enabled || follow.enabled);
        Assert.Equal(new[] { AchievementType.KillGilgamesh, AchievementType.FlawlessKillGilgamesh }, unlocked);
        // After 7 s the camera has centred on the boss, the death smoke is shown and the white
        // fade is full.
        Run(7f);

        Assert.Equal(follow.GetCentralizedPosition(gilgamesh.transform.position), Camera.main.transform.position);
        Assert.True(GameObject.Find("Smoke-0").activeSelf);
        Assert.True(ui.WhiteFade.color.a >= 1f);
        // Then come the finished-game and all-bosses achievements, in that order.
        Assert.Equal(new[] { AchievementType.FinishedGameOnce, AchievementType.KillAllBosses }, unlocked.Skip(2));
    }

    [Fact]
    public void MagicForgerDiesEndingItsAttackAndSummonsAndNotFlawlesslyAfterAPlayerHit()
    {
        World(new Vector3(0, 0, -10), true);
        new GameObject("Steam").AddComponent<SteamManager>();
        Camera.main.gameObject.AddComponent<CameraBahaviour>();
        UIManager ui = UI();
        Build("Dungeon", null, typeof(GameplayManager));
        var unlocked = new List<AchievementType>();
        // Only the flawless kill is listened for; the player damage event below comes before the
        // kill.
        EventsManager.Instance.StartListening(AchievementType.FlawlessKillGilgamesh, () => unlocked.Add(AchievementType.FlawlessKillGilgamesh));
        GameObject summon = new GameObject("Imp"), model = null;
        DoubleLaserSwordAttack swords = null;
        BossManager forger = Boss("MagicForger", Idle(), new Vector3(10, 0, 10), g =>
        {
            g.AddComponent<SummonAttack>().Summons = new[] { summon, null };
            swords = g.AddComponent<DoubleLaserSwordAttack>();
            swords.Swords = new[] { Child(g, "Blade") };
            // Two explosions 0.1 s apart before the body is hidden.
            MagicForgerDeathHelper helper = g.AddComponent<MagicForgerDeathHelper>();
            (helper.Model, helper.ExplosionsCount, helper.ExplosionsInterval) = (model = Child(g, "Body"), 2, 0.1f);
        });
        Run(0.1f);
        // The sword attack is begun by hand on the boss.
        forger.EntityAttackSpec = Asset<DoubleLaserSwordAttackSpec>();
        forger.EntityAttackSpec.BeginAttack(forger);
        EventsManager.Instance.TriggerEvent(EventsTypes.OnPlayerDamage);

        // Stunned and then killed in one hit of 100.
        forger._BossStumManager.StunBoss();
        forger.EntityHealthPoints.ReceiveDamage(100);
        Run(2.1f);
        // By 2.1 s the sword attack, its blade and the summon are all off.
        Assert.False(swords.IsActive || swords.Swords[0].activeSelf || summon.activeSelf);
        Run(4f);

        // After the explosions the body is hidden and the white fade has begun, with no flawless
        // kill recorded.
        Assert.False(model.activeSelf);
        Assert.True(ui.WhiteFade.color.a > 0f);
        Assert.Empty(unlocked);
    }

    [Fact]
    public void GilgameshTakesTheFirstAvailableWeaponAndBossDecisionsReadItsState()
    {
        World(new Vector3(0, 0, -10));
        UI();
        State stunned = Doing(Asset<BossStunAction>());
        // Sword is marked unavailable; after entering, the boss changes weapon and moves to the
        // stunned state once stunned.
        BossManager gilgamesh = Boss("Gilgamesh", Entering(Asset<GilChangeWeaponAction>(), To(stunned, Remain, Asset<BossStunedDecision>())), Vector3.zero,
            g => g.GetComponent<GilgameshWeaponManager>().UnavailableWeapons = new List<string> { "Sword" });
        GilgameshWeaponManager weapons = gilgamesh._GilgameshWeaponManager;
        StateMachine sm = gilgamesh._StateMachine;
        // Before the change it still holds the first pocket weapon.
        EngineHost.Frame();
        Assert.Equal("Sword", weapons.CurrentWeaponInHand.name);

        // The first available weapon is Hammer, with the ChangeWeapon animator flag set.
        Run(1.1f);
        Assert.Equal(("Hammer", Weapons.Hammer), (weapons.CurrentWeaponInHand.name, weapons.CurrentWeapon));
        Assert.True(gilgamesh.GetComponent<Animator>().GetBool("ChangeWeapon"));
        // A weapon in hand passes; the field check passes only once a weapon is placed in the
        // field.
        Assert.True(Asset<HasWeaponInHandDecision>().Decide(sm));
        Assert.False(Asset<HasWeaponInFieldDecision>().Decide(sm));
        weapons.CurrentWeaponInField = weapons.WeaponsInPocket[0];
        Assert.True(Asset<HasWeaponInFieldDecision>().Decide(sm));

        // Stunning moves the boss to the stunned state with the Stuned flag, which clears after 1
        // s.
        gilgamesh._BossStumManager.StunBoss();
        gilgamesh._BossStumManager.StunBossAnimation();
        Run(0.1f);
        Assert.Same(stunned, sm._currentState);
        Assert.True(gilgamesh.GetComponent<Animator>().GetBool("Stuned"));
        Run(1f);
        Assert.False(gilgamesh.GetComponent<Animator>().GetBool("Stuned"));

        // With every weapon listed as unavailable a change still leaves a weapon in hand; with
        // Spear removed the test expects Axe.
        weapons.UnavailableWeapons = new List<string> { "Sword", "Hammer", "Axe", "Spear" };
        weapons.ChangeWeapon();
        Run(1.1f);
        Assert.NotNull(weapons.CurrentWeaponInHand);
        weapons.UnavailableWeapons.RemoveAt(3);
        weapons.ChangeWeapon();
        Run(1.1f);
        Assert.Equal("Axe", weapons.CurrentWeaponInHand.name);
    }

    [Fact]
    public void EnteringTheBossRoomPlaysTheIntroSummonsTheChosenBossAndFreesThePlayer()
    {
        World(new Vector3(0, 0, -10), true);
        CameraBahaviour follow = Camera.main.gameObject.AddComponent<CameraBahaviour>();
        UI();
        // The chosen boss Shiva is summoned by the helper, and the GrandMage plays its own
        // presentation; both start inactive.
        BossManager boss = Boss("Shiva", Idle(), new Vector3(0, 0, 20));
        boss.gameObject.SetActive(false);
        GameObject summoner = Build("Summoner", g =>
        {
            GrandMageSummonHelper helper = g.GetComponent<GrandMageSummonHelper>();
            (helper.Bosses[0], helper.SummonTime, helper.RoarTime) = (boss.gameObject, 0.2f, 0.2f);
        }, typeof(GrandMageSummonHelper));
        summoner.SetActive(false);
        BossManager mage = Boss("GrandMage", Idle(), new Vector3(40, 0, 20), g =>
        {
            GrandMagePresentation presentation = g.AddComponent<GrandMagePresentation>();
            (presentation.AwakeTime, presentation.RoarTime) = (0.2f, 0.2f);
        });
        mage.gameObject.SetActive(false);
        // The stone ring starts 5 units up.
        GameObject ring = new GameObject("Ring");
        ring.transform.position = new Vector3(0, 5, 0);
        // Two 6-unit boss rooms, at x = 0 and x = 40, each centring the camera 20 units ahead.
        foreach (float x in new[] { 0f, 40f })
        {
            Build("BossRoom", g =>
            {
                g.AddComponent<BoxCollider>().isTrigger = true;
                g.transform.localScale = Vector3.one * 6;
                g.transform.position = new Vector3(x, 0, 0);
                BossRoomHelper helper = g.GetComponent<BossRoomHelper>();
                (helper.StoneRing, helper.SummonerGrandMage, helper.GrandMage, helper.CameraSpeed) = (ring, summoner, mage.gameObject, 50f);
                helper.CameraCentralPosition = new GameObject("Center").transform;
                helper.CameraCentralPosition.position = new Vector3(x, 0, 20);
            }, typeof(AudioSource), typeof(BossRoomHelper));
        }
        BossRoomHelper.ChosenBoss = 0;

        // Entering the first room shows the summoner, stops player input and the camera follow,
        // and makes the player kinematic.
        Player.transform.position = Vector3.zero;
        Run(0.5f);
        Assert.True(summoner.activeSelf);
        Assert.False(InputHandler.Instance.enabled || follow.enabled);
        Assert.True(Player.GetComponent<Rigidbody>().isKinematic);
        // Waits until the camera has centred on the room; by then the ring is down at y = 0.
        EngineHost.RunUntil(() => Camera.main.transform.position == follow.GetCentralizedPosition(new Vector3(0, 0, 20)), 300);
        Assert.Equal(0f, ring.transform.position.y);
        // After 3 s the boss is active, the summoner gone, the camera back on the player and
        // control restored.
        Run(3f);

        Assert.True(boss.gameObject.activeSelf);
        Assert.False(summoner.activeSelf);
        Assert.Equal(follow.GetCentralizedPosition(Vector3.zero), Camera.main.transform.position);
        Assert.True(InputHandler.Instance.enabled && follow.enabled);
        // Leaving and re-entering the room does not replay the intro.
        Player.transform.position = new Vector3(0, 0, -10);
        Run(0.1f);
        Player.transform.position = Vector3.zero;
        Run(0.1f);
        Assert.True(InputHandler.Instance.enabled);

        // With ChosenBoss 2 the second room wakes the GrandMage, which holds its state machine and
        // the player's input for its presentation.
        BossRoomHelper.ChosenBoss = 2;
        Player.transform.position = new Vector3(40, 0, 0);
        Run(1.5f);
        Assert.True(mage.gameObject.activeSelf);
        Assert.False(mage._StateMachine.enabled || InputHandler.Instance.enabled);
        Run(3f);
        Assert.True(mage._StateMachine.enabled && InputHandler.Instance.enabled);
    }

    // 8. Targeting

    [Fact]
    public void EnemiesAimAtAnActiveArcaneCloneUntilItVanishesThenAtThePlayerAgain()
    {
        World(new Vector3(0, 0, -10));
        EnemyManager enemy = Enemy(Entering(Asset<FollowAction>()), Vector3.zero);
        // The late enemy is inactive when the clone appears and is enabled right after.
        EnemyManager late = Enemy(Idle(), new Vector3(5, 0, 0));
        late.gameObject.SetActive(false);
        Run(0.5f);
        Assert.Same(Player.transform, enemy.Info()._target);

        // An active ArcaneClone becomes every enemy's target at once, including the one enabled
        // afterwards.
        GameObject clone = Build("ArcaneClone", g => g.transform.position = new Vector3(10, 0, 0), typeof(ArcaneCloneHealthPoints));
        late.gameObject.SetActive(true);
        Assert.Same(clone.transform, enemy.Info()._target);
        Assert.Same(clone.transform, late.Info()._target);
        // The chaser heads from the player toward the clone at x = 10.
        Run(2f);
        Assert.True(enemy.transform.position.x > 5f);
        // 1.1 s later the clone has deactivated itself and the enemies target the player again,
        // until reactivating it makes TargetManager return it.
        Run(1.1f);

        Assert.False(clone.activeSelf);
        Assert.Same(Player.transform, enemy.Info()._target);
        clone.SetActive(true);
        Assert.Same(clone.transform, TargetManager.Instance.GetTarget());
    }
}
