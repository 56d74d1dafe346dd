/*
 * An asset from the Attacks menu that leaves the shot to the entity's WindAttack: with none
 * attached, BeginAttack only logs and EndAttack skips, and Preactivate is empty.
 */
using UnityEngine;

// Passes this spec's prefabs and the caster's tag to the entity's WindAttack.
[CreateAssetMenu(menuName = "Attacks/WindAttackSpec")]
public class WindAttackSpec : EntityAttackSpec
{
    public GameObject _projectilePrefab;
    public GameObject _projectileFirePrefab;

    public override void Preactivate(EntityManager entityManager)
    {

    }

    public override void BeginAttack(EntityManager entityManager)
    {
        // The entity's tag, say "Player", becomes the projectile's ignore tag
        // "Player_IgnoreCollision".
        if (entityManager.EntityAttacks.WindAttack != null)
            entityManager.EntityAttacks.WindAttack.BeginAttack(entityManager, _projectileFirePrefab, _projectilePrefab, entityManager.tag);
        else
            Debug.Log("There is no _WindAttack Attached");
    }

    public override void EndAttack(EntityManager entityManager)
    {
        if (entityManager.EntityAttacks.WindAttack != null)
            entityManager.EntityAttacks.WindAttack.EndAttack();
    }
}
