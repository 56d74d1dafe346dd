/*
 * Turret that each frame turns horizontally toward the nearest collider within 10 units on the
 * Enemy or EnemyThroughEnemy layers. Every `AttackDelay` seconds it fires a pooled projectile from
 * `ProjectileOrigin` that ignores player collisions. `LifeTime` counts down each frame, and the
 * object is destroyed once it reaches zero.
 */
using UnityEngine;

public class ArcaneSummon : MonoBehaviour
{
    public float LifeTime;
    public GameObject ProjectilePrefab;
    public Transform ProjectileOrigin;
    public float AttackDelay;
    float _attackTimer;
    Transform closerTarget;

    private void OnEnable()
    {
        // The timer restarts at the full delay, so the first shot comes `AttackDelay` seconds
        // after enabling.
        _attackTimer = AttackDelay;
        closerTarget = null;
    }

    private void Update()
    {
        LifeTime -= Time.deltaTime;

        if(LifeTime <= 0)
        {
            Destroy(gameObject);
        }

        LookAtCloserTarget();

        // Example: with `AttackDelay` 1, shots are attempted about once per second. A failed
        // attempt still consumes the interval.
        _attackTimer -= Time.deltaTime;
        if(_attackTimer <= 0)
        {
            _attackTimer = AttackDelay;
            Shoot();
        }
    }

    void LookAtCloserTarget()
    {
        // The radius of 10 is fixed, and the mask combines the two enemy layers.
        Collider[] possibleTargets = Physics.OverlapSphere(transform.position, 10, (1 << LayerMask.NameToLayer("Enemy") | 1 << LayerMask.NameToLayer("EnemyThroughEnemy")));

        closerTarget = null;
        float closerDistanece = 10000;

        for(int i=0; i< possibleTargets.Length; i++)
        {
            // Nearness is measured between transform positions, not collider surfaces.
            float distance = Vector3.Distance(possibleTargets[i].transform.position, transform.position);

            if(distance < closerDistanece)
            {
                closerDistanece = distance;
                closerTarget = possibleTargets[i].transform;
            }
        }

        if (closerTarget != null)
        {
            Vector3 facePosition = closerTarget.position - transform.position;
            // Zeroing y keeps the rotation about the vertical axis only.
            facePosition.y = 0;
            transform.rotation = Quaternion.LookRotation(facePosition);
        }
    }

    void Shoot()
    {
        // With no target, or an inactive one, nothing is fired until the next interval.
        if (closerTarget == null || !closerTarget.gameObject.activeSelf) return;

        var projectile = Singleton<ObjectPool>.Instance.GetPooledGameObject(ProjectilePrefab.name);
        projectile.transform.position = ProjectileOrigin.position;
        projectile.transform.rotation = ProjectileOrigin.rotation;

        SimpleProjectile simpleProjectile = projectile.GetComponent<SimpleProjectile>();
        if(simpleProjectile != null)
        {
            simpleProjectile._tagToIgnore = "Player_IgnoreCollision";
            
        }

    }
}
