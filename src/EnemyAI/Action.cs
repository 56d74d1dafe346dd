/*
 * Base asset for enemy behaviours, with start, per-tick act and end hooks, each given the owning
 * state machine.
 */
using UnityEngine;

namespace EnemyAI {
	public abstract class Action : ScriptableObject {
		public abstract void OnActionStart(StateMachine stateMachine);
		public abstract void Act(StateMachine stateMachine);
		public abstract void OnActionEnd(StateMachine stateMachine);
	}
}
