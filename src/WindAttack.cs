using UnityEngine;

// Shoots the wind projectiles of the wind staff.
public class WindAttack : ProjectileAttackBase
{
    protected override void OnShoot(GameObject projectile)
    {
        Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.OnWindAttack);
    }
}
