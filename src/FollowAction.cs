/*
 * Chases the target with pathfinding. Each Act sets the nav mesh destination to the target and
 * feeds the planar offset to the movement animation. OnActionEnd stops pathfinding, zeroes the
 * animation and stops movement.
 */
using UnityEngine;

[CreateAssetMenu (menuName = "EnemiesArchitecture/Actions/FollowAction")]
public class FollowAction : EnemyAI.Action
{
    public GameObject _alarm;

    public override void OnActionStart(StateMachine stateMachine)
    {
    }

    public override void Act(StateMachine stateMachine)
    {
        Follow(stateMachine);
    }

    private void Follow(StateMachine stateMachine)
    {
        // With no target, the previous destination and animation values are left as they were.
        if (stateMachine._runtimeInfo._target == null)
            return;

        // Raw world offsets, not a normalized direction, drive the animation; a target 3 along x
        // and 4 along z gives (3, 4).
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
