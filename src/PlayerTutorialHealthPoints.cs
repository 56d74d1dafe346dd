/*
 * Tutorial health that sets all incoming damage to zero before the base handling. It still runs
 * the 0.2 second invulnerability window and raises the OnPlayerDamage event.
 */
using UnityEngine;

public class PlayerTutorialHealthPoints : EntityHealthPoints
{
    public override void ReceiveDamage(int damageAmmount)
    {
        damageAmmount = 0;
        base.ReceiveDamage(damageAmmount);

        if (!_invulnerable)
        {
            SetInvulnerabilityPerTime(0.2f);

            EventsManager.Instance.TriggerEvent(EventsTypes.OnPlayerDamage);
        }
    }
}
