/*
 * An asset created from the Attacks menu that leaves the shooting to the entity's
 * ProjectileAttack: with none attached, BeginAttack only logs and EndAttack does nothing, and
 * Preactivate is empty.
 */
using UnityEngine;

// Passes this spec's prefabs and the caster's tag to the entity's ProjectileAttack.
[CreateAssetMenu(menuName = "Attacks/ProjectileAttackSpec")]
public class ProjectileAttackSpec : EntityAttackSpec
{
    public GameObject _projectilePrefab;
    public GameObject _projectileFirePrefab;

    public override void Preactivate(EntityManager entityManager)
    {

    }

    public override void BeginAttack(EntityManager entityManager)
    {
        // The entity's tag, say "Player", is what the projectile turns into its ignore tag
        // "Player_IgnoreCollision".
        if (entityManager.EntityAttacks.ProjectileAttack != null)
            entityManager.EntityAttacks.ProjectileAttack.BeginAttack(entityManager, _projectileFirePrefab, _projectilePrefab, entityManager.tag);
        else
            Debug.Log("There is no _ProjectileAttack Attached");
    }

    public override void EndAttack(EntityManager entityManager)
    {
        if (entityManager.EntityAttacks.ProjectileAttack != null)
            entityManager.EntityAttacks.ProjectileAttack.EndAttack();
    }
}
