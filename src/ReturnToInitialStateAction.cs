/*
 * On entry, tells the state machine to return to its initial state; Act and OnActionEnd do
 * nothing.
 */
using UnityEngine;

[CreateAssetMenu (menuName = "EnemiesArchitecture/Actions/ReturnToInitialStateAction")]
public class ReturnToInitialStateAction : EnemyAI.Action
{
    public override void OnActionStart(StateMachine stateMachine)
    {
        stateMachine.ReturnToInitialState();
    }

    public override void Act(StateMachine stateMachine)
    {
    }

    public override void OnActionEnd(StateMachine stateMachine)
    {
    }
}
