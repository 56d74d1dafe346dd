/*
 * BeginAttack spends mana, then spawns the fire prefab with no tag to ignore and the projectile
 * carrying tagToIgnore, both at the origin's pose. It then marks the attack succeeded.
 */
using UnityEngine;

// One Normedor shot per BeginAttack; nothing to end.
public class NormedorAttack : MonoBehaviour
{
    public Transform _projectileOrigin;

    public void BeginAttack(EntityManager entityManager, GameObject projectileFirePrefab, GameObject projectilePrefab, string tagToIgnore)
    {
        // Without a set origin, the shot leaves from this object's own transform.
        Transform origin = _projectileOrigin != null ? _projectileOrigin : transform;

        ProjectileAttackBase.SpendMana(entityManager, true);
        ProjectileAttackBase.Spawn(projectileFirePrefab, origin.position, origin.rotation, null);
        ProjectileAttackBase.Spawn(projectilePrefab, origin.position, origin.rotation, tagToIgnore);
        ProjectileAttackBase.MarkSucceeded(entityManager);
    }

    public void EndAttack()
    {
    }
}
