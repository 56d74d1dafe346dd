/*
 * Fires a pooled muzzle effect and a pooled three-projectile object from `_projectileOrigin`, and
 * every `_amountToSummon` shots also spawns a pooled summon. An attack spec passes in the owner,
 * prefabs and tag through `BeginAttack`, which starts one `AttackCoroutine`. For the player,
 * `Update` restarts that coroutine while input is held, so firing continues until `EndAttack`. The
 * coroutine keeps `isOnDelay` true from the start of a shot until its cooldown ends, and clears
 * `_attackCoroutine` at the end, which gates the next shot. Player shots also spend mana and mark
 * the player's attack as succeeded.
 */
using System.Collections;
using UnityEngine;

public class ArcaneAttack : MonoBehaviour
{
    public Transform _projectileOrigin;
    public Transform _aimDirection;
    /// <summary>
    /// True from the moment a shot coroutine starts until its cooldown ends. `EndAttack` and
    /// `OnDisable` also clear it.
    /// </summary>
    public bool isOnDelay;
    /// <summary>
    /// `Update` re-fires only while this is true. `BeginAttack` sets it and `EndAttack` clears it.
    /// </summary>
    public bool IsActive = false;

    /// <summary>
    /// Non-null while a shot is pending or cooling down. `Update` starts a new shot only when this
    /// is null.
    /// </summary>
    private Coroutine _attackCoroutine;
    private EntityManager _entityManager;
    private PlayerManager _playerManager;
    private GameObject _projectilePrefab;
    private GameObject _projectileFirePrefab;
    private GameObject _summonPrefab;
    private string _tagToIgnore;
    /// <summary>
    /// Shots per summon: with 3, the 3rd, 6th, 9th shots each spawn one.
    /// </summary>
    [SerializeField]private int _amountToSummon;
    private int _projectilesCounter;

    private float _attackDelay;

    /// <summary>
    /// The cast depends on the exact runtime type. A `PlayerManager` reads `PlayerStats`; any other
    /// manager type goes through the `EnemyStats` cast.
    /// </summary>
    void Start()
    {
        _entityManager = GetComponentInParent<EntityManager>();

        if(_entityManager.GetType() == typeof(PlayerManager))
        {
            _attackDelay = (_entityManager.EntityStats as PlayerStats).AttackDelay;
        }
        else
        {
            _attackDelay = (_entityManager.EntityStats as EnemyStats).AttackDelay;
        }
    }

    /// <summary>
    /// `IsActive` is set even when cooldown makes this return early, so a held player input still
    /// gets the next shot from `Update` once the delay ends.
    /// </summary>
    public void BeginAttack(EntityManager entityManager, GameObject projectileFirePrefab, GameObject projectilePrefab, GameObject summonPrefab, string tagToIgnore)
    {
        IsActive = true;

        if (isOnDelay) return;

        _entityManager = entityManager;
        _projectilePrefab = projectilePrefab;
        _projectileFirePrefab = projectileFirePrefab;
        _summonPrefab = summonPrefab;
        _tagToIgnore = tagToIgnore;

        _attackCoroutine = StartCoroutine(AttackCoroutine());
    }

    /// <summary>
    /// Resets the summon count and cooldown so the next activation fires at once with a fresh
    /// count.
    /// </summary>
    private void OnDisable()
    {
        _projectilesCounter = 0;
        _attackCoroutine = null;
        isOnDelay = false;
    }

    private void Update()
    {
        if (!IsActive) return;

        // Only runs while the owner's current attack spec asset is named "ArcaneAttackSpec" and
        // the owner is tagged "Player".
        if (_entityManager == null || _entityManager.EntityAttackSpec.name != "ArcaneAttackSpec") return;

        if(_entityManager.tag != "Player")
        {
            return;
        }

        if(_attackCoroutine == null && Singleton<InputHandler>.Instance.IsHolding)
        {
            _attackCoroutine = StartCoroutine(AttackCoroutine());
        }
    }

    public void EndAttack()
    {
        IsActive = false;
        isOnDelay = false;
        // Stopping coroutines also cancels a cooldown in progress, so a new `BeginAttack` fires
        // immediately.
        StopAllCoroutines();
        _attackCoroutine = null;
    }

    /// <summary>
    /// Player shots wait 0.2 s before firing; others fire at once. Example: with `_attackDelay`
    /// 0.5, a held player input gives a shot roughly every 0.7 s plus the frame `Update` needs to
    /// restart.
    /// </summary>
    IEnumerator AttackCoroutine()
    {
        isOnDelay = true;

        if (_entityManager.tag == "Player")
        {
            yield return new WaitForSeconds(0.2f);
        }

        OnAttack();

        yield return new WaitForSeconds(_attackDelay);
        isOnDelay = false;
        _attackCoroutine = null;
    }


    /// <summary>
    /// The first player shot caches the PlayerManager; every player shot takes its mana.
    /// </summary>
    void OnAttack()
    {
        Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.ArcaneProjectile);
        if (_entityManager.tag == "Player")
        {
            if(_playerManager == null)
            {
                _playerManager = _entityManager.gameObject.GetComponent<PlayerManager>();
            }
            if(_playerManager.PlayerAttacks.CurrentSimpleAttackSpec != null)
            {
                _playerManager.PlayerMana.DecreaseMana(_playerManager.PlayerAttacks.CurrentSimpleAttackSpec._manaCost);
            }
        }

        // Pooled objects are fetched by prefab name and placed at the origin's position and
        // rotation.
        GameObject fireProjectile = Singleton<ObjectPool>.Instance.GetPooledGameObject(_projectileFirePrefab.name);
        fireProjectile.transform.position = _projectileOrigin.position;
        fireProjectile.transform.rotation = _projectileOrigin.rotation;

        TripleProjectile projectile = Singleton<ObjectPool>.Instance.GetPooledGameObject(_projectilePrefab.name).GetComponent<TripleProjectile>();
        projectile.transform.position = _projectileOrigin.position;
        projectile.transform.rotation = _projectileOrigin.rotation;
        // The ignore tag is the owner's tag plus a suffix, e.g. "Player_IgnoreCollision".
        projectile.SetupProjectiles(_tagToIgnore + "_IgnoreCollision");

        _projectilesCounter += 1;

        if (_projectilesCounter >= _amountToSummon)
        {
            _projectilesCounter = 0;

            GameObject summon = Singleton<ObjectPool>.Instance.GetPooledGameObject(_summonPrefab.name);
            // The summon appears at this component's position but faces the origin's rotation.
            summon.transform.position = transform.position;
            summon.transform.rotation = _projectileOrigin.rotation;
        }

        if(_entityManager.tag == "Player")
        {
            _playerManager.PlayerAttacks._attackSucceeded = true;
        }
    }
}
