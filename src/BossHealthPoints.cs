/*
 * Handles a boss's death. OnDeath fires the death, boss-death and achievement events, notifies the
 * gameplay manager and checks the flawless-kill achievement. Meanwhile a coroutine freezes the
 * body, plays the death animation and, after two seconds, hands off to a death helper chosen by
 * the object's name.
 */
using System.Collections;
using UnityEngine;

public class BossHealthPoints : EnemyHealthPoints
{
    public AchievementType AchievementOnDeath;

    /// <summary>
    /// Replaces the enemy death handling without calling it, so the scoring, pooling, combustion
    /// and deactivation steps of the base class are not run here.
    /// </summary>
    protected override void OnDeath()
    {
        Singleton<EventsManager>.Instance.TriggerEvent(DeathEvent);

        GetComponent<StateMachine>().enabled = false;
        StartCoroutine(DeathAnimation());

        Singleton<GameplayManager>.Instance.OnBossDie(gameObject);
        Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.OnBossDie);

        Singleton<EventsManager>.Instance.TriggerEvent(AchievementOnDeath);

        GetComponent<FlawlesslyKilledAchievementChecker>().VerifyCompletion();
    }

    private IEnumerator DeathAnimation()
    {
        Animator animator = GetComponentInChildren<Animator>();
        animator.SetTrigger("Death");

        GetComponent<Rigidbody>().isKinematic = true;
        GetComponent<Rigidbody>().velocity = Vector3.zero;

        ((EnemyManager)_entityManager)._StateMachine.enabled = false;
        yield return new WaitForSeconds(2);

        // Names containing either string go to BossDeathHelper. All others first end any running
        // attack and then use MagicForgerDeathHelper.
        if (name.Contains("Shiva") || name.Contains("Gilgamesh"))
        {
            GetComponent<BossDeathHelper>().StartCoroutine("DeathAnimation");
        }
        else
        {
            if (_entityManager.EntityAttackSpec != null)
            {
                _entityManager.EntityAttackSpec.EndAttack(_entityManager);
            }

            GetComponent<MagicForgerDeathHelper>().StartCoroutine("DeathAnimation");
        }
    }
}
