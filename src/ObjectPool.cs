using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ObjectPoolItem
{
    public GameObject Prefab;
    public int Amount;
}

/// <summary>
/// Pools keyed by prefab name. Copies are named "Prefab-n", so name.Split('-')[0] gives the prefab
/// name back. An inactive copy is free; a handed out copy is active until something deactivates it.
/// </summary>
public class ObjectPool : Singleton<ObjectPool>
{
    public List<ObjectPoolItem> ItemsToPool = new List<ObjectPoolItem>();

    private Dictionary<string, List<GameObject>> _pools;
    private Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();
    private Transform _storage;

    protected override void Awake()
    {
        base.Awake();
        FillPools();
    }

    /// <summary>
    /// Copies are made under an inactive holder, so their Awake and OnEnable wait until they are
    /// first handed out.
    /// </summary>
    private void FillPools()
    {
        if (_pools != null)
        {
            return;
        }

        _pools = new Dictionary<string, List<GameObject>>();
        GameObject storage = new GameObject("PoolStorage");
        storage.SetActive(false);
        _storage = storage.transform;
        _storage.SetParent(transform, false);

        foreach (ObjectPoolItem item in ItemsToPool)
        {
            if (item.Prefab == null)
            {
                continue;
            }

            if (!_pools.ContainsKey(item.Prefab.name))
            {
                _pools.Add(item.Prefab.name, new List<GameObject>());
                _prefabs.Add(item.Prefab.name, item.Prefab);
            }

            for (int i = 0; i < item.Amount; i++)
            {
                CreatePooledObject(item.Prefab.name);
            }
        }
    }

    private GameObject CreatePooledObject(string prefabName)
    {
        List<GameObject> pool = _pools[prefabName];
        GameObject pooledObject = Instantiate(_prefabs[prefabName], _storage);
        pooledObject.name = prefabName + "-" + pool.Count;
        pooledObject.SetActive(false);
        pooledObject.transform.SetParent(transform, false);
        pool.Add(pooledObject);
        return pooledObject;
    }

    /// <summary>
    /// Hands out a free copy, active and under the pool; the pool grows by one when every copy is
    /// in use.
    /// </summary>
    public GameObject GetPooledGameObject(string prefabName)
    {
        FillPools();

        List<GameObject> pool;
        if (!_pools.TryGetValue(prefabName, out pool))
        {
            Debug.LogWarning("ObjectPool has no prefab named " + prefabName);
            return null;
        }

        // Copies destroyed with a scene object they were parented to are dropped.
        pool.RemoveAll(pooledObject => pooledObject == null);

        GameObject freeObject = pool.Find(pooledObject => !pooledObject.activeSelf);
        if (freeObject == null)
        {
            freeObject = CreatePooledObject(prefabName);
        }

        if (freeObject.transform.parent != transform)
        {
            freeObject.transform.SetParent(transform);
        }
        freeObject.SetActive(true);
        return freeObject;
    }

    public void CollectAllPoolObjects()
    {
        if (_pools == null)
        {
            return;
        }

        foreach (List<GameObject> pool in _pools.Values)
        {
            pool.RemoveAll(pooledObject => pooledObject == null);
            foreach (GameObject pooledObject in pool)
            {
                pooledObject.SetActive(false);
                pooledObject.transform.SetParent(transform);
            }
        }
    }

    /// <summary>
    /// Called from the enemy's OnDisable, so it only resets state; the hierarchy can't change here.
    /// </summary>
    public void ResetEnemy(EnemyManager enemy)
    {
        ResetEntity(enemy, enemy._StateMachine, enemy._RuntimeAIInformation);

        if (enemy.EntityHealthPoints != null && enemy.EntityStats != null)
        {
            enemy.EntityHealthPoints.SetHealthPoints(enemy.EntityStats.HealthPoints);
        }
    }

    public void ResetSpawner(SpawnerManager spawner)
    {
        ResetEntity(spawner, spawner._StateMachine, spawner._RuntimeAIInformation);

        // Destruction untags the spawner and moves it to the Default layer; the prefab has the
        // values it starts with.
        GameObject prefab;
        if (_prefabs.TryGetValue(spawner.name.Split('-')[0], out prefab))
        {
            spawner.gameObject.tag = prefab.tag;
            spawner.gameObject.layer = prefab.layer;
        }

        SpawnerHealthPoints healthPoints = spawner.EntityHealthPoints as SpawnerHealthPoints;
        if (healthPoints != null)
        {
            healthPoints.Reset();
            healthPoints.ResetSpawnerVisuals();
        }

        SimpleSpawner simpleSpawner = spawner._EntitySpawner as SimpleSpawner;
        if (simpleSpawner != null)
        {
            System.Array.Clear(simpleSpawner._summons, 0, simpleSpawner._summons.Length);
        }
    }

    private void ResetEntity(EntityManager entity, StateMachine stateMachine, RuntimeAIInformation runtimeInfo)
    {
        if (entity.EntityHealthPoints != null)
        {
            entity.EntityHealthPoints.SetInvulnerability(false);
        }

        if (entity.EntityMeshEffects != null)
        {
            entity.EntityMeshEffects.DisableEffect(MeshEffectType.Fire);
            entity.EntityMeshEffects.DisableEffect(MeshEffectType.Thunder);
            entity.EntityMeshEffects.DisableEffect(MeshEffectType.Frost);
        }

        // The state is set back directly, as on the first enable, so no action runs on a disabled
        // object.
        if (stateMachine != null && stateMachine._initialState != null)
        {
            stateMachine._currentState = stateMachine._initialState;
            stateMachine.IsStunned = false;
        }

        if (runtimeInfo != null)
        {
            runtimeInfo.ResetAttackTimer();
            runtimeInfo.ResetSpecialTimer();
            runtimeInfo.Provoked = false;
            runtimeInfo._isExitingState = false;
            runtimeInfo._performedOneAction = false;
        }
    }
}
