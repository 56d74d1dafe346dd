/*
 * Each Act calls the enemy rotation component's SlowlyLookAt, unlike LookAction's instant LookAt;
 * no target is passed from here.
 */
using UnityEngine;

[CreateAssetMenu (menuName = "EnemiesArchitecture/Actions/SlowlyLookAction")]
public class SlowlyLookAction : EnemyAI.Action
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
        stateMachine.EnemyManager._EnemyRotation.SlowlyLookAt();
    }

    public override void OnActionEnd(StateMachine stateMachine)
    {
    }
}
