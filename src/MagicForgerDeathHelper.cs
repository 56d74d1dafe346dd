/*
 * The coroutine first hides every summon listed by the entity's SummonAttack. It then runs
 * ExplosionsCount rounds of camera shake, OnExplosion event and a pooled explosion, and hides
 * Model. Finally it waits TimeToComplete and reports completion to GameplayManager before the
 * congratulations screen.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Ends the Magic Forger once its Death animation has played: BossHealthPoints starts
/// DeathAnimation by name. Its summons vanish, the forger breaks apart in a chain of explosions,
/// then the game is completed.
/// </summary>
public class MagicForgerDeathHelper : MonoBehaviour
{
    public GameObject ExplosionPrefab;
    public GameObject Model;
    public int ExplosionsCount = 5;
    public float ExplosionsInterval = 0.3f;
    public float ExplosionsRadius = 2f;
    public float TimeToComplete = 1.5f;

    private IEnumerator DeathAnimation()
    {
        EntityManager entityManager = GetComponent<EntityManager>();
        if (entityManager.EntityAttacks != null && entityManager.EntityAttacks.SummonAttack != null)
        {
            foreach (GameObject summon in entityManager.EntityAttacks.SummonAttack.Summons)
            {
                if (summon != null)
                {
                    summon.SetActive(false);
                }
            }
        }

        // With the defaults the rounds take 5 × 0.3 = 1.5 s, since a wait follows each one,
        // including the last. A count of zero goes straight to hiding the model.
        for (int i = 0; i < ExplosionsCount; i++)
        {
            Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.CameraShake);
            Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.OnExplosion);

            if (ExplosionPrefab != null)
            {
                // X and Z fall within ±ExplosionsRadius, but Y only from 0 up, so bursts appear at
                // or above the forger's origin.
                Vector3 offset = new Vector3(Random.Range(-ExplosionsRadius, ExplosionsRadius), Random.Range(0, ExplosionsRadius), Random.Range(-ExplosionsRadius, ExplosionsRadius));
                GameObject explosion = Singleton<ObjectPool>.Instance.GetPooledGameObject(ExplosionPrefab.name);
                explosion.transform.position = transform.position + offset;
            }

            yield return new WaitForSeconds(ExplosionsInterval);
        }

        if (Model != null)
        {
            Model.SetActive(false);
        }

        yield return new WaitForSeconds(TimeToComplete);

        Singleton<GameplayManager>.Instance.OnGameCompleted();
        if (Singleton<CongratulationsUI>.Instance != null)
        {
            Singleton<CongratulationsUI>.Instance.FinishGame();
        }
    }
}
