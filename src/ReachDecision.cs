/*
 * True when a target exists and lies strictly closer than EnemyStats.ReachDistance;
 * OnEnterDecision does nothing.
 */
using UnityEngine;

[CreateAssetMenu (menuName = "EnemiesArchitecture/Decisions/ReachDecision")]
public class ReachDecision : Decision
{
    public override bool Decide(StateMachine stateMachine)
    {
        bool _distanceEnough = VerifyDistance(stateMachine);
        return _distanceEnough;
    }

    private bool VerifyDistance(StateMachine stateMachine)
    {
        // Like EscapeDecision and unlike the other distance checks, this one tolerates having no target.
        if(stateMachine._runtimeInfo._target == null)
        {

            return false;
        }

        // Strict comparison: with ReachDistance 2, a distance of 1.5 returns true, but exactly 2
        // returns false.
        if (Vector3.Distance(stateMachine.transform.position, stateMachine._runtimeInfo._target.position) < stateMachine.EnemyManager.EnemyStats.ReachDistance)
        {
            return true;
        }

        return false;
    }

    public override void OnEnterDecision(StateMachine stateMachine)
    {
    }
}
