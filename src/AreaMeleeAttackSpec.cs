/*
 * Attack asset that forwards all three phases to the owner's `AreaMeleeAttack`: preactivation
 * shows the area indicator, begin enables the hit, end disables it. Each phase only logs and skips
 * when the owner has no such component, so any phase can be called on an owner without it.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Attacks/AreaMeleeAttackSpec")]
public class AreaMeleeAttackSpec : EntityAttackSpec
{
    public override void Preactivate(EntityManager entityManager)
    {
        if(entityManager.EntityAttacks.AreaMeleeAttack != null)
        {
            entityManager.EntityAttacks.AreaMeleeAttack.PreactivateAttack();
        }
        else
        {
            Debug.Log("There is no _AreaMeleeAttack");
        }
    }

    public override void BeginAttack(EntityManager entityManager)
    {
        
        if (entityManager.EntityAttacks.AreaMeleeAttack != null)
        {
            entityManager.EntityAttacks.AreaMeleeAttack.BeginAttack();
        }
        else
        {
            Debug.Log("There is no _AreaMeleeAttack");
        }
    }

    public override void EndAttack(EntityManager entityManager)
    {

        if (entityManager.EntityAttacks.AreaMeleeAttack != null)
        {

            entityManager.EntityAttacks.AreaMeleeAttack.EndAttack();
        }
        else
        {
            Debug.Log("There is no _AreaMeleeAttack");
        }
    }
}
