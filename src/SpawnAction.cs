/*
 * Act routes each step to the private Spawn method; OnActionStart and OnActionEnd take no action.
 */
using UnityEngine;

[CreateAssetMenu (menuName = "EnemiesArchitecture/Actions/SpawnAction")]
public class SpawnAction : EnemyAI.Action
{
    public override void OnActionStart(StateMachine stateMachine)
    {
    }

    public override void Act(StateMachine stateMachine)
    {
        Spawn(stateMachine);
    }

    private void Spawn(StateMachine stateMachine)
    {

    }

    public override void OnActionEnd(StateMachine stateMachine)
    {
    }
}
