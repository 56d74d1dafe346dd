/*
 * Damages colliders tagged Player that enter this trigger. The amount comes from the parent
 * enemy's stats Damage or from this component's own Damage field.
 */
using UnityEngine;

public class EnemyWeaponCollision : MonoBehaviour
{
    public int Damage;
    private EnemyManager _enemyManager;
    public bool GetInParent = true;

    private void Awake()
    {
        // When GetInParent is false no manager is cached, and each hit uses the fixed Damage field
        // instead.
        if (GetInParent)
        {
            _enemyManager = GetComponentInParent<EnemyManager>();
        }
    }

    private void OnTriggerEnter(Collider c)
    {
        if (c.tag == "Player")
        {
            if (GetInParent)
            {
                c.GetComponent<EntityHealthPoints>().ReceiveDamage(_enemyManager.EnemyStats.Damage);
            }
            else
            {
                c.GetComponent<EntityHealthPoints>().ReceiveDamage(Damage);
            }
        }
    }
}
