/*
 * Turns the enemy to face its target instantly on every Act.
 */
using UnityEngine;

[CreateAssetMenu (menuName = "EnemiesArchitecture/Actions/LookAction")]
public class LookAction : EnemyAI.Action
{
    public override void OnActionStart(StateMachine stateMachine)
    {
    }

    public override void Act(StateMachine stateMachine)
    {
        Look(stateMachine);
    }

    private void Look(StateMachine stateMachine)
    {
        // LookAt aims the forward axis at the target's full position, so a height difference tilts
        // the enemy.
        stateMachine.transform.LookAt(stateMachine._runtimeInfo._target);
    }

    public override void OnActionEnd(StateMachine stateMachine)
    {
    }
}
