/*
 * For the action's duration, replaces pathfinding with direct movement at the enemy's charge
 * speed. It stops navigation and movement on both entry and exit, and enables height adjustment
 * only while charging.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "EnemiesArchitecture/Actions/ChargeAction")]
public class ChargeAction : EnemyAI.Action {
	public bool ChargeForward = true;

	public override void OnActionStart(StateMachine stateMachine) {
		stateMachine.EnemyManager._EntityNavMeshManager.StopPathFinding();
		stateMachine.EnemyManager.EntityAnimation.MovementAnimation(0f, 0f);
		stateMachine.EnemyManager.EntityMovement.StopMovement();

		stateMachine._runtimeInfo.ToggleHeightAdjust(true);
	}

	public override void Act(StateMachine stateMachine) {
		Charge(stateMachine);				
	}

	private void Charge(StateMachine stateMachine) {
		// With no target, the enemy stays still and the run animation is not set.
		if (stateMachine._runtimeInfo._target == null) {
			return;
		}

		// A forward charge follows the enemy's current facing. Otherwise the raw offset to the
		// target is used and recomputed each tick: an enemy at (0,0,0) and a target at (3,0,4)
		// give Move(3, 4, ChargeSpeed).
		if (ChargeForward) {
			stateMachine.EnemyManager.EntityMovement.Move(stateMachine.transform.forward.x, stateMachine.transform.forward.z, stateMachine.EnemyManager.EnemyStats.ChargeSpeed);
		}
		else {
			Vector3 movementDirection = stateMachine._runtimeInfo._target.transform.position;
			movementDirection -= stateMachine.transform.position;

			stateMachine.EnemyManager.EntityMovement.Move(movementDirection.x, movementDirection.z, stateMachine.EnemyManager.EnemyStats.ChargeSpeed);
		}
		stateMachine.EnemyManager.EntityAnimation.MovementAnimation(1f, 1f);
	}

	public override void OnActionEnd(StateMachine stateMachine) {
		stateMachine.EnemyManager._EntityNavMeshManager.StopPathFinding();
		stateMachine.EnemyManager.EntityAnimation.MovementAnimation(0f, 0f);
		stateMachine.EnemyManager.EntityMovement.StopMovement();

		stateMachine._runtimeInfo.ToggleHeightAdjust(false);
	}
}
