/*
 * Every 0.2 seconds, starting when the torch exists, deals Damage to each object with
 * EntityHealthPoints on the Enemy or EnemyThroughEnemy layers within a radius of 2.
 */
using System.Collections;
using UnityEngine;

public class FireTorch : MonoBehaviour
{
    public int Damage;

    private void Start()
    {
        StartCoroutine(DamageCoroutine());
    }

    private IEnumerator DamageCoroutine()
    {
        int layerMaskEnemy = (1 << LayerMask.NameToLayer("Enemy")) | (1 << LayerMask.NameToLayer("EnemyThroughEnemy"));

        Collider[] foundTargets = Physics.OverlapSphere(transform.position, 2, layerMaskEnemy);
        for (int i = 0; i < foundTargets.Length; i++)
        {
            EntityHealthPoints hpFound = foundTargets[i].GetComponent<EntityHealthPoints>();
            if (hpFound != null)
            {
                hpFound.ReceiveDamage(Damage);
            }
        }

        yield return new WaitForSeconds(0.2f);

        // Starting the next pass after the wait makes the damage repeat for as long as this object
        // runs coroutines.
        StartCoroutine(DamageCoroutine());
    }
}
