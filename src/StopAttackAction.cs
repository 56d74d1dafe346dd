/*
 * On entry, ends the attack held in the manager's EntityAttackSpec; unlike HoldAttackAction's
 * exit, it leaves the spec assigned.
 */
using UnityEngine;

[CreateAssetMenu (menuName = "EnemiesArchitecture/Actions/StopAttackAction")]
public class StopAttackAction : EnemyAI.Action
{
    public override void OnActionStart(StateMachine stateMachine)
    {
        
        // EntityAttackSpec must be set when this state is entered, as it is used here without a
        // check.
        stateMachine.EnemyManager.EntityAttackSpec.EndAttack(stateMachine.EnemyManager);
        
    }

    public override void Act(StateMachine stateMachine)
    {
        
    }

    public override void OnActionEnd(StateMachine stateMachine)
    {

    }
}
