/*
 * True when the direction to the target is more than _angleToOut degrees away from the enemy's
 * forward axis.
 */
using UnityEngine;

[CreateAssetMenu (menuName = "EnemiesArchitecture/Decisions/OutOfWayDecision")]
public class OutOfWayDecision : Decision
{
    public float _angleToOut;
    public Vector3 _aim;

    public override bool Decide(StateMachine stateMachine)
    {
        bool _outOfWay = VerifyWay(stateMachine);
        return _outOfWay;
    }

    private bool VerifyWay(StateMachine stateMachine)
    {

        // _aim lives on the shared asset and is overwritten on every call, so it holds only the
        // latest check.
        _aim = stateMachine._runtimeInfo._target.position - stateMachine.transform.position;
        _aim.Normalize();

        // Vector3.Angle spans 0 to 180; a target directly to the side gives 90, which exceeds an
        // _angleToOut of 60.
        float angle = Vector3.Angle(stateMachine.transform.forward, _aim);

        if (angle > _angleToOut)
        {
            return true;
        }

        return false;
    }

    public override void OnEnterDecision(StateMachine stateMachine)
    {
    }
}
