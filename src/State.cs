/*
 * Asset defining one AI state: actions run on each update, then transitions are checked. The first
 * transition resolving to a state other than the machine's `_remainState` records that state in
 * `RuntimeAIInformation` and starts an `ExitTime` countdown. While the countdown runs, actions and
 * transitions stop; when it ends, the state asks the `StateMachine` to switch. `EnterState` and
 * `ExitState` both clear the shared exit fields so a new state starts with no pending exit.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "EnemiesArchitecture/State")]
public class State : ScriptableObject
{
    public EnemyAI.Action[] actions;
    public Transition[] transitions;
    public float ExitTime;

    /// <summary>
    /// Called by `StateMachine` on entry to clear any exit left pending by the previous state.
    /// </summary>
    public void EnterState(StateMachine stateMachine)
    {
        stateMachine.EnemyManager._RuntimeAIInformation._nextState = null;
        stateMachine.EnemyManager._RuntimeAIInformation._isExitingState = false;
        stateMachine.EnemyManager._RuntimeAIInformation._exitTimer = 0.0f;
        stateMachine.EnemyManager._RuntimeAIInformation._performedOneAction = false;
    }

    public void UpdateState(StateMachine stateMachine)
    {
        // Until a transition fires, actions and transitions run every step; afterwards only the
        // exit countdown runs.
        if (!stateMachine.EnemyManager._RuntimeAIInformation._isExitingState || !stateMachine.EnemyManager._RuntimeAIInformation._performedOneAction)
        {
            stateMachine.EnemyManager._RuntimeAIInformation._performedOneAction = true;
            DoActions(stateMachine);
            CheckTransitions(stateMachine);
        }
        else
        {
            VerifyExitState(stateMachine);
        }
    }

    void DoActions(StateMachine stateMachine)
    {
        if (actions == null) return;

        for (int i = 0; i < actions.Length; i++)
        {
            actions[i].Act(stateMachine);
        }
    }

    /// <summary>
    /// Transitions are checked in array order, and the first one whose chosen state differs from
    /// `_remainState` wins. Example: with transition A (true goes to remain, false goes to Chase),
    /// failing A's decisions schedules Chase and stops the loop.
    /// </summary>
    void CheckTransitions(StateMachine stateMachine)
    {
        if (transitions == null) return;

        for (int i= 0; i< transitions.Length; i++)
        {
            bool decisionSucceeded = VerifyAllDecisions(stateMachine, transitions[i]);

            if (decisionSucceeded)
            {
                if (transitions[i].trueState != stateMachine._remainState)
                {
                    stateMachine.EnemyManager._RuntimeAIInformation._nextState = transitions[i].trueState;
                    stateMachine.EnemyManager._RuntimeAIInformation._isExitingState = true;
                    stateMachine.EnemyManager._RuntimeAIInformation._exitTimer = ExitTime;
                    break;
                }
            }
            else
            {
                if (transitions[i].falseState != stateMachine._remainState)
                {
                    stateMachine.EnemyManager._RuntimeAIInformation._nextState = transitions[i].falseState;
                    stateMachine.EnemyManager._RuntimeAIInformation._isExitingState = true;
                    stateMachine.EnemyManager._RuntimeAIInformation._exitTimer = ExitTime;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Stops at the first failing decision; an empty decisions array counts as passing.
    /// </summary>
    bool VerifyAllDecisions(StateMachine stateMachine, Transition targetTransition)
    {
        for (int i = 0; i < targetTransition.decisions.Length; i++)
        {
            if (!targetTransition.decisions[i].Decide(stateMachine)) return false;
        }

        return true;
    }

    /// <summary>
    /// In `FixedUpdate`, `deltaTime` equals the fixed step. Example: an `ExitTime` of 0.5 with a
    /// 0.02 step switches after 25 steps.
    /// </summary>
    void VerifyExitState(StateMachine stateMachine)
    {
        if (stateMachine.EnemyManager._RuntimeAIInformation._isExitingState)
        {
            stateMachine.EnemyManager._RuntimeAIInformation._exitTimer -= Time.deltaTime;

            if (stateMachine.EnemyManager._RuntimeAIInformation._exitTimer <= 0)
            {
                ExitState(stateMachine);
            }
        }
    }

    void ExitState(StateMachine stateMachine)
    {
        // Without a next state it logs and returns, leaving the exit fields unchanged.
        if(stateMachine.EnemyManager._RuntimeAIInformation._nextState == null)
        {
            Debug.Log("There is not next state");
            return;
        }
        stateMachine.ChangeState(stateMachine.EnemyManager._RuntimeAIInformation._nextState);
        stateMachine.EnemyManager._RuntimeAIInformation._nextState = null;
        stateMachine.EnemyManager._RuntimeAIInformation._isExitingState = false;
        stateMachine.EnemyManager._RuntimeAIInformation._exitTimer = 0.0f;
        stateMachine.EnemyManager._RuntimeAIInformation._performedOneAction = false;
    }
}
