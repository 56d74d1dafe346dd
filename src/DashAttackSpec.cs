/*
 * Attack asset that forwards begin and end to the owner's `DashAttack` component, logging and
 * skipping when it is absent. `Preactivate` has no effect, so the dash starts directly on begin.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Attacks/DashAttackSpec")]
public class DashAttackSpec : EntityAttackSpec
{
    public override void Preactivate(EntityManager entityManager)
    {
    }

    public override void BeginAttack(EntityManager entityManager)
    {
        
        if (entityManager.EntityAttacks.DashAttack != null)
        {
            entityManager.EntityAttacks.DashAttack.BeginAttack();
        }
        else
        {
            Debug.Log("There is no _DashAttack");
        }
    }

    public override void EndAttack(EntityManager entityManager)
    {
        
        if (entityManager.EntityAttacks.DashAttack != null)
        {
            entityManager.EntityAttacks.DashAttack.EndAttack();
        }
        else
        {
            Debug.Log("There is no _DashAttack");
        }
    }
}
