/*
 * BeginAttack stores the caster, its spec, both prefabs, the ignore tag and the attack delay, then
 * starts a coroutine. The coroutine spends mana, spawns the fire prefab and the projectile from
 * the pool, passes the projectile to OnShoot and marks success, then holds isOnDelay for the
 * delay. For an entity tagged Player, Update starts the next cycle while fire is held and the spec
 * is unchanged. EndAttack stops it all.
 */
using System.Collections;
using UnityEngine;

// Shared shooting loop of the projectile spells (ProjectileAttack, ThunderAttack, WindAttack, RockAttack,
// FrostAttack, DeathAttack): one shot from the pool per attack delay; a player holding fire keeps shooting.
public abstract class ProjectileAttackBase : MonoBehaviour
{
    public Transform _projectileOrigin;
    /// <summary>
    /// While true, BeginAttack only sets IsActive: an enemy's call is dropped, and a player's is
    /// resumed by Update after the delay.
    /// </summary>
    public bool isOnDelay;
    public bool IsActive = false;

    protected EntityManager _entityManager;
    /// <summary>
    /// Compared by reference in Update, so switching to another spec stops held fire.
    /// </summary>
    private EntityAttackSpec _attackSpec;
    private GameObject _projectilePrefab;
    private GameObject _projectileFirePrefab;
    private string _tagToIgnore;
    private float _attackDelay;
    /// <summary>
    /// Null while no cycle runs; Update starts one only then.
    /// </summary>
    private Coroutine _attackCoroutine;

    public void BeginAttack(EntityManager entityManager, GameObject projectileFirePrefab, GameObject projectilePrefab, string tagToIgnore)
    {
        IsActive = true;

        if (isOnDelay) return;

        _entityManager = entityManager;
        _attackSpec = entityManager.EntityAttackSpec;
        _projectileFirePrefab = projectileFirePrefab;
        _projectilePrefab = projectilePrefab;
        _tagToIgnore = tagToIgnore;

        // Stats that are not FighterStats give a delay of 0.
        FighterStats stats = entityManager.EntityStats as FighterStats;
        _attackDelay = stats != null ? stats.AttackDelay : 0f;

        // The coroutine runs to its first yield inside this call, so the shot fires before
        // BeginAttack returns.
        _attackCoroutine = StartCoroutine(AttackCoroutine());
    }

    public void EndAttack()
    {
        IsActive = false;
        // Lets the next BeginAttack shoot at once instead of waiting out the rest of the delay.
        isOnDelay = false;
        StopAllCoroutines();
        _attackCoroutine = null;
    }

    /// <summary>
    /// Deactivating the object stops the coroutine before its own reset runs, so the reset is done
    /// here; IsActive is kept.
    /// </summary>
    protected virtual void OnDisable()
    {
        _attackCoroutine = null;
        isOnDelay = false;
    }

    protected virtual void Update()
    {
        if (!IsActive || _entityManager == null || _entityManager.tag != "Player") return;

        // Only while this attack's spec is still the one in use.
        if (_entityManager.EntityAttackSpec != _attackSpec) return;

        if (_attackCoroutine == null && Singleton<InputHandler>.Instance.IsHolding)
        {
            _attackCoroutine = StartCoroutine(AttackCoroutine());
        }
    }

    IEnumerator AttackCoroutine()
    {
        isOnDelay = true;

        Transform origin = _projectileOrigin != null ? _projectileOrigin : transform;
        // Mana and success are recorded even when Spawn returns null.
        SpendMana(_entityManager, true);
        Spawn(_projectileFirePrefab, origin.position, origin.rotation, null);
        OnShoot(Spawn(_projectilePrefab, origin.position, origin.rotation, _tagToIgnore));
        MarkSucceeded(_entityManager);

        yield return new WaitForSeconds(_attackDelay);
        isOnDelay = false;
        _attackCoroutine = null;
    }

    protected virtual void OnShoot(GameObject projectile)
    {
    }

    // Takes a pooled copy of the prefab, places it and activates it; the tag to ignore, when given, is
    // handed to the projectile scripts that have one.
    public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation, string tagToIgnore)
    {
        // A missing prefab or no pooled copy gives null.
        if (prefab == null) return null;

        GameObject spawned = Singleton<ObjectPool>.Instance.GetPooledGameObject(prefab.name);
        if (spawned == null) return null;

        spawned.transform.position = position;
        spawned.transform.rotation = rotation;
        // Set before SetActive(true), so they are in place when OnEnable runs.
        if (tagToIgnore != null)
        {
            SetTagToIgnore(spawned, tagToIgnore);
        }
        spawned.SetActive(true);
        return spawned;
    }

    public static void SetTagToIgnore(GameObject projectile, string tagToIgnore)
    {
        // For example "Player" becomes "Player_IgnoreCollision".
        string ignore = tagToIgnore + "_IgnoreCollision";

        SimpleProjectile simpleProjectile = projectile.GetComponent<SimpleProjectile>();
        if (simpleProjectile != null) simpleProjectile._tagToIgnore = ignore;

        RockProjectile rockProjectile = projectile.GetComponent<RockProjectile>();
        if (rockProjectile != null) rockProjectile._tagToIgnore = ignore;

        ThunderShot thunderShot = projectile.GetComponent<ThunderShot>();
        if (thunderShot != null) thunderShot._tagToIgnore = ignore;

        Shotgun shotgun = projectile.GetComponent<Shotgun>();
        if (shotgun != null) shotgun.TagToIgnore = ignore;
    }

    // Mana is only spent by the player, from the active pool, at the cost of its current simple or special spec.
    public static void SpendMana(EntityManager entityManager, bool isSimpleAttack)
    {
        // Other entities, or a player without PlayerMana, spend nothing.
        PlayerManager player = entityManager as PlayerManager;
        if (player == null || player.PlayerMana == null) return;

        EntityAttackSpec spec = isSimpleAttack ? player.PlayerAttacks.CurrentSimpleAttackSpec : player.PlayerAttacks.CurrentSpecialAttackSpec;
        if (spec != null)
        {
            player.PlayerMana.DecreaseMana(spec._manaCost);
        }
    }

    public static void MarkSucceeded(EntityManager entityManager)
    {
        PlayerManager player = entityManager as PlayerManager;
        if (player != null && player.PlayerAttacks != null)
        {
            player.PlayerAttacks._attackSucceeded = true;
        }
    }
}
