/*
 * Holds an attack for the life of the state. Entry stores the configured spec on the enemy manager
 * and starts either a holding animation or the attack itself. Exit releases the hold, ends the
 * attack and clears the spec.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "EnemiesArchitecture/Actions/HoldAttackAction")]
public class HoldAttackAction : EnemyAI.Action
{
    public EntityAttackSpec attackToPerform;
    public AttackAnimationType AnimationToPerform = AttackAnimationType.Attack;

    public override void OnActionStart(StateMachine stateMachine)
    {
        // Storing the spec on the manager is what lets OnActionEnd end this same attack later.
        stateMachine.EnemyManager.EntityAttackSpec = attackToPerform;

        if(stateMachine.EnemyManager.EntityAnimation != null)
        {
            // When AnimationToPerform is None, the attack begins directly instead of through a
            // holding animation; with no animation component, neither starts.
            if (AnimationToPerform.ToString() != "None")
            {
                stateMachine.EnemyManager.EntityAnimation.HoldingAnimation(AnimationToPerform);
            }

            else
            {
                stateMachine.EnemyManager.EntityAttackSpec.BeginAttack(stateMachine.EnemyManager);
            }
        }
    }

    public override void Act(StateMachine stateMachine)
    {
        Attack(stateMachine);
    }

    private void Attack(StateMachine stateMachine)
    {
    }

    public override void OnActionEnd(StateMachine stateMachine)
    {
        if (stateMachine.EnemyManager.EntityAnimation != null)
        {
            stateMachine.EnemyManager.EntityAnimation.ReleaseHoldingAttackAnimation();
        }
        // EndAttack runs even without an animation component, and clearing the spec afterwards
        // leaves the manager with no attack assigned.
        stateMachine.EnemyManager.EntityAttackSpec.EndAttack(stateMachine.EnemyManager);
        stateMachine.EnemyManager.EntityAttackSpec = null;
    }
}
