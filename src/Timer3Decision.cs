/*
 * Follows the DelayDecision pattern on a third timer. Entry starts it with EnemyStats.Timer3Delay,
 * and Decide returns true once its passed flag is set, resetting the timer in that same call.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "EnemiesArchitecture/Decisions/Timer3Decision")]
public class Timer3Decision : Decision
{

    public override bool Decide(StateMachine stateMachine)
    {
        bool _timePassed = VerifyTime(stateMachine);
        return _timePassed;
    }

    public override void OnEnterDecision(StateMachine stateMachine)
    {
        stateMachine._runtimeInfo.StartTimer3(stateMachine.EnemyManager.EnemyStats.Timer3Delay);
    }

    private bool VerifyTime(StateMachine stateMachine)
    {
        if (stateMachine._runtimeInfo._Timer3Passed)
        {
            stateMachine._runtimeInfo.ResetTimer3();
            return true;
        }

        return false;
    }
}
