/*
 * True while the boss's weapon manager reports a weapon in hand; the as cast means only a
 * BossManager's state machine can use it.
 */
using UnityEngine;

[CreateAssetMenu (menuName = "EnemiesArchitecture/Decisions/HasWeaponInHandDecision")]
public class HasWeaponInHandDecision : Decision
{
    public override bool Decide(StateMachine stateMachine)
    {
        BossManager bManager = (stateMachine.EnemyManager as BossManager);
        if (bManager._GilgameshWeaponManager.CurrentWeaponInHand != null)
        {
            return true;
        }
        return false;
    }

    public override void OnEnterDecision(StateMachine stateMachine)
    {
    }
}
