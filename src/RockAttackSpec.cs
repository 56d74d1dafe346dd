/*
 * An asset from the Attacks menu whose shooting is done by the entity's RockAttack: without one,
 * BeginAttack just logs and EndAttack skips, and Preactivate is empty.
 */
using UnityEngine;

// Passes this spec's prefabs and the caster's tag to the entity's RockAttack.
[CreateAssetMenu(menuName = "Attacks/RockAttackSpec")]
public class RockAttackSpec : EntityAttackSpec
{
    public GameObject _projectilePrefab;
    public GameObject _projectileFirePrefab;

    public override void Preactivate(EntityManager entityManager)
    {

    }

    public override void BeginAttack(EntityManager entityManager)
    {
        // A tag such as "Enemy" ends up as the ignore tag "Enemy_IgnoreCollision" on the spawned
        // rock.
        if (entityManager.EntityAttacks.RockAttack != null)
            entityManager.EntityAttacks.RockAttack.BeginAttack(entityManager, _projectileFirePrefab, _projectilePrefab, entityManager.tag);
        else
            Debug.Log("There is no _RockAttack Attached");
    }

    public override void EndAttack(EntityManager entityManager)
    {
        if (entityManager.EntityAttacks.RockAttack != null)
            entityManager.EntityAttacks.RockAttack.EndAttack();
    }
}
