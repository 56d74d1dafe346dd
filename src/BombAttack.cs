/*
 * Preactivate and BeginAttack bracket the charge effect, and OnDisable hides it if the object is
 * turned off between them.
 */
using UnityEngine;

// Shows an optional charge effect on Preactivate, then throws one pooled bomb level toward the target
// position.
public class BombAttack : MonoBehaviour
{
    public Transform _projectileOrigin;
    public GameObject _preactivateVFX;

    private void OnDisable()
    {
        if (_preactivateVFX != null) _preactivateVFX.SetActive(false);
    }

    public void Preactivate()
    {
        if (_preactivateVFX != null) _preactivateVFX.SetActive(true);
    }

    public void BeginAttack(EntityManager entityManager, GameObject projectilePrefab, Vector3 targetPosition, string tagToIgnore)
    {
        if (_preactivateVFX != null) _preactivateVFX.SetActive(false);

        Transform origin = _projectileOrigin != null ? _projectileOrigin : transform;
        Vector3 direction = targetPosition - origin.position;
        // Zeroing y keeps the aim horizontal: a target 3 above and 4 ahead gives direction
        // (0,0,4), so the bomb faces level instead of tilting up.
        direction.y = 0;
        // A target straight above the origin, or at it, leaves a zero vector that LookRotation
        // cannot face along, so the origin's rotation is used instead.
        Quaternion rotation = direction != Vector3.zero ? Quaternion.LookRotation(direction) : origin.rotation;

        Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.OnBombProjectile);
        ProjectileAttackBase.Spawn(projectilePrefab, origin.position, rotation, tagToIgnore);
    }
}
