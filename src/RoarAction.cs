/*
 * Plays the roar animation once on entry when the enemy has an animation component; otherwise the
 * action does nothing.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "EnemiesArchitecture/Actions/RoarAction")]
public class RoarAction : EnemyAI.Action
{
    public override void OnActionStart(StateMachine stateMachine)
    {
        if (stateMachine.EnemyManager.EntityAnimation != null)
        {
            stateMachine.EnemyManager.EntityAnimation.RoarAnimation();
        }
    }

    public override void Act(StateMachine stateMachine)
    {

    }

    public override void OnActionEnd(StateMachine stateMachine)
    {

    }
}
