/*
 * Plays the enemy's awake animation once when the action starts, if the enemy has an animation
 * component; ticking and ending do nothing.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "EnemiesArchitecture/Actions/AwakeAction")]
public class AwakeAction : EnemyAI.Action {
	public override void OnActionStart(StateMachine stateMachine) {
		if (stateMachine.EnemyManager.EntityAnimation != null) {
			stateMachine.EnemyManager.EntityAnimation.AwakeAnimation();
		}
	}

	public override void Act(StateMachine stateMachine) {
		
	}

	public override void OnActionEnd(StateMachine stateMachine) {

	}
}
