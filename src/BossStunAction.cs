/*
 * Starts the stun animation on entry, then on each tick stops it once the boss stun manager's
 * BossStunedAnimation flag is false; the enemy must be a BossManager.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "EnemiesArchitecture/Actions/BossStunAction")]
public class BossStunAction : EnemyAI.Action {
	public override void OnActionStart(StateMachine stateMachine) {
		if (stateMachine.EnemyManager.EntityAnimation != null) {
			stateMachine.EnemyManager.EntityAnimation.StunedAnimation(true);
		}
	}

	public override void Act(StateMachine stateMachine) {
		BossManager manager = stateMachine.EnemyManager as BossManager;
		if (!manager._BossStumManager.BossStunedAnimation) {
			stateMachine.EnemyManager.EntityAnimation.StunedAnimation(false);
		}
	}

	public override void OnActionEnd(StateMachine stateMachine) {

	}
}
