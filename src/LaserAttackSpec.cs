/*
 * An asset that passes an entity's begin phase, with its EntityManager, to the LaserAttack
 * component and forwards the end phase; it has no preactivation step.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Attacks/LaserAttackSpec")]
public class LaserAttackSpec : EntityAttackSpec
{
    public override void Preactivate(EntityManager entityManager)
    {
        
    }

    public override void BeginAttack(EntityManager entityManager)
    {
        if(entityManager.EntityAttacks.LaserAttack != null)
            entityManager.EntityAttacks.LaserAttack.BeginAttack(entityManager);
        else
            Debug.Log("There is no _LaserAttack Attached");
    }

    public override void EndAttack(EntityManager entityManager)
    {
        // Without the component, ending is a silent no-op, while beginning logs a message.
        if(entityManager.EntityAttacks.LaserAttack != null)
            entityManager.EntityAttacks.LaserAttack.EndAttack();
    }
}
