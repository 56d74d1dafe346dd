/*
 * Damages colliders tagged Enemy that enter this trigger. It uses the parent player's stats
 * Damage, or this component's own Damage field when GetInParent is false.
 */
using UnityEngine;

public class PlayerWeaponCollision : MonoBehaviour
{
    public int Damage;
    private PlayerManager _playerManager;
    public bool GetInParent = true;

    private void Awake()
    {
        if (GetInParent)
        {
            _playerManager = GetComponentInParent<PlayerManager>();
        }
    }

    private void OnTriggerEnter(Collider c)
    {
        if (c.tag == "Enemy")
        {
            // The manager is cached once in Awake, but its stats are read at each hit, so damage
            // follows the player's current Damage value.
            if (GetInParent)
            {
                c.GetComponent<EntityHealthPoints>().ReceiveDamage(_playerManager.PlayerStats.Damage);
            }
            else
            {
                c.GetComponent<EntityHealthPoints>().ReceiveDamage(Damage);
            }
        }
    }
}
