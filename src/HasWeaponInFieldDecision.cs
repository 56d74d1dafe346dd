/*
 * True while the boss's weapon manager reports a weapon in the field, logging a message on each
 * call that finds one.
 */
using UnityEngine;

[CreateAssetMenu (menuName = "EnemiesArchitecture/Decisions/HasWeaponInFieldDecision")]
public class HasWeaponInFieldDecision : Decision
{
    public override bool Decide(StateMachine stateMachine)
    {
        // The as cast means this asset only suits a BossManager's state machine.
        BossManager bManager = (stateMachine.EnemyManager as BossManager);
        if (bManager._GilgameshWeaponManager.CurrentWeaponInField != null)
        {
            Debug.Log("HasWeaponInFieldDecision ");
            return true;
        }
        return false;
    }

    public override void OnEnterDecision(StateMachine stateMachine)
    {
    }
}
