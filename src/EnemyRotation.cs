/*
 * Turns an enemy gradually toward its AI target on the horizontal plane, at the SlowlyLookSpeed
 * read from the enemy's stats.
 */
using UnityEngine;

public class EnemyRotation : EntityRotation
{
    private float _slowlyLookSpeed;

    protected override void Awake()
    {
        base.Awake();

        _slowlyLookSpeed = (_entityManager.EntityStats as EnemyStats).SlowlyLookSpeed;
    }

    public void SlowlyLookAt()
    {
        Vector3 direction = _entityManager._RuntimeAIInformation._target.position - transform.position;
        // Zeroing y keeps the enemy upright. Each frame's turn is capped at speed × deltaTime
        // radians, so 2 rad/s at 60 fps turns about 0.033 rad per frame.
        direction.y = 0;

        float maxRadiansDelta = _slowlyLookSpeed * Time.deltaTime;
        Vector3 newDirection = Vector3.RotateTowards(transform.forward, direction, maxRadiansDelta, 0.0f);
        transform.rotation = Quaternion.LookRotation(newDirection);
    }
}
