/*
 * Entity manager for a spawner. It caches its AI, spawner, state machine and spawn-icon components
 * in Awake, re-centres its model on enable, and hands itself to ObjectPool.ResetSpawner when
 * disabled.
 */
using UnityEngine;

public class SpawnerManager : EntityManager
{
    public GameObject Model; 
    
    public RuntimeAIInformation _RuntimeAIInformation { get; private set; }
    public EntitySpawner _EntitySpawner { get; private set; }
    public StateMachine _StateMachine { get; private set; }
    public SpawnActive _SpawnActive { get; private set; }

    protected override void Awake()
    {
        base.Awake();

        _RuntimeAIInformation = GetComponent<RuntimeAIInformation>();
        _EntitySpawner = GetComponent<EntitySpawner>();
        _StateMachine = GetComponent<StateMachine>();
        _SpawnActive = GetComponent<SpawnActive>();
    }

    private void OnEnable()
    {
        
        if (Model != null)
        {
            Model.transform.localPosition = Vector3.zero;
        }
    }

    private void OnDisable()
    {
        // The pool singleton may already be gone when objects are disabled during a scene unload.
        if (Singleton<ObjectPool>.Instance != null)
        {
            Singleton<ObjectPool>.Instance.ResetSpawner(this);
        }
        
    }    
}
