/*
 * Handles enemy damage and death. ReceiveDamage raises incoming damage by the player's bonus
 * percentage before the base handling runs. OnDeath announces the death, explodes any combustion,
 * scores points, removes the enemy from the level list, places a pooled death effect and
 * deactivates the object.
 */
using System;
using TimeAttack;
using UnityEngine;

public class EnemyHealthPoints : EntityHealthPoints
{
    public GameObject DeathVFX;
    public EventsTypes DeathEvent;
    public static event Action<GameObject> EnemyDeath = delegate { };

    protected override void OnDeath()
    {
        Singleton<EventsManager>.Instance.TriggerEvent(DeathEvent);
        EnemyDeath(gameObject);

        Combustion combustion = GetComponent<Combustion>();
        if (combustion != null)
        {
            combustion.Explode();
        }

        // Points are keyed by the part of the name before the first hyphen, so a name such as
        // "X-2" scores under "X".
        Singleton<TimeAttack.GameplayManager>.Instance._punctuationManager.IncrementPoints(name.Split('-')[0]);
        Singleton<LevelManager>.Instance.Enemies.Remove(gameObject);

        if (DeathVFX != null)
        {
            GameObject vfx = Singleton<ObjectPool>.Instance.GetPooledGameObject(DeathVFX.name);
            vfx.transform.position = transform.position;
        }

        gameObject.SetActive(false);
    }

    public override void ReceiveDamage(int damageAmount)
    {
        float damageWithBonus = PlayerAttacks.AdditionalDamage / 100f;
        // Example: an AdditionalDamage of 25 with 40 damage gives 40 + 0.25 × 40 = 50, and any
        // fraction is truncated by the int cast.
        damageAmount = (int)(damageAmount + (damageWithBonus * damageAmount));

        base.ReceiveDamage(damageAmount);
    }
}
