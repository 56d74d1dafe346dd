using System.Collections;
using UnityEngine;

// Fires a burst of ShotsPerBurst pooled projectiles, delay seconds apart, each turned by a random
// angle within +-angle degrees; a new burst starts only after the last one has ended.
public class BurstShotsAttack : MonoBehaviour
{
    public Transform ProjectileOrigin;
    public int ShotsPerBurst = 3;
    public bool IsActive;

    private Coroutine _burstCoroutine;

    private void OnDisable()
    {
        _burstCoroutine = null;
        IsActive = false;
    }

    public void BeginAttack(EntityManager entityManager, GameObject projectileFirePrefab, GameObject projectilePrefab, string tagToIgnore, float angle, float delay)
    {
        IsActive = true;
        if (_burstCoroutine != null) return;

        _burstCoroutine = StartCoroutine(BurstCoroutine(projectileFirePrefab, projectilePrefab, tagToIgnore + "_IgnoreCollision", angle, delay));
    }

    public void EndAttack()
    {
        IsActive = false;
        StopAllCoroutines();
        _burstCoroutine = null;
    }

    private IEnumerator BurstCoroutine(GameObject projectileFirePrefab, GameObject projectilePrefab, string tagToIgnore, float angle, float delay)
    {
        Transform origin = ProjectileOrigin != null ? ProjectileOrigin : transform;

        for (int i = 0; i < ShotsPerBurst; i++)
        {
            if (projectileFirePrefab != null)
            {
                GameObject fire = Singleton<ObjectPool>.Instance.GetPooledGameObject(projectileFirePrefab.name);
                fire.transform.position = origin.position;
                fire.transform.rotation = origin.rotation;
            }

            GameObject projectile = Singleton<ObjectPool>.Instance.GetPooledGameObject(projectilePrefab.name);
            projectile.transform.position = origin.position;
            projectile.transform.rotation = origin.rotation;
            projectile.transform.Rotate(Vector3.up * Random.Range(-angle, angle));

            SimpleProjectile simpleProjectile = projectile.GetComponent<SimpleProjectile>();
            if (simpleProjectile != null)
            {
                simpleProjectile._tagToIgnore = tagToIgnore;
            }

            yield return new WaitForSeconds(delay);
        }

        _burstCoroutine = null;
    }
}
