/*
 * Entry starts the runtime info's general timer with _timeToWait. Decide reports the timer's
 * passed flag, and unlike DelayDecision it never resets the timer.
 */
using UnityEngine;

[CreateAssetMenu (menuName = "EnemiesArchitecture/Decisions/TimeDecision")]
public class TimeDecision : Decision
{
    public float _timeToWait;

    public override bool Decide(StateMachine stateMachine)
    {
        bool _timePassed = VerifyTime(stateMachine);
        return _timePassed;
    }

    public override void OnEnterDecision(StateMachine stateMachine)
    {
        stateMachine._runtimeInfo.StartTimer(_timeToWait);
    }

    private bool VerifyTime(StateMachine stateMachine)
    {
        if (stateMachine._runtimeInfo._timerPassed)
        {
            return true;
        }

        return false;
    }
}
