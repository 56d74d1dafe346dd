/*
 * Attack asset that forwards the prefabs, `Angle` and `Delay` to the owner's `BurstShotsAttack`.
 * The ignore tag passed is always "Enemy", not the owner's tag. `Preactivate` does nothing, and
 * `EndAttack` skips silently when the component is absent.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Attacks/BurstShotsAttack")]
public class BurstShotsAttackSpec : EntityAttackSpec
{
    public GameObject ProjectileFirePrefab;
    public GameObject ProjectilePrefab;
    public float Angle;
    public float Delay;
    public override void Preactivate(EntityManager entityManager)
    {
       
    }

    public override void BeginAttack(EntityManager entityManager)
    {
        
        if (entityManager.EntityAttacks.BurstShotsAttack != null)
        {
            entityManager.EntityAttacks.BurstShotsAttack.BeginAttack(entityManager, ProjectileFirePrefab, ProjectilePrefab, "Enemy", Angle,Delay);
        }
        else
        {
            Debug.Log("There is no _BurstShotsAttack Attached");
        }
    }

    public override void EndAttack(EntityManager entityManager)
    {

        if (entityManager.EntityAttacks.BurstShotsAttack != null)
        {
            entityManager.EntityAttacks.BurstShotsAttack.EndAttack();
        }
    }
}
