using UnityEngine;
using Xunit;

public class AttackTests : EngineTest
{
    /// <summary>
    /// The pool object stays inactive while its item is added, so whatever the pool does on Awake
    /// or OnEnable happens only after ItemsToPool is filled.
    /// </summary>
    private static ObjectPool MakePool(GameObject prefab, int amount)
    {
        GameObject poolObject = new GameObject("ObjectPool");
        poolObject.SetActive(false);
        ObjectPool pool = poolObject.AddComponent<ObjectPool>();
        pool.ItemsToPool.Add(new ObjectPoolItem { Prefab = prefab, Amount = amount });
        poolObject.SetActive(true);
        return pool;
    }

    /// <summary>
    /// Built inactive for the same reason: the stats are on the EntityManager before the entity's
    /// components wake. The Gun child carries the ProjectileAttack.
    /// </summary>
    private static EntityManager MakeEntity(string name, string tag, Vector3 position, FighterStats stats)
    {
        GameObject entity = new GameObject(name);
        entity.SetActive(false);
        entity.tag = tag;
        entity.transform.position = position;
        entity.AddComponent<BoxCollider>();
        entity.AddComponent<EntityHealthPoints>();
        entity.AddComponent<EntityAttacks>();
        GameObject gun = new GameObject("Gun");
        gun.transform.SetParent(entity.transform, false);
        gun.AddComponent<ProjectileAttack>();
        EntityManager manager = entity.AddComponent<EntityManager>();
        manager.EntityStats = stats;
        entity.SetActive(true);
        return manager;
    }

    [Fact]
    public void PoolHandsOutByNameGrowsWhenAllAreInUseAndTakesEverythingBack()
    {
        GameObject prefab = EngineHost.NewPrefab("Shot");
        ObjectPool pool = MakePool(prefab, 1);

        // Amount is 1, so the second request finds no free copy and a new one is made, named
        // Shot-1 after Shot-0.
        GameObject first = pool.GetPooledGameObject("Shot");
        GameObject second = pool.GetPooledGameObject("Shot");
        Assert.Equal("Shot-0", first.name);
        Assert.Equal("Shot-1", second.name);
        Assert.True(first.activeSelf && second.activeSelf);
        Assert.Null(pool.GetPooledGameObject("Unknown"));

        // One copy is detached to show that collecting puts every copy back under the pool,
        // deactivated. The first copy is then handed out again.
        second.transform.SetParent(null);
        pool.CollectAllPoolObjects();
        Assert.False(first.activeSelf || second.activeSelf);
        Assert.Same(pool.transform, second.transform.parent);
        Assert.Same(first, pool.GetPooledGameObject("Shot"));
    }

    [Fact]
    public void ProjectileSpecReachesTheComponentAndItsShotIgnoresTheCasterButHitsTheTarget()
    {
        new GameObject("EventsManager").AddComponent<EventsManager>();
        GameObject cameraObject = new GameObject("Camera");
        cameraObject.tag = "MainCamera";
        cameraObject.AddComponent<Camera>();
        cameraObject.transform.position = new Vector3(0, 20, 0);
        cameraObject.transform.rotation = Quaternion.Euler(90, 0, 0);

        GameObject shot = EngineHost.NewPrefab("Shot");
        shot.AddComponent<Rigidbody>();
        shot.AddComponent<BoxCollider>().isTrigger = true;
        shot.AddComponent<SimpleProjectile>();
        ObjectPool pool = MakePool(shot, 1);

        ProjectileAttackSpec spec = new ProjectileAttackSpec { _projectilePrefab = shot };
        FighterStats stats = new FighterStats { HealthPoints = 100, AttackDelay = 1f, InitialAttack = spec };
        EntityManager caster = MakeEntity("Caster", "Enemy", Vector3.zero, stats);
        EntityManager target = MakeEntity("Target", "Player", new Vector3(0, 0, 3), stats);

        caster.EntityAttackSpec.BeginAttack(caster);
        EngineHost.RunSeconds(0.5f);
        // Still within the attack delay: no second shot.
        caster.EntityAttackSpec.BeginAttack(caster);
        EngineHost.RunSeconds(0.3f);

        // The caster has the same stats, but its own shot leaves it at 100. The pooled shot's
        // ignore tag is the caster's tag Enemy with _IgnoreCollision appended.
        Assert.Equal(100, caster.EntityHealthPoints._HealthPoints);
        Assert.Equal(80, target.EntityHealthPoints._HealthPoints);
        Assert.Equal("Enemy_IgnoreCollision", pool.GetPooledGameObject("Shot").GetComponent<SimpleProjectile>()._tagToIgnore);
    }
}
