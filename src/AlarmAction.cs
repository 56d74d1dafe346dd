/*
 * When the action starts, it takes a pooled instance of the alarm prefab, looked up by the
 * prefab's name, and places it at the enemy's position; ticking and ending do nothing.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "EnemiesArchitecture/Actions/AlarmAction")]
public class AlarmAction : EnemyAI.Action {

	public GameObject AlarmPrefab;

	public override void OnActionStart(StateMachine stateMachine) {
		
		GameObject desiredSpawn = Singleton<ObjectPool>.Instance.GetPooledGameObject(AlarmPrefab.name);
		desiredSpawn.transform.position = stateMachine.transform.position;

	}

	public override void Act(StateMachine stateMachine) {
		
	}

	public override void OnActionEnd(StateMachine stateMachine) {

	}
}
