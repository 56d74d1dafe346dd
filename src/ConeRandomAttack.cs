/*
 * BeginAttack takes the caster's tag as the tag to ignore and restarts ShootCoroutine. EndAttack,
 * also run on disable, stops the volley and hides ConeIndicator, which Preactivate shows.
 */
using System.Collections;
using UnityEngine;

// Fires Amount pooled projectiles, each turned by a random angle inside a cone of +-Angle degrees.
public class ConeRandomAttack : MonoBehaviour
{
    public GameObject ProjectilePrefab;
    public Transform ProjectileOrigin;
    public GameObject ConeIndicator;
    public int Amount = 10;
    public float Angle = 30f;
    public float Interval = 0.05f;

    private string _tagToIgnore;

    private void OnDisable()
    {
        EndAttack();
    }

    public void Preactivate()
    {
        if (ConeIndicator != null)
        {
            ConeIndicator.SetActive(true);
        }
    }

    public void BeginAttack(EntityManager entityManager)
    {
        _tagToIgnore = entityManager.tag;
        // Stopping first makes a second BeginAttack restart the volley from shot zero instead of
        // running two volleys at once.
        StopAllCoroutines();
        StartCoroutine(ShootCoroutine());
    }

    public void EndAttack()
    {
        StopAllCoroutines();
        if (ConeIndicator != null)
        {
            ConeIndicator.SetActive(false);
        }
    }

    private IEnumerator ShootCoroutine()
    {
        Transform origin = ProjectileOrigin != null ? ProjectileOrigin : transform;

        for (int i = 0; i < Amount; i++)
        {
            GameObject projectile = ProjectileAttackBase.Spawn(ProjectilePrefab, origin.position, origin.rotation, _tagToIgnore);
            // Each shot is turned on its own, so shots land unevenly inside the cone rather than
            // fanning out in order; Amount 10 with Interval 0.05 lasts about half a second.
            projectile.transform.Rotate(Vector3.up * Random.Range(-Angle, Angle));

            // With Interval zero or below, every shot spawns in the same frame.
            if (Interval > 0)
            {
                yield return new WaitForSeconds(Interval);
            }
        }

        // A finished volley hides the indicator itself, without waiting for EndAttack.
        if (ConeIndicator != null)
        {
            ConeIndicator.SetActive(false);
        }
    }
}
