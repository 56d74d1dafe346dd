/*
 * True while a target exists and lies strictly closer than EnemyStats.DistanceToEscape;
 * OnEnterDecision does nothing.
 */
using UnityEngine;

[CreateAssetMenu (menuName = "EnemiesArchitecture/Decisions/EscapeDecision")]
public class EscapeDecision : Decision
{
    public override bool Decide(StateMachine stateMachine)
    {
        bool _distanceEnough = VerifyDistance(stateMachine);
        return _distanceEnough;
    }

    private bool VerifyDistance(StateMachine stateMachine)
    {
        // Without a target no distance can be measured, so the result stays false rather than
        // reading a null transform.
        if (stateMachine._runtimeInfo._target == null)
        {
            return false;
        }

        // Strict less-than: a target exactly at DistanceToEscape does not count.
        if (Vector3.Distance(stateMachine.transform.position, stateMachine._runtimeInfo._target.position) < stateMachine.EnemyManager.EnemyStats.DistanceToEscape)
        {
            return true;
        }

        return false;
    }

    public override void OnEnterDecision(StateMachine stateMachine)
    {
    }
}
