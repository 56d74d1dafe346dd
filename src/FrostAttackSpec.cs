/*
 * An asset that stores two projectile prefabs and, on begin, hands them with the entity's tag to
 * its FrostAttack component; end is forwarded without arguments, and preactivate does nothing.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Attacks/FrostAttackSpec")]
public class FrostAttackSpec : EntityAttackSpec
{
    public GameObject _projectilePrefab;
    public GameObject _projectileFirePrefab;

    public override void BeginAttack(EntityManager entityManager)
    {
        // The fire prefab goes before the projectile prefab here, the reverse of the field order.
        if(entityManager.EntityAttacks.FrostAttack != null)
            entityManager.EntityAttacks.FrostAttack.BeginAttack(entityManager,_projectileFirePrefab, _projectilePrefab, entityManager.tag);
        else
            Debug.Log("There is no _frostAttack Attached");
    }

    public override void EndAttack(EntityManager entityManager)
    {
        if(entityManager.EntityAttacks.FrostAttack != null)
            entityManager.EntityAttacks.FrostAttack.EndAttack();
    }

    public override void Preactivate(EntityManager entityManager)
    {

    }
}
