/*
 * A menu-creatable spec that starts and stops an entity's NormedorAttack component, logging on
 * begin when the component is missing and doing nothing on preactivate.
 */
using UnityEngine;

/// <summary>
/// Holds projectile prefabs and passes them, with the entity's tag, to NormedorAttack.
/// </summary>
[CreateAssetMenu(menuName = "Attacks/NormedorAttack")]
public class NormedorAttackSpec : EntityAttackSpec
{
    public GameObject _projectilePrefab;
    public GameObject _projectileFirePrefab;

    public override void Preactivate(EntityManager entityManager)
    {

    }

    public override void BeginAttack(EntityManager entityManager)
    {
        // The fire prefab goes ahead of the projectile prefab here, the reverse of the field
        // declaration order.
        if(entityManager.EntityAttacks.NormedorAttack != null)
            entityManager.EntityAttacks.NormedorAttack.BeginAttack(entityManager, _projectileFirePrefab, _projectilePrefab, entityManager.tag);
        else
            Debug.Log("There is no _NormedorAttack Attached");
    }

    public override void EndAttack(EntityManager entityManager)
    {
        if (entityManager.EntityAttacks.NormedorAttack != null)
            entityManager.EntityAttacks.NormedorAttack.EndAttack();
    }
}
