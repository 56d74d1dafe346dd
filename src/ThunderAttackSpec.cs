/*
 * An asset from the Attacks menu that hands the shot to the entity's ThunderAttack: if there is
 * none, BeginAttack only logs and EndAttack does nothing, and Preactivate is empty.
 */
using UnityEngine;

// Passes this spec's prefabs and the caster's tag to the entity's ThunderAttack.
[CreateAssetMenu(menuName = "Attacks/ThunderAttackSpec")]
public class ThunderAttackSpec : EntityAttackSpec
{
    public GameObject _projectilePrefab;
    public GameObject _projectileFirePrefab;

    public override void Preactivate(EntityManager entityManager)
    {

    }

    public override void BeginAttack(EntityManager entityManager)
    {
        // The entity's tag, say "Player", becomes the thunder shot's ignore tag
        // "Player_IgnoreCollision".
        if (entityManager.EntityAttacks.ThunderAttack != null)
            entityManager.EntityAttacks.ThunderAttack.BeginAttack(entityManager, _projectileFirePrefab, _projectilePrefab, entityManager.tag);
        else
            Debug.Log("There is no _ThunderAttack Attached");
    }

    public override void EndAttack(EntityManager entityManager)
    {
        if (entityManager.EntityAttacks.ThunderAttack != null)
            entityManager.EntityAttacks.ThunderAttack.EndAttack();
    }
}
