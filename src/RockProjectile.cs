/*
 * A pooled projectile whose Rigidbody velocity stays at its forward direction times _speed, with
 * the speed optionally picked at random on each enable. When it hits a tagged collider that is not
 * ignored and is inside the main camera's view, it deals damage and places a pooled explosion at
 * its position. It then deactivates itself for reuse and may spawn a bouncing rock. Disabling
 * clears its velocity and trail, so a reused instance carries no leftover motion or trail.
 */
using UnityEngine;

public class RockProjectile : MonoBehaviour
{
    public string _tagToIgnore;
    public GameObject _explosionEffect;
    public bool _withAdjust = false;
    public bool HasImpactAudio = false;
    public bool HasShootAudio = false;
    public bool VariantSpeed = false;

    public float MinSpeed;
    public float MaxSpeed;

    protected Transform _transform;
    protected Rigidbody _rigidbody;
    public bool HasMovementation = true;
    public float _speed = 30f;
    [SerializeField]
    protected int _damage = 20;

    public GameObject BouncingRock;
    public float ChanceToBounce;

    void Start()
    {
        // Update relies on these cached references, which are set only here.
        _transform = transform;
        _rigidbody = GetComponent<Rigidbody>();
    }

    private void OnDisable()
    {
        if (_rigidbody != null)
        {
            _rigidbody.velocity = new Vector3(0, 0, 0);
        }
        // Looks for the trail under the first child. Clearing it stops a reused projectile from
        // drawing a streak back to its previous position.
        TrailRenderer Trail = transform.GetChild(0).GetComponentInChildren<TrailRenderer>();

        if(Trail != null)
        {
            Trail.Clear();
        }
    }
    

    private void OnEnable()
    {
        if(HasShootAudio)
        {
            Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.OnSimpleProjectile);
        }
        if(VariantSpeed)
        {
            // A new speed is picked on each enable, so each reuse from the pool can fly at a
            // different speed.
            float customSpeed = Random.Range(MinSpeed, MaxSpeed);
            _speed = customSpeed;
        }
    }

    void Update()
    {
        if (HasMovementation)
        {
            // Velocity is reassigned every frame, so collisions or forces cannot bend the path
            // while HasMovementation is set.
            _rigidbody.velocity = _transform.forward * _speed;
        }
    }

    private void OnTriggerEnter(Collider c)
    {
        // Contains checks the tag against one string, so any tag that appears inside it is
        // skipped. For example, "PlayerShield" ignores both "Player" and "Shield".
        if (_tagToIgnore.Contains(c.tag) || c.tag == "Untagged")
        {
            return;
        }

        Vector3 screenPos = Camera.main.WorldToViewportPoint(c.gameObject.transform.position);
        // Viewport coordinates run from 0 to 1 across the screen. A hit on an object outside that
        // range, give or take a small margin, retires the projectile with no damage or explosion.
        if (screenPos.x > 1.0001f || screenPos.x < -0.001f || screenPos.y > 1.0001f || screenPos.y < -0.001f)
        {
            gameObject.SetActive(false);
            return; //player out of screen
        }


        if (HasImpactAudio)
        {
            Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.OnProjectileExplosion);
        }
        CauseDamage(c);
        GameObject Explosion = Singleton<ObjectPool>.Instance.GetPooledGameObject(_explosionEffect.name);
        Explosion.transform.position = transform.position;

        // Deactivating triggers OnDisable, which zeroes the velocity and clears the trail. The
        // bounce roll below still runs and uses this object's position.
        gameObject.SetActive(false);

        float random = Random.Range(0f, 100);
        // ChanceToBounce acts as a percentage: with 25, about a quarter of hits spawn a bouncing
        // rock, made with Instantiate rather than taken from the pool.
        if (random < ChanceToBounce)
        {
            Instantiate(BouncingRock, transform.position, Quaternion.identity);
        }
    }

    public virtual void CauseDamage(Collider c)
    {
        // Damages the collider's EntityHealthPoints if it has one. Otherwise, a collider named
        // DashCollider raises the dash-immunity achievement event.
        EntityHealthPoints target = c.GetComponent<EntityHealthPoints>();
        if (target != null)
            target.ReceiveDamage(_damage);
        else if(c.name == "DashCollider")
        {
            Singleton<EventsManager>.Instance.TriggerEvent(AchievementType.ManyDashImmunity);
        }
    }
}
