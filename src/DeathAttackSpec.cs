/*
 * Attack asset that forwards its projectile prefabs and the owner's tag to the owner's
 * `DeathAttack` on begin. Only begin logs when the component is absent; end skips silently.
 * `Preactivate` does nothing.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Attacks/DeathAttackSpec")]
public class DeathAttackSpec : EntityAttackSpec
{
    public GameObject _projectilePrefab;
    public GameObject _projectileFirePrefab;


    public override void BeginAttack(EntityManager entityManager)
    {
        if (entityManager.EntityAttacks.DeathAttack != null)
        {
            entityManager.EntityAttacks.DeathAttack.BeginAttack(entityManager, _projectileFirePrefab, _projectilePrefab, entityManager.tag);
        }
        else
        {
            Debug.Log("There is no _deathAttack Attached");
        }
    }

    public override void EndAttack(EntityManager entityManager)
    {
        
        if (entityManager.EntityAttacks.DeathAttack != null)
        {
            entityManager.EntityAttacks.DeathAttack.EndAttack();
        }
        
    }

    public override void Preactivate(EntityManager entityManager)
    {
        
    }
}
