/*
 * Attack asset that forwards all three phases to the owner's `ConeRandomAttack`, passing the owner
 * only on begin. When the component is absent, `Preactivate` skips silently, while begin and end
 * log a message.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Attacks/ConeRandomAttackSpec")]
public class ConeRandomAttackSpec : EntityAttackSpec
{
    public override void Preactivate(EntityManager entityManager)
    {
        
        if (entityManager.EntityAttacks.ConeRandomAttack != null)
        {
            entityManager.EntityAttacks.ConeRandomAttack.Preactivate();
        }
    }

    public override void BeginAttack(EntityManager entityManager)
    {
        
        if (entityManager.EntityAttacks.ConeRandomAttack != null)
        {
            entityManager.EntityAttacks.ConeRandomAttack.BeginAttack(entityManager);
        }
        else
        {
            Debug.Log("There is no ConeRandomAttackSpec");
        }
    }

    public override void EndAttack(EntityManager entityManager)
    {
        
        if (entityManager.EntityAttacks.ConeRandomAttack != null)
        {
            entityManager.EntityAttacks.ConeRandomAttack.EndAttack();
        }
        else
        {
            Debug.Log("There is no ConeRandomAttackSpec");
        }
    }
}
