/*
 * An asset that forwards an entity's attack phases to its FlyImpactAttack component, passing the
 * EntityManager only when beginning. A missing component is skipped, with a log message on begin
 * and end; preactivate passes no arguments and logs nothing.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Attacks/FlyImpactAttackSpec")]
public class FlyImpactAttackSpec : EntityAttackSpec
{
    public override void Preactivate(EntityManager entityManager)
    {
        if(entityManager.EntityAttacks.FlyImpactAttack != null)
            entityManager.EntityAttacks.FlyImpactAttack.Preactivate();
      
    }

    public override void BeginAttack(EntityManager entityManager)
    {
       
        if(entityManager.EntityAttacks.FlyImpactAttack != null)
            entityManager.EntityAttacks.FlyImpactAttack.BeginAttack(entityManager);
        else
            Debug.Log("There is no _FlyImpactAttack");
    }

    public override void EndAttack(EntityManager entityManager)
    {
        if(entityManager.EntityAttacks.FlyImpactAttack != null)
            entityManager.EntityAttacks.FlyImpactAttack.EndAttack();
        else
            Debug.Log("There is no _FlyImpactAttack");
    }
}
