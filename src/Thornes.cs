/*
 * Each time the object is enabled, it pulses PulseCount times, once every 0.25 seconds. Each pulse
 * damages every object with EntityHealthPoints on the enemy layers within DamageRadius and plays
 * the particle. The object then deactivates itself; 50 pulses take 12.5 seconds.
 */
using System.Collections;
using UnityEngine;

public class Thornes : MonoBehaviour
{
    public int Damage;
    public ParticleSystem Particle;
    public float DamageRadius = 5f;
    public int PulseCount = 50;

    private void OnEnable()
    {
        StartCoroutine(CauseDamageCoroutine());
    }

    private void OnDisable()
    {
        // Because the coroutine stops on disable, a later enable starts again from the full pulse
        // count.
        StopAllCoroutines();
    }

    private IEnumerator CauseDamageCoroutine()
    {
        for (int i = 0; i < PulseCount; i++)
        {
            CauseDamage();
            Particle.Play();
            yield return new WaitForSeconds(0.25f);
        }

        gameObject.SetActive(false);
    }

    private void CauseDamage()
    {
        Collider[] colliders = Physics.OverlapSphere(transform.position, DamageRadius, LayerMask.GetMask("Enemy", "EnemyThroughEnemy"));

        foreach (var collider in colliders)
        {
            EntityHealthPoints hp = collider.GetComponent<EntityHealthPoints>();
            if (hp != null)
            {
                hp.ReceiveDamage(Damage);
            }
        }
    }
}
