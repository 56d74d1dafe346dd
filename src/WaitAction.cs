/*
 * Every hook is empty, so the enemy takes no action from this asset while its state runs.
 */
using UnityEngine;

[CreateAssetMenu (menuName = "EnemiesArchitecture/Actions/WaitAction")]
public class WaitAction : EnemyAI.Action
{


    public override void OnActionStart(StateMachine stateMachine)
    {
    }

    public override void Act(StateMachine stateMachine)
    {
    }


    public override void OnActionEnd(StateMachine stateMachine)
    {
    }
}
