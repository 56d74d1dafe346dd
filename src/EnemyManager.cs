/*
 * Extends the entity manager with cached AI, rotation, state machine, NavMesh and stats components
 * for an enemy, and switches its state machine over the object's lifetime. Enabling turns the
 * state machine on unless the game is over, and the GameOver event turns it off. Disabling hands
 * the enemy to the object pool for reset unless DontResetOnDisable is set or no pool instance
 * exists.
 */
using TimeAttack;
using UnityEngine;

public class EnemyManager : EntityManager
{
    public bool DontResetOnDisable;

    public RuntimeAIInformation _RuntimeAIInformation
    {
        get;
        private set;
    }

    public EnemyRotation _EnemyRotation
    {
        get;
        private set;
    }

    public StateMachine _StateMachine
    {
        get;
        private set;
    }

    public EntityNavMeshManager _EntityNavMeshManager
    {
        get;
        private set;
    }

    public EnemyStats EnemyStats
    {
        get;
        private set;
    }

    protected override void Awake()
    {
        base.Awake();

        // The `as` cast leaves EnemyStats null when the entity's stats are not an EnemyStats.
        EnemyStats = EntityStats as EnemyStats;
        _RuntimeAIInformation = GetComponent<RuntimeAIInformation>();
        _EnemyRotation        = GetComponent<EnemyRotation>();
        _StateMachine         = GetComponent<StateMachine>();
        _EntityNavMeshManager = GetComponent<EntityNavMeshManager>();

        Singleton<EventsManager>.Instance.StartListening(EventsTypes.GameOver, OnGameOver);
    }

    private void OnEnable()
    {
        // After game over the state machine stays off, even if the enemy is enabled again.
        if(GameplayManager.GameOver)
            return;

        if (_StateMachine != null)
        {
            _StateMachine.enabled = true;
        }
        else
        {
            _StateMachine = GetComponent<StateMachine>();
            _StateMachine.enabled = true;
        }
    }

    private void OnDisable()
    {
        if (Singleton<ObjectPool>.Instance != null && !DontResetOnDisable)
        {
            Singleton<ObjectPool>.Instance.ResetEnemy(this);
        }
    }

    private void OnGameOver()
    {
        _StateMachine.enabled = false;
    }
}
