using UnityEngine;

// A beam along the origin's forward while the attack is on: it stops at the first collider not ignored
// and hurts the entity it touches every _damageInterval seconds through FoundTarget.
public class LaserAttack : MonoBehaviour
{
    public Transform _beamOrigin;
    public int _damage = 5;
    public float _damageInterval = 0.2f;
    public float _maxDistance = 30f;
    public LayerMask _hitMask = ~0;
    public bool IsActive = false;

    [SerializeField]
    protected BeamVFX _beamVFX;
    protected EntityManager _entityManager;
    private float _damageTimer;

    protected virtual void Awake()
    {
        if (_beamVFX == null) _beamVFX = GetComponentInChildren<BeamVFX>(true);
        if (_beamOrigin == null) _beamOrigin = transform;
    }

    public void BeginAttack(EntityManager entityManager)
    {
        _entityManager = entityManager;
        IsActive = true;
        _damageTimer = 0;
        _beamVFX.gameObject.SetActive(true);

        ProjectileAttackBase.SpendMana(entityManager, true);
        ProjectileAttackBase.MarkSucceeded(entityManager);
    }

    public void EndAttack()
    {
        IsActive = false;
        if (_beamVFX != null) _beamVFX.gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        IsActive = false;
    }

    private void Update()
    {
        if (!IsActive) return;

        EntityHealthPoints target = ShootBeam(_beamVFX, _beamOrigin, _maxDistance, _hitMask, _entityManager.tag);

        _damageTimer -= Time.deltaTime;
        if (target != null && _damageTimer <= 0)
        {
            _damageTimer = _damageInterval;
            FoundTarget(target);
        }
    }

    public virtual void FoundTarget(EntityHealthPoints targetHealthPoints)
    {
        targetHealthPoints.ReceiveDamage(_damage);
    }

    // Draws the beam up to the nearest hit that is neither the caster's tag nor untagged and returns the
    // health of what it hit, if any.
    public static EntityHealthPoints ShootBeam(BeamVFX beamVFX, Transform origin, float maxDistance, int hitMask, string tagToIgnore)
    {
        string ignore = tagToIgnore + "_IgnoreCollision";
        Vector3 start = origin.position;
        Vector3 end = start + origin.forward * maxDistance;
        Collider hitCollider = null;

        RaycastHit[] hits = Physics.RaycastAll(start, origin.forward, maxDistance, hitMask);
        for (int i = 0; i < hits.Length; i++)
        {
            if (ignore.Contains(hits[i].collider.tag) || hits[i].collider.tag == "Untagged") continue;

            if (Vector3.Distance(start, hits[i].point) <= Vector3.Distance(start, end))
            {
                hitCollider = hits[i].collider;
                end = hits[i].point;
            }
        }

        beamVFX.ShootBeamInDir(start, end);

        return hitCollider != null ? hitCollider.GetComponent<EntityHealthPoints>() : null;
    }
}
