/*
 * BeginAttack starts BurstCoroutine only while _burstCoroutine is null. The coroutine clears that
 * handle after its last wait, and EndAttack and OnDisable clear it too. IsActive is set on every
 * BeginAttack call, even one that is ignored.
 */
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
        // Deactivating the GameObject stops its coroutines without clearing the handle, so it is
        // cleared here or BeginAttack would keep returning early after reactivation.
        _burstCoroutine = null;
        IsActive = false;
    }

    public void BeginAttack(EntityManager entityManager, GameObject projectileFirePrefab, GameObject projectilePrefab, string tagToIgnore, float angle, float delay)
    {
        IsActive = true;
        // A call during a burst is ignored: with ShotsPerBurst 3 and delay 0.2 the handle stays
        // set for about 0.6 s, because the wait after the third shot also counts.
        if (_burstCoroutine != null) return;

        _burstCoroutine = StartCoroutine(BurstCoroutine(projectileFirePrefab, projectilePrefab, tagToIgnore, angle, delay));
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
            ProjectileAttackBase.Spawn(projectileFirePrefab, origin.position, origin.rotation, null);
            GameObject projectile = ProjectileAttackBase.Spawn(projectilePrefab, origin.position, origin.rotation, tagToIgnore);
            // The yaw is applied after Spawn has set origin.rotation, so with angle 10 each shot
            // turns anywhere from -10 to 10 degrees about world up.
            projectile.transform.Rotate(Vector3.up * Random.Range(-angle, angle));

            yield return new WaitForSeconds(delay);
        }

        _burstCoroutine = null;
    }
}
