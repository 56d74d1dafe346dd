/*
 * Works as a trigger zone: the player gains ManaRegenAmount mana regeneration while inside, and
 * enemies that enter slow down by SlowAmount for SlowTime unless they are invulnerable.
 */
using UnityEngine;

public class MagicSpace : MonoBehaviour
{
    public float SlowTime;
    public float SlowAmount;
    public bool IgnorePlayer = true;
    public float ManaRegenAmount = 3.0f;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            PlayerMana.Instance.IncreaseManaRegen(ManaRegenAmount);
        }

        if (other.CompareTag("Enemy"))
        {
            EntityManager entityManager = other.GetComponent<EntityManager>();
            // The slow is applied once on each entry, not for as long as the enemy stays inside.
            if (entityManager != null && !entityManager.EntityHealthPoints._Invulnerable && entityManager.EntityMovement != null)
            {
                entityManager.EntityMovement.DebuffSpeed(SlowTime, SlowAmount);
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // Removes exactly the amount added on entry, so each enter and exit pair leaves
            // regeneration unchanged.
            PlayerMana.Instance.DecreaseManaRegen(ManaRegenAmount);
        }
    }
}
