using UnityEngine;

// Shoots frost projectiles, for the frost staff and for frost enemies.
public class FrostAttack : ProjectileAttackBase
{
    protected override void OnShoot(GameObject projectile)
    {
        Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.OnFrostAttack);
    }
}
