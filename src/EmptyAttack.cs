/*
 * An attack spec whose three phases all do nothing, so selecting it leaves the entity's attack
 * components untouched.
 */
using UnityEngine;

public class EmptyAttack : EntityAttackSpec
{
    public override void Preactivate(EntityManager entityManager)
    {

    }

    public override void BeginAttack(EntityManager entityManager)
    {

    }

    public override void EndAttack(EntityManager entityManager)
    {
 
    }


}
