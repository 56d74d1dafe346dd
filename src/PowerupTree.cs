/*
 * Three destructible powerup trees built on EntityHealthPoints. On death each one raises
 * PowerupTreeExplosion, places its pooled effect half a unit above itself and deactivates. Fire
 * also damages other health entities and Frost slows and frosts every non-player mover, while
 * Thunder does nothing beyond the shared steps.
 */
using UnityEngine;

public class PowerupTreeFire : EntityHealthPoints
{
    public int Damage;
    public GameObject VFX;

    protected override void OnDeath()
    {
        EventsManager.Instance.TriggerEvent(EventsTypes.PowerupTreeExplosion);
        var hps = GameObject.FindObjectsOfType<EntityHealthPoints>();
        for (int i = 0; i < hps.Length; i++)
        {
            // Skips the player by tag and every object whose name contains "Powerup", which
            // includes this tree.
            if (hps[i].tag != "Player" && !hps[i].name.Contains("Powerup"))
            {
                hps[i].ReceiveDamage(Damage);
            }
        }
        var vfx = ObjectPool.Instance.GetPooledGameObject(VFX.name);
        vfx.transform.position = transform.position + (Vector3.up / 2);
        base.gameObject.SetActive(false);
    }
}

public class PowerupTreeFrost : EntityHealthPoints
{
    public float SlowTime;
    public float SlowAmount;

    public GameObject VFX;

    protected override void OnDeath()
    {
        EventsManager.Instance.TriggerEvent(EventsTypes.PowerupTreeExplosion);
        var entityMovements = GameObject.FindObjectsOfType<EntityMovement>();
        for (int i = 0; i < entityMovements.Length; i++)
        {
            if (entityMovements[i].tag != "Player")
            {
                entityMovements[i].DebuffSpeed(SlowTime, SlowAmount);
                // Every non-player EntityMovement needs an EntityManager on the same object.
                entityMovements[i].GetComponent<EntityManager>().EntityMeshEffects.SetupEffect(MeshEffectType.Frost);
            }
        }

        var vfx = ObjectPool.Instance.GetPooledGameObject(VFX.name);
        vfx.transform.position = transform.position + (Vector3.up / 2);
        base.gameObject.SetActive(false);
    }
}

public class PowerupTreeThunder : EntityHealthPoints
{
    public int Damage;
    public GameObject VFX;

    protected override void OnDeath()
    {
        EventsManager.Instance.TriggerEvent(EventsTypes.PowerupTreeExplosion);

        var vfx = ObjectPool.Instance.GetPooledGameObject(VFX.name);
        vfx.transform.position = transform.position + (Vector3.up / 2);
        base.gameObject.SetActive(false);
    }
}
