/*
 * An asset that drives every laser in the entity's LaserHellAttack collection, beginning each with
 * the EntityManager and ending each in turn.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Attacks/LaserHellAttackSpec")]

public class LaserHellAttackSpec : EntityAttackSpec
{
    public override void Preactivate(EntityManager entityManager)
    {
        
    }

    public override void BeginAttack(EntityManager entityManager)
    {
        // When the first entry is set, every entry is begun; otherwise a message is logged and
        // none are.
        if(entityManager.EntityAttacks.LaserHellAttack[0] != null)
            foreach (var attack in entityManager.EntityAttacks.LaserHellAttack)
            {
                attack.BeginAttack(entityManager);
            }
        else
            Debug.Log("There is no _LaserHellAttack Attached");
    }

    public override void EndAttack(EntityManager entityManager)
    {
        foreach (var attack in entityManager.EntityAttacks.LaserHellAttack)
        {
            attack.EndAttack();
        }
    }
}
