/*
 * Holds the enemy still while it charges an attack. Entry stops pathfinding, animation and
 * movement, each Act retriggers the load animation while a target exists, and OnActionEnd releases
 * it.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "EnemiesArchitecture/Actions/LoadAttackAction")]
public class LoadAttackAction : EnemyAI.Action
{
    public override void OnActionStart(StateMachine stateMachine)
    {
        stateMachine.EnemyManager._EntityNavMeshManager.StopPathFinding();
        stateMachine.EnemyManager.EntityAnimation.MovementAnimation(0f, 0f);
        stateMachine.EnemyManager.EntityMovement.StopMovement();
    }

    public override void Act(StateMachine stateMachine)
    {
        LoadAttack(stateMachine);
    }

    private void LoadAttack(StateMachine stateMachine)
    {
        // Without a target the load animation is not triggered that step, but the release still
        // runs on exit.
        if (stateMachine._runtimeInfo._target == null)
            return;

        stateMachine.EnemyManager.EntityAnimation.LoadAttackAnimation();
    }

    public override void OnActionEnd(StateMachine stateMachine)
    {
        stateMachine.EnemyManager.EntityAnimation.ReleaseLoadAttackAnimation();
    }
}
