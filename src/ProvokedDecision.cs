/*
 * Mirrors the runtime info's GetProvoked result as the decision. OnEnterDecision does nothing, so
 * provocation state lives entirely in the runtime info.
 */
using UnityEngine;

[CreateAssetMenu (menuName = "EnemiesArchitecture/Decisions/ProvokedDecision")]
public class ProvokedDecision : Decision
{
    public override bool Decide(StateMachine stateMachine)
    {
        bool _provoked = VerifyProvoked(stateMachine);
        return _provoked;
    }

    public override void OnEnterDecision(StateMachine stateMachine)
    {
    }

    private bool VerifyProvoked(StateMachine stateMachine)
    {
        if (stateMachine._runtimeInfo.GetProvoked())
        {
            return true;
        }

        return false;
    }
}
