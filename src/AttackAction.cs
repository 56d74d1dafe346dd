/*
 * Each tick hands the configured attack spec to the enemy and starts it, either at once or through
 * an attack animation.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "EnemiesArchitecture/Actions/AttackAction")]
public class AttackAction : EnemyAI.Action {
	public EntityAttackSpec attackToPerform;
	public AttackAnimationType AnimationToPerform = AttackAnimationType.Attack;


	public override void OnActionStart(StateMachine stateMachine) {

	}

	public override void Act(StateMachine stateMachine) {
		Attack(stateMachine);
	}

	private void Attack(StateMachine stateMachine) {
		// The spec is assigned even when the enemy has no animation component, but the attack
		// begins only when one exists.
		stateMachine.EnemyManager.EntityAttackSpec = attackToPerform;

		if (stateMachine.EnemyManager.EntityAnimation != null) {
			if (stateMachine.EnemyManager.EntityAttackSpec._animationBased) {
				stateMachine.EnemyManager.EntityAttackSpec.Preactivate(stateMachine.EnemyManager);


				// Animation-based attacks are preactivated first; the enum name None means there
				// is no animation to drive, so the attack begins directly.
				if (AnimationToPerform.ToString() != "None") {
					stateMachine.EnemyManager.EntityAnimation.AttackAnimation(AnimationToPerform);
				}
				else {
					stateMachine.EnemyManager.EntityAttackSpec.BeginAttack(stateMachine.EnemyManager);
				}
			}
			else {
				stateMachine.EnemyManager.EntityAttackSpec.BeginAttack(stateMachine.EnemyManager);
			}
		}
	}

	public override void OnActionEnd(StateMachine stateMachine) {

	}
}
