/*
 * Follows the target only while SimulateVision, given the direction toward the target, returns
 * false. On a true result it halts pathfinding, animation and movement, the same halt OnActionEnd
 * performs.
 */
using UnityEngine;

[CreateAssetMenu (menuName = "EnemiesArchitecture/Actions/InSightFollowAction")]
public class InSightFollowAction : EnemyAI.Action
{
    public GameObject _alarm;

    public override void OnActionStart(StateMachine stateMachine)
    {
    }

    public override void Act(StateMachine stateMachine)
    {
        // _target must be non-null on entry to Act, as it is read here before Follow's own null
        // check. The direction passed is the target position minus the enemy position.
        if (!stateMachine._runtimeInfo.SimulateVision(stateMachine._runtimeInfo._target.transform.position - stateMachine.transform.position))
        {
            Follow(stateMachine);
        }
        else
        {//if we stop in the middle of movement
            // These three calls match OnActionEnd, so stopping here leaves the enemy in the same
            // idle state as leaving the action.
            stateMachine.EnemyManager._EntityNavMeshManager.StopPathFinding();
            stateMachine.EnemyManager.EntityAnimation.MovementAnimation(0f, 0f);
            stateMachine.EnemyManager.EntityMovement.StopMovement();
        }
    }

    private void Follow(StateMachine stateMachine)
    {
        if (stateMachine._runtimeInfo._target == null)
            return;

        // Raw x and z offsets drive the animation, so a farther target gives larger inputs.
        float _horizontal = stateMachine._runtimeInfo._target.position.x - stateMachine.transform.position.x;
        float _vertical = stateMachine._runtimeInfo._target.position.z - stateMachine.transform.position.z;

        stateMachine.EnemyManager._EntityNavMeshManager.SetEntityDestination(stateMachine._runtimeInfo._target.position);
        stateMachine.EnemyManager.EntityAnimation.MovementAnimation(_horizontal, _vertical);
    }

    public override void OnActionEnd(StateMachine stateMachine)
    {
        stateMachine.EnemyManager._EntityNavMeshManager.StopPathFinding();
        stateMachine.EnemyManager.EntityAnimation.MovementAnimation(0f, 0f);
        stateMachine.EnemyManager.EntityMovement.StopMovement();
    }
}
