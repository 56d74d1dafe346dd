/*
 * Attack asset that throws the owner's bomb at the current target read from the owner's state
 * machine. The owner is cast to `EnemyManager` to reach that target. With `WithForecast`, the aim
 * point leads the target using its rigidbody velocity. `EndAttack` does nothing.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Attacks/BombAttackSpec")]
public class BombAttackSpec : EntityAttackSpec
{
    public GameObject _projectilePrefab;
    public bool WithForecast = true;
    public override void Preactivate(EntityManager entityManager)
    {
        if (entityManager.EntityAttacks.BombAttack != null)
            entityManager.EntityAttacks.BombAttack.Preactivate();
    }

    public override void BeginAttack(EntityManager entityManager)
    {

        if (entityManager.EntityAttacks.BombAttack != null)
        {
            Vector3 targetPosition = (entityManager as EnemyManager)._StateMachine._runtimeInfo._target.transform.position;
            if (WithForecast)
            {
                // Dividing velocity by 1.5 aims where the target would be after about 0.67 s.
                // Example: a target moving 6 units/s along x is aimed 4 units ahead.
                targetPosition += (entityManager as EnemyManager)._StateMachine._runtimeInfo._target.GetComponent<Rigidbody>().velocity / 1.5f;
            }
            entityManager.EntityAttacks.BombAttack.BeginAttack(entityManager, _projectilePrefab, targetPosition, entityManager.tag);
        }
        else
        {
            Debug.Log("There is no _BombAttack");
        }
    }

    public override void EndAttack(EntityManager entityManager)
    {

    }
}
