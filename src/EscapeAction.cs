/*
 * Each tick steers the enemy, through navmesh pathfinding, toward a point five units directly away
 * from its target; all movement stops when the action ends.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "EnemiesArchitecture/Actions/EscapeAction")]
public class EscapeAction : EnemyAI.Action {

	private Transform startTransform;
	public float multiplyBy = 2f;

	public override void OnActionStart(StateMachine stateMachine) {

	}

	public override void Act(StateMachine stateMachine) {
		Escape(stateMachine);
	}

	private void Escape(StateMachine stateMachine) {
		if (stateMachine._runtimeInfo._target == null) {
			return;
		}

		float delta_z = stateMachine.transform.position.z - stateMachine._runtimeInfo._target.position.z;
		float delta_x = stateMachine.transform.position.x - stateMachine._runtimeInfo._target.position.x;

		// The away vector is normalized, so the point lies five units off unless the enemy and
		// target coincide. For example, an enemy at (0,0,0) and a target at (3,0,4) give
		// (-6,0,-8), then (-0.6,0,-0.8), then (-3,0,-4).
		Vector3 finalPosition = stateMachine.transform.position + ((stateMachine.transform.position - stateMachine._runtimeInfo._target.position) * multiplyBy).normalized * 5f;
		stateMachine.EnemyManager._EntityNavMeshManager.SetEntityDestination(finalPosition);

		// Animation gets the away-from-target offset, the escape direction.
		stateMachine.EnemyManager.EntityAnimation.MovementAnimation(delta_x, delta_z);
	}

	public override void OnActionEnd(StateMachine stateMachine) {
		stateMachine.EnemyManager._EntityNavMeshManager.StopPathFinding();
		stateMachine.EnemyManager.EntityAnimation.MovementAnimation(0f, 0f);
		stateMachine.EnemyManager.EntityMovement.StopMovement();
	}
}
