/*
 * Finds and caches the attack components an entity carries, one property per attack type, so other
 * code can reach a given attack without searching the hierarchy. Awake fills each property with
 * GetComponentInChildren, which checks this object and its children and returns the first match,
 * or null when the entity has no such attack. Callers therefore have to check for null before
 * using an attack that only some entities carry. LaserHellAttack is the exception: it collects
 * every matching component into an array, which is empty rather than null when there are none.
 */
using UnityEngine;

public class EntityAttacks : MonoBehaviour
{
    /// <summary>
    /// These properties are set only in Awake, and the private setters stop other classes from
    /// replacing a cached attack.
    /// </summary>
    public MeleeAttack MeleeAttack
    {
        get;
        private set;
    }

    public ProjectileAttack ProjectileAttack
    {
        get;
        private set;
    }

    public LaserAttack LaserAttack
    {
        get;
        private set;
    }

    public ThunderAttack ThunderAttack
    {
        get;
        private set;
    }

    public ArcaneAttack ArcaneAttack
    {
        get;
        private set;
    }

    public FrostAttack FrostAttack
    {
        get;
        private set;
    }

    public WindAttack WindAttack
    {
        get;
        private set;
    }

    public RockAttack RockAttack
    {
        get;
        private set;
    }

    public DeathAttack DeathAttack
    {
        get;
        private set;
    }

    public NormedorAttack NormedorAttack
    {
        get;
        private set;
    }

    public BombAttack BombAttack
    {
        get;
        private set;
    }

    public SummonAttack SummonAttack
    {
        get;
        private set;
    }

    public CloneAttack CloneAtack
    {
        get;
        private set;
    }

    public DashAttack DashAttack
    {
        get;
        private set;
    }

    public TrailForwardAttack TrailForwardAttack
    {
        get;
        private set;
    }

    public AreaMeleeAttack AreaMeleeAttack
    {
        get;
        private set;
    }

    public ProjectileBurstAttack ProjectileBurstAttack
    {
        get;
        private set;
    }

    public MirrorAttack MirrorAttack
    {
        get;
        private set;
    }

    public MeteorShowerAttack MeteorShowerAttack
    {
        get;
        private set;
    }

    /// <summary>
    /// This is an array because an entity can carry several LaserHellAttack components, and all of
    /// them are kept.
    /// </summary>
    public LaserHellAttack[] LaserHellAttack
    {
        get;
        private set;
    }

    public ProtectionAttack ProtectionAttack
    {
        get;
        private set;
    }

    public ThrowAttack ThrowAttack
    {
        get;
        private set;
    }

    public PullWeaponAttack PullWeaponAttack
    {
        get;
        private set;
    }

    public FlyImpactAttack FlyImpactAttack
    {
        get;
        private set;
    }

    public UpDownAttack UpDownAttack
    {
        get;
        private set;
    }

    public WeaponCreeperAttack WeaponCreeperAttack
    {
        get;
        private set;
    }

    public ConeRandomAttack ConeRandomAttack
    {
        get;
        private set;
    }

    public DoubleLaserSwordAttack DoubleLaserSwordAttack
    {
        get;
        private set;
    }

    public DestroyCloneAttack DestroyCloneAttack
    {
        get;
        private set;
    }

    public BurstShotsAttack BurstShotsAttack
    {
        get;
        private set;
    }

    public FrostTrailAttack FrostTrailAttack
    {
        get;
        private set;
    }

    public BasicSpecialAttack BasicSpecialAttack
    {
        get;
        private set;
    }

    public KamikazeAttack KamikazeAttack
    {
        get;
        private set;
    }

    /// <summary>
    /// Awake is virtual so a subclass can add lookups, but an override has to call base.Awake or
    /// these properties stay null.
    /// </summary>
    protected virtual void Awake()
    {
        // With their default arguments, these calls skip components on inactive child objects, so
        // such attacks read as null. The lookups run once, so attacks added after Awake are not
        // picked up.
        MeleeAttack = GetComponentInChildren<MeleeAttack>();
        ProjectileAttack = GetComponentInChildren<ProjectileAttack>();
        FrostAttack = GetComponentInChildren<FrostAttack>();
        LaserAttack = GetComponentInChildren<LaserAttack>();
        ThunderAttack = GetComponentInChildren<ThunderAttack>();
        ArcaneAttack = GetComponentInChildren<ArcaneAttack>();
        NormedorAttack = GetComponentInChildren<NormedorAttack>();
        WindAttack = GetComponentInChildren<WindAttack>();
        RockAttack = GetComponentInChildren<RockAttack>();
        DeathAttack = GetComponentInChildren<DeathAttack>();
        ProjectileBurstAttack = GetComponentInChildren<ProjectileBurstAttack>();
        SummonAttack = GetComponentInChildren<SummonAttack>();
        CloneAtack = GetComponentInChildren<CloneAttack>();
        DashAttack = GetComponentInChildren<DashAttack>();
        TrailForwardAttack = GetComponentInChildren<TrailForwardAttack>();
        AreaMeleeAttack = GetComponentInChildren<AreaMeleeAttack>();
        ProjectileBurstAttack = GetComponentInChildren<ProjectileBurstAttack>();
        BombAttack = GetComponentInChildren<BombAttack>();
        SummonAttack = GetComponentInChildren<SummonAttack>();
        CloneAtack = GetComponentInChildren<CloneAttack>();
        DashAttack = GetComponentInChildren<DashAttack>();
        TrailForwardAttack = GetComponentInChildren<TrailForwardAttack>();
        AreaMeleeAttack = GetComponentInChildren<AreaMeleeAttack>();
        ProjectileBurstAttack = GetComponentInChildren<ProjectileBurstAttack>();
        MirrorAttack = GetComponentInChildren<MirrorAttack>();
        MeteorShowerAttack = GetComponentInChildren<MeteorShowerAttack>();
        // GetComponentsInChildren gathers every match instead of only the first.
        LaserHellAttack = GetComponentsInChildren<LaserHellAttack>();
        ProtectionAttack = GetComponentInChildren<ProtectionAttack>();
        ThrowAttack = GetComponentInChildren<ThrowAttack>();
        PullWeaponAttack = GetComponentInChildren<PullWeaponAttack>();
        FlyImpactAttack = GetComponentInChildren<FlyImpactAttack>();
        UpDownAttack = GetComponentInChildren<UpDownAttack>();
        WeaponCreeperAttack = GetComponentInChildren<WeaponCreeperAttack>();
        ConeRandomAttack = GetComponentInChildren<ConeRandomAttack>();
        DoubleLaserSwordAttack = GetComponentInChildren<DoubleLaserSwordAttack>();
        BurstShotsAttack = GetComponentInChildren<BurstShotsAttack>();
        DestroyCloneAttack = GetComponentInChildren<DestroyCloneAttack>();
        FrostTrailAttack = GetComponentInChildren<FrostTrailAttack>();
        BasicSpecialAttack = GetComponentInChildren<BasicSpecialAttack>();
        KamikazeAttack = GetComponentInChildren<KamikazeAttack>();
    }
}
