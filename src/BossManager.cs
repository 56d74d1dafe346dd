/*
 * Extends the enemy manager with the boss's stun and weapon components, which Awake caches. Start
 * registers the boss with the UI as the source of the boss health bar.
 */
using UnityEngine;

public class BossManager : EnemyManager
{
    public BossStunManager _BossStumManager
    {
        get;
        private set;
    }

    public GilgameshWeaponManager _GilgameshWeaponManager
    {
        get;
        private set;
    }

    protected override void Awake()
    {
        base.Awake();

        _BossStumManager = GetComponent<BossStunManager>();
        _GilgameshWeaponManager = GetComponent<GilgameshWeaponManager>();
    }

    private void Start()
    {
        Singleton<UIManager>.Instance.SetBossHealthBar(this);
    }
}
