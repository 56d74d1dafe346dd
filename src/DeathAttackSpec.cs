using UnityEngine;

/// <summary>
/// Fires the death projectiles using the caster's tag.
/// </summary>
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

    /// <summary>
    /// Unlike BeginAttack, there is no null check for the component.
    /// </summary>
    public override void EndAttack(EntityManager entityManager)
    {
        
        entityManager.EntityAttacks.DeathAttack.EndAttack();
        
    }

    public override void Preactivate(EntityManager entityManager)
    {
        
    }
}
