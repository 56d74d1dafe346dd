/*
 * Attack asset holding the arcane prefabs. It forwards begin and end to the owner's `ArcaneAttack`
 * component and passes the owner's tag as the tag the projectiles ignore. `BeginAttack` only logs
 * when the component is absent, `EndAttack` then does nothing, and `Preactivate` has no effect.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Attacks/ArcaneAttackSpec")]
public class ArcaneAttackSpec : EntityAttackSpec
{
    public GameObject _projectilePrefab;
    public GameObject _projectileFirePrefab;
    public GameObject _summonPrefab;
    
    public override void BeginAttack(EntityManager entityManager)
    {
        if(entityManager.EntityAttacks.ArcaneAttack != null)
        {
            entityManager.EntityAttacks.ArcaneAttack.BeginAttack(entityManager, _projectileFirePrefab, _projectilePrefab, _summonPrefab, entityManager.tag);
        }
        else
        {
            Debug.Log("There is no _ArcaneAttack Attached");
        }
    }

    public override void EndAttack(EntityManager entityManager)
    {
        if (entityManager.EntityAttacks.ArcaneAttack != null)
        {
            entityManager.EntityAttacks.ArcaneAttack.EndAttack();
        }
    }

    public override void Preactivate(EntityManager entityManager)
    {
        
    }
}
