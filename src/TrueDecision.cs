/*
 * Always returns true and does nothing on entry, so it holds on its first evaluation.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "EnemiesArchitecture/Decisions/TrueDecision")]
public class TrueDecision : Decision
{
    public override bool Decide(StateMachine stateMachine)
    {
        return true;
    }

    public override void OnEnterDecision(StateMachine stateMachine)
    {
    }
}
