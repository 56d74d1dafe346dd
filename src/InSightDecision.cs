/*
 * Passes the runtime info's parameterless SimulateVision result straight through as the decision,
 * with no preparation on entry.
 */
using UnityEngine;

[CreateAssetMenu (menuName = "EnemiesArchitecture/Decisions/InSightDecision")]
public class InSightDecision : Decision
{
    public override bool Decide(StateMachine stateMachine)
    {
        bool _target = SimulateVision(stateMachine);
        return _target;
    }

    private bool SimulateVision(StateMachine stateMachine)
    {
        return stateMachine._runtimeInfo.SimulateVision();
    }

    public override void OnEnterDecision(StateMachine stateMachine)
    {
    }
}
