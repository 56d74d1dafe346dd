using UnityEngine;

// Places a pooled clone at the clone origin, facing its way; a player pays the special attack's mana.
public class CloneAttack : MonoBehaviour
{
    public Transform _cloneOrigin;

    public void BeginAttack(EntityManager entityManager, GameObject clonePrefab)
    {
        PlayerManager player = entityManager as PlayerManager;
        if (player != null && player.PlayerMana != null && !player.PlayerMana.VerifyIfHasMana(false)) return;

        ProjectileAttackBase.SpendMana(entityManager, false);

        Transform origin = _cloneOrigin != null ? _cloneOrigin : transform;
        ProjectileAttackBase.Spawn(clonePrefab, origin.position, origin.rotation, null);
    }
}
