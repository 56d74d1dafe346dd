/*
 * An asset that forwards an entity's preactivate, begin and end phases, without arguments, to its
 * FrostTrailAttack component.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Attacks/FrostTrailAttackSpec")]
public class FrostTrailAttackSpec : EntityAttackSpec
{
    public override void Preactivate(EntityManager entityManager)
    {
        // A missing component is skipped silently here; BeginAttack and EndAttack log a message in
        // that case.
        if(entityManager.EntityAttacks.FrostTrailAttack != null)
            entityManager.EntityAttacks.FrostTrailAttack.Preactivate();
    }

    public override void BeginAttack(EntityManager entityManager)
    {
        if(entityManager.EntityAttacks.FrostTrailAttack != null)
            entityManager.EntityAttacks.FrostTrailAttack.BeginAttack();
        else
            Debug.Log("There is no _FrostTrailAttack");
    }

    public override void EndAttack(EntityManager entityManager)
    {
        if(entityManager.EntityAttacks.FrostTrailAttack != null)
            entityManager.EntityAttacks.FrostTrailAttack.EndAttack();
        else
            Debug.Log("There is no _FrostTrailAttack");
    }
}
