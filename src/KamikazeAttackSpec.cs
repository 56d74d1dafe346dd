/*
 * An asset whose only action is to trigger the entity's KamikazeAttack when the attack begins;
 * preactivate and end do nothing.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Attacks/KamikazeAttackSpec")]
public class KamikazeAttackSpec : EntityAttackSpec
{
    public override void Preactivate(EntityManager entityManager)
    {

    }

    public override void BeginAttack(EntityManager entityManager)
    {
        entityManager.EntityAttacks.KamikazeAttack.ActivateKamikaze();
    }

    public override void EndAttack(EntityManager entityManager)
    {
    }
}
