/*
 * An asset that hands an entity's begin and end attack phases to its DoubleLaserSwordAttack
 * component, giving it the EntityManager on begin; it has no preactivation step.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Attacks/DoubleLaserSwordAttack")]
public class DoubleLaserSwordAttackSpec : EntityAttackSpec
{
    public override void Preactivate(EntityManager entityManager)
    {
      
    }

    public override void BeginAttack(EntityManager entityManager)
    {
        if (entityManager.EntityAttacks.DoubleLaserSwordAttack != null)
            entityManager.EntityAttacks.DoubleLaserSwordAttack.BeginAttack(entityManager);
        else
            Debug.Log("There is no _DoubleLaserSwordAttack Attached");
    }

    public override void EndAttack(EntityManager entityManager)
    {
        // Without the component, the end phase does nothing and logs nothing.
        if (entityManager.EntityAttacks.DoubleLaserSwordAttack != null)
            entityManager.EntityAttacks.DoubleLaserSwordAttack.EndAttack();  
    }
}
