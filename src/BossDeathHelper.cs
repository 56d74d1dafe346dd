using System.Collections;
using UnityEngine;

/// <summary>
/// Ends a summoned boss (Gilgamesh or Shiva) once its Death animation has played: BossHealthPoints
/// starts DeathAnimation by name. The body bursts into its death effect, then the game is
/// completed.
/// </summary>
public class BossDeathHelper : MonoBehaviour
{
    public float TimeToComplete = 1.5f;

    private IEnumerator DeathAnimation()
    {
        Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.CameraShake);
        Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.OnExplosion);

        GameObject deathVFX = GetComponent<EnemyHealthPoints>().DeathVFX;
        if (deathVFX != null)
        {
            GameObject vfx = Singleton<ObjectPool>.Instance.GetPooledGameObject(deathVFX.name);
            vfx.transform.position = transform.position;
        }

        yield return new WaitForSeconds(TimeToComplete);

        Singleton<GameplayManager>.Instance.OnGameCompleted();
        if (Singleton<CongratulationsUI>.Instance != null)
        {
            Singleton<CongratulationsUI>.Instance.FinishGame();
        }
    }
}
