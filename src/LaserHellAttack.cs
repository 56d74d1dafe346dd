/*
 * BeginAttack records the caster's tag, shows the beam and starts damage. Each frame, Update
 * redraws the beam through LaserAttack.ShootBeam along this transform's forward. EndAttack hides
 * the beam, while OnDisable only stops damage.
 */
using UnityEngine;

// One of the rotating lasers of the laser hell: while on, its beam hurts what it touches every
// _damageInterval seconds.
public class LaserHellAttack : MonoBehaviour
{
    public int _damage = 10;
    public float _damageInterval = 0.5f;
    public float _maxDistance = 30f;
    public LayerMask _hitMask = ~0;
    public bool IsActive = false;

    private BeamVFX _beamVFX;
    private string _tagToIgnore;
    private float _damageTimer;

    private void Awake()
    {
        _beamVFX = GetComponentInChildren<BeamVFX>(true);
    }

    public void BeginAttack(EntityManager entityManager)
    {
        _tagToIgnore = entityManager.tag;
        IsActive = true;
        _damageTimer = 0;
        _beamVFX.gameObject.SetActive(true);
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

        EntityHealthPoints target = LaserAttack.ShootBeam(_beamVFX, transform, _maxDistance, _hitMask, _tagToIgnore);

        // The timer counts down every frame, hit or not, and BeginAttack zeroes it, so the first
        // touch hurts at once. After a hit, the next waits _damageInterval, at most two hits a
        // second by default.
        _damageTimer -= Time.deltaTime;
        if (target != null && _damageTimer <= 0)
        {
            _damageTimer = _damageInterval;
            target.ReceiveDamage(_damage);
        }
    }
}
