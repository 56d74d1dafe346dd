/*
 * Caches the entity's sibling components once in Awake so other scripts reach them through its
 * properties. A missing component leaves its property null, which callers such as
 * EntityHealthPoints check before use. It also holds the serialized attack spec and stats.
 */
using UnityEngine;
using UnityEngine.AI;

public class EntityManager : MonoBehaviour {

    [SerializeField] private EntityAttackSpec _entityAttackSpec;
    [SerializeField] private EntityStats _entityStats;

    /// <summary>
    /// Filled only in Awake, so components added later are not picked up.
    /// </summary>
    public EntityMovement EntityMovement { get; private set; }
    public EntityRotation EntityRotation { get; private set; }
    public EntityAnimation EntityAnimation { get; private set; }

    public EntityHealthPoints EntityHealthPoints { get; private set; }
    public EntityMaterialManager EntityMaterialManager { get; private set; }

    public EntityAttacks EntityAttacks { get; private set; }
    public EntityAttackSpec EntityAttackSpec { get { return _entityAttackSpec; } set { _entityAttackSpec = value; } }
    public NavMeshAgent EntityNavMesh { get; private set; }

    public EntityStats EntityStats { get { return _entityStats; } set { _entityStats = value; } }

    public EntityHealthBar EntityHealthBar { get; private set; }
    public EntityMeshEffects EntityMeshEffects { get; private set; }

    /// <summary>
    /// Virtual so derived managers can extend the lookup. An override should call this base to keep
    /// the properties set.
    /// </summary>
    protected virtual void Awake() {
        EntityMovement = GetComponent<EntityMovement>();
        EntityRotation = GetComponent<EntityRotation>();
        EntityAnimation = GetComponent<EntityAnimation>();
        EntityHealthPoints = GetComponent<EntityHealthPoints>();
        EntityMaterialManager = GetComponent<EntityMaterialManager>();
        EntityNavMesh = GetComponent<NavMeshAgent>();
        EntityMeshEffects = GetComponent<EntityMeshEffects>();
        EntityAttacks = GetComponent<EntityAttacks>();
        EntityHealthBar = GetComponent<EntityHealthBar>();

        // An exact type check, so only stats whose runtime type is FighterStats itself replace the
        // serialized attack spec with InitialAttack. A subclass of FighterStats does not match.
        if (_entityStats != null && _entityStats.GetType() == typeof(FighterStats)) {
            EntityAttackSpec = (_entityStats as FighterStats).InitialAttack;
        }
    }
}
