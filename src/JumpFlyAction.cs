/*
 * On entry, disables the nav mesh agent, plays the configured attack animation, starts the runtime
 * info's jump-fly coroutine with ClimbVelocity and raises the OnFlyAction event; Act and
 * OnActionEnd do nothing.
 */
using UnityEngine;


[CreateAssetMenu (menuName = "EnemiesArchitecture/Actions/JumpFlyAction")]
public class JumpFlyAction : EnemyAI.Action
{
    public AttackAnimationType animation;
    public float ClimbVelocity;


    public override void OnActionStart(StateMachine stateMachine)
    {

        stateMachine.EnemyManager._EntityNavMeshManager.SetNavMeshAgentActive(false);

        stateMachine.EnemyManager.EntityAnimation.AttackAnimation(animation);

        stateMachine.EnemyManager._RuntimeAIInformation.StartJumpFlyCoroutine(ClimbVelocity);

        Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.OnFlyAction);
    }

    public override void Act(StateMachine stateMachine)
    {
    }

    public override void OnActionEnd(StateMachine stateMachine)
    {
    }
}
