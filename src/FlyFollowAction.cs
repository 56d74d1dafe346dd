/*
 * Slides the enemy toward its target on the horizontal plane while its mesh is hidden.
 * OnActionStart shows the PlayerHeightCorrection child and hides the renderer, Act moves the
 * position each step, and OnActionEnd shows the renderer again.
 */
using UnityEngine;

[CreateAssetMenu (menuName = "EnemiesArchitecture/Actions/FlyFollowAction")]
public class FlyFollowAction : EnemyAI.Action
{

    public float Speed;

    private Transform target;
    private Vector3 targetPosition;

    public override void OnActionStart(StateMachine stateMachine)
    {
        // Passing true lets the search find the child even while inactive, so it can be switched
        // on here.
        var playerCollider = stateMachine.EnemyManager.GetComponentInChildren<PlayerHeightCorrection>(true).gameObject;
        playerCollider.SetActive(true);

        stateMachine.EnemyManager.EntityMaterialManager.SetActiveMeshRenderer(false);
    }

    public override void Act(StateMachine stateMachine)
    {
        // Read on each call: this asset is shared by every enemy that uses it.
        target = stateMachine.EnemyManager._RuntimeAIInformation._target;

        // The target's x and z are used with the enemy's own height, so the move never changes
        // altitude.
        targetPosition = new Vector3(target.position.x, stateMachine.EnemyManager.transform.position.y, target.position.z);

        // Lerp closes a fixed fraction of the remaining gap each call: with Speed 5 and a 0.02
        // step, a tenth of the distance, slowing as the enemy nears.
        stateMachine.EnemyManager.transform.position = Vector3.Lerp(stateMachine.EnemyManager.transform.position, targetPosition, Speed * Time.fixedDeltaTime);
    }

    public override void OnActionEnd(StateMachine stateMachine)
    {
        stateMachine.EnemyManager.EntityMaterialManager.SetActiveMeshRenderer(true);
    }
}
