/*
 * Waits out the enemy's AttackDelay. Entry starts the runtime attack timer, and Decide returns
 * true once its passed flag is set, resetting the timer in that same call.
 */
using UnityEngine;

[CreateAssetMenu (menuName = "EnemiesArchitecture/Decisions/DelayDecision")]
public class DelayDecision : Decision
{

    public override bool Decide(StateMachine stateMachine)
    {
        bool _timePassed = VerifyTime(stateMachine);
        return _timePassed;
    }

    public override void OnEnterDecision(StateMachine stateMachine)
    {
        stateMachine._runtimeInfo.StartAttackTimer(stateMachine.EnemyManager.EnemyStats.AttackDelay);
    }

    private bool VerifyTime(StateMachine stateMachine)
    {
        // The reset and the true result happen together, so the caller sees true on the call that
        // consumes the elapsed timer.
        if (stateMachine._runtimeInfo._attackTimerPassed)
        {
            stateMachine._runtimeInfo.ResetAttackTimer();
            return true;
        }

        return false;
    }
}
