/*
 * Follows the DelayDecision pattern on the special timer. Entry starts it with
 * EnemyStats.AttackSpecialDelay, and Decide returns true once its passed flag is set, resetting
 * the timer in that same call.
 */
using UnityEngine;

[CreateAssetMenu (menuName = "EnemiesArchitecture/Decisions/SpecialDelayDecision")]
public class SpecialDelayDecision : Decision
{

    public override bool Decide(StateMachine stateMachine)
    {
        bool _timePassed = VerifyTime(stateMachine);
        return _timePassed;
    }

    public override void OnEnterDecision(StateMachine stateMachine)
    {
        stateMachine._runtimeInfo.StartSpecialTimer(stateMachine.EnemyManager.EnemyStats.AttackSpecialDelay);
    }

    private bool VerifyTime(StateMachine stateMachine)
    {
        if (stateMachine._runtimeInfo._specialTimerPassed)
        {
            stateMachine._runtimeInfo.ResetSpecialTimer();
            return true;
        }

        return false;
    }
}
