/*
 * Player health built on EntityHealthPoints. Damage and healing push to the HUD the current health
 * over the base stat plus bonus health. Damage also brings a short invulnerability window, an
 * event, pooled particles and a dash achievement check. Death either spends an extra life through
 * a timed fake death or raises GameOver, and a boss death makes the player invulnerable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerHealthPoints : EntityHealthPoints
{
    public GameObject _damageParticles;
    public ParticleSystem IncreaseHealthVFX;
    public PlayerVFXActivator VFXParent;

    /// <summary>
    /// Bonus health on top of the base HealthPoints stat; it is added to the maximum shown on the
    /// HUD.
    /// </summary>
    private int _additionalHealth;

    public int ExtraLives;
    public PastLifeVFX RessurrectionVFX;
    public int AdditionalHealth => _additionalHealth;

    protected override void Awake()
    {
        base.Awake();

        EventsManager.Instance.StartListening(EventsTypes.OnBossDie, OnBossDeath);
    }

    public override void ReceiveDamage(int damageAmmount)
    {
        // Runs after the base handling, so the achievement check, the invulnerability check and
        // the HUD see the state the base call left.
        base.ReceiveDamage(damageAmmount);

        HandleAchievements();

        // The 0.2 second window and OnPlayerDamage happen only while _invulnerable is false after
        // the base call, so hits during the window raise no extra event.
        if (!_invulnerable)
        {
            SetInvulnerabilityPerTime(0.2f);

            EventsManager.Instance.TriggerEvent(EventsTypes.OnPlayerDamage);
        }

        // The maximum sent to the HUD is the base stat plus the bonus. For example, stat 100 with
        // 20 bonus shows the current value over 120.
        UIManager.Instance.ChangeHp(_HealthPoints, _entityManager.EntityStats.HealthPoints + _additionalHealth);

        if (_damageParticles != null)
        {
            // The pooled effect is fetched by the prefab's name and placed one unit above the
            // player.
            GameObject vfxObject = ObjectPool.Instance.GetPooledGameObject(_damageParticles.name);
            vfxObject.transform.position = transform.position + Vector3.up * 1f;
        }
    }

    public override void IncreaseHealth(int damageAmmount)
    {
        base.IncreaseHealth(damageAmmount);

        UIManager.Instance.ChangeHp(_HealthPoints, _entityManager.EntityStats.HealthPoints + _additionalHealth);

        ActivateVFX(IncreaseHealthVFX.name);
    }

    public void IncreaseAdditionalHealth(int amount)
    {
        // Current health and the bonus rise by the same amount, so the value and the HUD maximum
        // grow together.
        _healthPoints += amount;
        _additionalHealth += amount;

        UIManager.Instance.ChangeHp(_HealthPoints, _entityManager.EntityStats.HealthPoints + _additionalHealth);
    }

    public void DecreaseAdditionalHealth(int amount)
    {
        _healthPoints -= amount;
        _additionalHealth -= amount;

        // Only the bonus is clamped at zero, while current health drops by the full amount. For
        // example, with a bonus of 10 and a decrease of 15, health falls by 15 and the bonus ends
        // at 0.
        if (_additionalHealth < 0)
        {
            _additionalHealth = 0;
        }

        UIManager.Instance.ChangeHp(_HealthPoints, _entityManager.EntityStats.HealthPoints + _additionalHealth);
    }

    public void ActivateVFX(string name)
    {
        VFXParent.ActivateVFX(name);
    }

    protected override void OnDeath()
    {
        // Physics, further damage, movement and shooting are all stopped before OnPlayerDie is
        // raised.
        GetComponent<Rigidbody>().isKinematic = true;
        SetInvulnerability(true);
        _entityManager.EntityMovement.OnDeath();
        InputHandler.Instance.ForcedStopShootingInput();
        EventsManager.Instance.TriggerEvent(EventsTypes.OnPlayerDie);
        if (ExtraLives > 0) StartCoroutine(FakeDeath());
        else EventsManager.Instance.TriggerEvent(EventsTypes.GameOver);
    }

    IEnumerator FakeDeath()
    {
        // Spends one life and pauses spawning for 4 seconds. It deals 1000 damage to every
        // EnemyHealthPoints found in the scene and plays the resurrection effect. Ressurrect is
        // raised 3.5 seconds later.
        ExtraLives--;

        LevelManager.Instance.PauseSpawnForTime(4);

        var enemiesHP = FindObjectsOfType<EnemyHealthPoints>();

        for (int i = 0; i < enemiesHP.Length; i++)
        {
            enemiesHP[i].ReceiveDamage(1000);
        }

        RessurrectionVFX.ActivateVFX();

        yield return new WaitForSeconds(3.5f);
        EventsManager.Instance.TriggerEvent(EventsTypes.Ressurrect);
    }

    private void HandleAchievements()
    {
        // Taking damage while the movement reports a dash raises the ManyDashImmunity achievement
        // event.
        if (_entityManager.EntityMovement._onDash)
        {
            EventsManager.Instance.TriggerEvent(AchievementType.ManyDashImmunity);
        }
    }

    private void OnBossDeath()
    {
        _invulnerable = true;
    }
}
