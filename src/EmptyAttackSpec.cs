/*
 * A menu-creatable attack spec with empty preactivate, begin and end phases, so running it changes
 * nothing on the entity.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Attacks/EmptyAttack")]
public class EmptyAttackSpec : EntityAttackSpec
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
