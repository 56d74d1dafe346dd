/*
 * Stuns the enemy: entry disables its nav mesh and shows the thunder mesh effect, and exit
 * reverses both.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "EnemiesArchitecture/Actions/StunAction")]
public class StunAction : EnemyAI.Action
{
    public override void OnActionStart(StateMachine stateMachine)
    {
        stateMachine.EnemyManager.EntityNavMesh.enabled = false;
        stateMachine.EnemyManager.EntityMeshEffects.SetupEffect(MeshEffectType.Thunder);
    }

    public override void Act(StateMachine stateMachine)
    {

    }

    public override void OnActionEnd(StateMachine stateMachine)
    {
        // When the enemy's GameObject is inactive on exit, the effect and the nav mesh are left as
        // they are.
        if (!stateMachine.gameObject.activeSelf)
            return;

        stateMachine.EnemyManager.EntityMeshEffects.DisableEffect(MeshEffectType.Thunder);
        stateMachine.EnemyManager.EntityNavMesh.enabled = true;
    }
}
