/*
 * Per-enemy driver that updates the current `State` every `FixedUpdate`, unless `GameplayManager`
 * reports a transition in progress. `ChangeState` treats `_remainState` as a stay marker and
 * ignores it. On a real switch it calls `OnActionEnd` on the old state's actions, then the new
 * state's `EnterState`, the `OnActionStart` of its actions, and `OnEnterDecision` on every
 * decision of its transitions. Stun and return-to-initial both go through `ChangeState`.
 */
using UnityEngine;

public class StateMachine : MonoBehaviour
{
    public State _currentState;
    public State _remainState;
    public State StunState;
    [HideInInspector]
    public EnemyManager EnemyManager { get; private set; }
    [HideInInspector]
    public bool IsStunned;
    [HideInInspector]
    public State _initialState;
    [HideInInspector]
    public RuntimeAIInformation _runtimeInfo;


    private void Awake()
    {
        _runtimeInfo = GetComponent<RuntimeAIInformation>();
        EnemyManager = GetComponent<EnemyManager>();
        // The initial state is whatever `_currentState` holds at `Awake`.
        _initialState = _currentState;
    }

    void FixedUpdate()
    {
        if (GameplayManager.IsTransiting) return;
        
        _currentState.UpdateState(this);
    }

    public void ChangeState(State nextState)
    {
        State exitingState = _currentState;

        // Switching to the state already current still runs its exit and enter hooks.
        if(nextState != _remainState)
        {
            // The new state is assigned before the old one's end hooks run, so those hooks already
            // see the new `_currentState`.
            _currentState = nextState;
            OnExitState(exitingState);
            OnEnterState(_currentState);
        }
    }

    void OnExitState(State exitingState)
    {
        for(int i=0; i< exitingState.actions.Length; i++)
        {
            exitingState.actions[i].OnActionEnd(this);
        }
    }

    void OnEnterState(State enteringState)
    {
        enteringState.EnterState(this);

        for (int i = 0; i < enteringState.actions.Length; i++)
        {
            enteringState.actions[i].OnActionStart(this);
        }

        for (int i = 0; i < enteringState.transitions.Length; i++)
        {
            for (int j = 0; j < enteringState.transitions[i].decisions.Length; j++)
            {
                enteringState.transitions[i].decisions[j].OnEnterDecision(this);
            }
        }
    }

    public void OnStun()
    {
        // Stun is ignored when no `StunState` is set or the enemy is dead.
        if (StunState != null && !EnemyManager.EntityHealthPoints.IsDead)
        {
            ChangeState(StunState);
        }
    }

    public void ReturnToInitialState()
    {
        ChangeState(_initialState);
    }
}
