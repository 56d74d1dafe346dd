/*
 * On entry, plays the weapon-change animation when the enemy has an animation component, then asks
 * the boss's weapon manager to change weapon; Act and OnActionEnd do nothing.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "EnemiesArchitecture/Actions/GilChangeWeaponAction")]
public class GilChangeWeaponAction : EnemyAI.Action
{
    public override void OnActionStart(StateMachine stateMachine)
    {
        if (stateMachine.EnemyManager.EntityAnimation != null)
        {
            stateMachine.EnemyManager.EntityAnimation.GilgameshChangeWeaponAnimation();
        }

        // The weapon change needs a BossManager, since the as cast yields null for any other
        // manager.
        BossManager bManager = (stateMachine.EnemyManager as BossManager);
        bManager._GilgameshWeaponManager.ChangeWeapon();
    }

    public override void Act(StateMachine stateMachine)
    {

    }

    public override void OnActionEnd(StateMachine stateMachine)
    {

    }
}
