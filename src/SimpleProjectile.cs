using UnityEngine;

/// <summary>
/// Pooled projectile that flies forward and damages what it hits, like RockProjectile without the
/// bounce. It goes back to the pool on a hit, or when its lifetime runs out.
/// </summary>
public class SimpleProjectile : MonoBehaviour
{
    public string _tagToIgnore = "";
    public GameObject _explosionEffect;
    public bool HasImpactAudio = false;
    public bool HasShootAudio = false;

    public float _speed = 30f;
    public float _lifeTime = 5f;
    [SerializeField]
    protected int _damage = 20;

    protected Transform _transform;
    protected Rigidbody _rigidbody;
    private float _timer;

    void Awake()
    {
        _transform = transform;
        _rigidbody = GetComponent<Rigidbody>();
    }

    private void OnEnable()
    {
        _timer = _lifeTime;
        if (HasShootAudio)
        {
            Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.OnSimpleProjectile);
        }
    }

    private void OnDisable()
    {
        if (_rigidbody != null)
        {
            _rigidbody.velocity = Vector3.zero;
        }

        TrailRenderer trail = GetComponentInChildren<TrailRenderer>();
        if (trail != null)
        {
            trail.Clear();
        }
    }

    void Update()
    {
        _rigidbody.velocity = _transform.forward * _speed;

        _timer -= Time.deltaTime;
        if (_timer <= 0)
        {
            gameObject.SetActive(false);
        }
    }

    private void OnTriggerEnter(Collider c)
    {
        // Substring test, as in RockProjectile: "Player_IgnoreCollision" passes through both the
        // Player and the IgnoreCollision tags.
        if (_tagToIgnore.Contains(c.tag) || c.tag == "Untagged")
        {
            return;
        }

        // A target outside the main camera's view only retires the projectile.
        Vector3 screenPos = Camera.main.WorldToViewportPoint(c.gameObject.transform.position);
        if (screenPos.x > 1.0001f || screenPos.x < -0.001f || screenPos.y > 1.0001f || screenPos.y < -0.001f)
        {
            gameObject.SetActive(false);
            return;
        }

        if (HasImpactAudio)
        {
            Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.OnProjectileExplosion);
        }
        CauseDamage(c);

        if (_explosionEffect != null)
        {
            GameObject explosion = Singleton<ObjectPool>.Instance.GetPooledGameObject(_explosionEffect.name);
            explosion.transform.position = transform.position;
        }

        gameObject.SetActive(false);
    }

    public virtual void CauseDamage(Collider c)
    {
        EntityHealthPoints target = c.GetComponent<EntityHealthPoints>();
        if (target != null)
            target.ReceiveDamage(_damage);
        else if (c.name == "DashCollider")
        {
            Singleton<EventsManager>.Instance.TriggerEvent(AchievementType.ManyDashImmunity);
        }
    }
}
