using UnityEngine;

// Shoots the thunder shots of the thunder staff.
public class ThunderAttack : ProjectileAttackBase
{
    protected override void OnShoot(GameObject projectile)
    {
        Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.OnThunderAttack);
    }
}
