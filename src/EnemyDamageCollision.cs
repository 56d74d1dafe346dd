/*
 * Deals its fixed Damage value to any collider tagged Player that enters this trigger.
 */
using UnityEngine;
using UnityEngine.AI;

public class EnemyDamageCollision : MonoBehaviour
{
    public int Damage;

    private void OnTriggerEnter(Collider c)
    {
        if (c.tag == "Player")
        {
            c.GetComponent<EntityHealthPoints>().ReceiveDamage(Damage);
        }
    }
}
