/*
 * Attack asset that forwards `Preactivate`, `BeginAttack` and `EndAttack` unchanged to the owner's
 * `BasicSpecialAttack` component. No arguments are passed on. When that component is absent, each
 * phase logs a message and does nothing else, so missing wiring shows up in the log rather than as
 * an exception.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Attacks/BasicSpecialAttackSpec")]
public class BasicSpecialAttackSpec : EntityAttackSpec
{

    public override void Preactivate(EntityManager entityManager)
    {
        if (entityManager.EntityAttacks.BasicSpecialAttack != null)
        {
            entityManager.EntityAttacks.BasicSpecialAttack.Preactivate();
        }
        else
        {
            Debug.Log("There is no _BasicSpecialAttack");
        }
    }

    public override void BeginAttack(EntityManager entityManager)
    {

        if (entityManager.EntityAttacks.BasicSpecialAttack != null)
        {
            entityManager.EntityAttacks.BasicSpecialAttack.BeginAttack();
        }
        else
        {
            Debug.Log("There is no _BasicSpecialAttack");
        }
    }

    public override void EndAttack(EntityManager entityManager)
    {

        if (entityManager.EntityAttacks.BasicSpecialAttack != null)
        {
            entityManager.EntityAttacks.BasicSpecialAttack.EndAttack();
        }
        else
        {
            Debug.Log("There is no _BasicSpecialAttack");
        }
    }
}
