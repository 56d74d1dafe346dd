/*
 * True while the boss stun manager's BossStunedAnimation flag is set, read fresh on every Decide
 * call; OnEnterDecision does nothing.
 */
using UnityEngine;

[CreateAssetMenu (menuName = "EnemiesArchitecture/Decisions/BossStunedDecision")]
public class BossStunedDecision : Decision
{
    public override bool Decide(StateMachine stateMachine)
    {
        bool _stum = VerifyStum(stateMachine);
        return _stum;
    }

    private bool VerifyStum(StateMachine stateMachine)
    {
        // The as cast gives null for a non-boss manager, so this asset only suits a BossManager's
        // state machine.
        BossManager bManager = (stateMachine.EnemyManager as BossManager);

        return bManager._BossStumManager.BossStunedAnimation;
    }

    public override void OnEnterDecision(StateMachine stateMachine)
    {

    }
}
