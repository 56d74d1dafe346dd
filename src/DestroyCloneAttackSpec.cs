/*
 * An asset, made from the Attacks menu, that forwards an entity's attack phases to the
 * DestroyCloneAttack component reached through its EntityAttacks, passing no arguments on.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Attacks/DestroyCloneAttackSpec")]
public class DestroyCloneAttackSpec : EntityAttackSpec
{
    public override void Preactivate(EntityManager entityManager)
    {
        // A missing component is skipped silently here, while BeginAttack and EndAttack log a
        // message instead.
        if(entityManager.EntityAttacks.DestroyCloneAttack != null)
            entityManager.EntityAttacks.DestroyCloneAttack.Preactivate();
    }

    public override void BeginAttack(EntityManager entityManager)
    {
        if(entityManager.EntityAttacks.DestroyCloneAttack != null)
            entityManager.EntityAttacks.DestroyCloneAttack.BeginAttack();
        else
            Debug.Log("There is no _DestroyCloneAttack");
    }

    public override void EndAttack(EntityManager entityManager)
    {
        if(entityManager.EntityAttacks.DestroyCloneAttack != null)
            entityManager.EntityAttacks.DestroyCloneAttack.EndAttack();    
        else
            Debug.Log("There is no _MeleeAttack");
    }
}
