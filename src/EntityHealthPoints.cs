/*
 * Tracks an entity's hit points, filled from the EntityStats maximum in Awake. It supports two
 * invulnerability modes: an open-ended flag from SetInvulnerability and a timed one from
 * SetInvulnerabilityPerTime that Update counts down. ReceiveDamage is ignored while invulnerable.
 * Otherwise it flashes the material, shows floating text and opens the health bar, then subtracts,
 * clamps at 0 and calls OnDeath once per enable. IncreaseHealth caps at the stats maximum, and
 * OnDeath deactivates the object unless a subclass overrides it.
 */
using UnityEngine;

public class EntityHealthPoints : MonoBehaviour {

    protected EntityManager _entityManager;

    [SerializeField] protected int _healthPoints;

    public int _HealthPoints { get { return _healthPoints; } }

    [SerializeField] protected bool _invulnerable;
    public bool _Invulnerable { get { return _invulnerable; } }

    protected bool _invulnerablePerTime;

    public bool _InvulnerablePerTime { get { return _invulnerablePerTime; } }

    public bool IsDead;
    /// <summary>
    /// The remaining timed invulnerability, in seconds. It can end slightly below zero after
    /// expiry.
    /// </summary>
    private float _invulnerableTime;

    protected virtual void OnEnable() {
        // Only the death flag is reset on enable. Health is filled in Awake or set through
        // SetHealthPoints.
        IsDead = false;
    }

    protected virtual void Awake() {
        _entityManager = GetComponent<EntityManager>();
        if (_entityManager != null && _entityManager.EntityStats != null) {
            _healthPoints = _entityManager.EntityStats.HealthPoints;
        }
    }

    void Update() {
        if (_invulnerable && _invulnerablePerTime) {
            CountInvulnerableTime();
        }
    }

    private void CountInvulnerableTime() {
        // When the timer reaches zero or below, both flags clear, so the timed mode also ends any
        // open-ended invulnerability set meanwhile.
        if (_invulnerableTime > 0.0f) {
            _invulnerableTime -= Time.deltaTime;
        } else {
            _invulnerable = false;
            _invulnerablePerTime = false;
        }
    }

    public void SetInvulnerabilityPerTime(float time) {
        _invulnerable = true;
        _invulnerablePerTime = true;
        // The timer only extends, never shortens. With 0.5 s left, a request for 0.3 keeps 0.5,
        // while a request for 1 sets 1.
        if (time > _invulnerableTime) {
            _invulnerableTime = time;
        }
    }

    public void SetInvulnerability(bool value) {
        if (value) {
            _invulnerable = true;
        } else if (!_invulnerablePerTime) {
            _invulnerable = false;
        }
    }

    public void SetHealthPoints(int value) {
        _healthPoints = value;
    }

    public virtual void ReceiveDamage(int damageAmount) {
        if (_invulnerable) {
            return;
        }

        if (_entityManager.EntityMaterialManager != null) {
            _entityManager.EntityMaterialManager.EntityHighLight();
        }
        _healthPoints -= damageAmount;
        
        if (Singleton<FloatingCombatText>.Instance != null) {
            Singleton<FloatingCombatText>.Instance.OnEntityTookDamage(gameObject, damageAmount);
        }
        if (_entityManager.EntityHealthBar != null) {
            _entityManager.EntityHealthBar.ActiveHealthBar();
        }

        // Health clamps at 0. IsDead makes OnDeath run once even if more hits arrive before the
        // object is disabled.
        if (_healthPoints <= 0) {
            _healthPoints = 0;
            if (!IsDead) {
                IsDead = true;
                OnDeath();
            }
        }
    }

    public virtual void IncreaseHealth(int amount) {
        _healthPoints += amount;

        // The floating text shows the requested amount, not what remains after the cap.
        Singleton<FloatingCombatText>.Instance.OnEntityHeal(gameObject, amount);

        // For example, with a maximum of 100, 90 + 25 gives 115, which is cut to 100.
        if (_healthPoints > _entityManager.EntityStats.HealthPoints) {
            _healthPoints = _entityManager.EntityStats.HealthPoints;
        }
    }

    protected virtual void OnDeath() {
        gameObject.SetActive(false);
    }
}
