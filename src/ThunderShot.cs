/*
 * A pooled projectile driven forward at _speed through its Rigidbody. When it strikes a tagged,
 * non-ignored collider inside the main camera's view, it damages the target, shows a pooled
 * explosion and deactivates. It also adds one charge of Staticity to the target, attaching that
 * component with the Thunder prefab on the first hit. Every fifth charge on a target sets off the
 * thunder strike that Staticity handles.
 */
using UnityEngine;

public class ThunderShot : MonoBehaviour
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

    public GameObject Thunder;

    void Start()
    {
        // Update uses these cached references, and they are set only here.
        _transform = transform;
        _rigidbody = GetComponent<Rigidbody>();
    }

    private void OnDisable()
    {
        if (_rigidbody != null)
        {
            _rigidbody.velocity = new Vector3(0, 0, 0);
        }
        // Clearing the trail under the first child keeps a reused shot from drawing a line from
        // where it last vanished.
        TrailRenderer Trail = transform.GetChild(0).GetComponentInChildren<TrailRenderer>();

        if (Trail != null)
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
            // Each enable from the pool can roll a different speed between MinSpeed and MaxSpeed.
            float customSpeed = Random.Range(MinSpeed, MaxSpeed);
            _speed = customSpeed;
        }
    }

    void Update()
    {
        if (HasMovementation)
        {
            // Reassigned every frame, so the shot holds a straight line at constant speed.
            _rigidbody.velocity = _transform.forward * _speed;
        }
    }

    private void OnTriggerEnter(Collider c)
    {
        // Skips untagged colliders and any tag that appears inside the _tagToIgnore string.
        if (_tagToIgnore.Contains(c.tag) || c.tag == "Untagged")
        {
            return;
        }

        Vector3 screenPos = Camera.main.WorldToViewportPoint(c.gameObject.transform.position);
        // Targets off screen in viewport terms, outside 0 to 1 with a small margin, take no damage
        // and gain no charge. The shot just disappears.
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

        // This runs OnDisable, but the method keeps going, so the Staticity steps below still run.
        gameObject.SetActive(false); 

        // The charge count lives on the struck object, so hits from every thunder shot add to the
        // same count. A newly added component gets the Thunder prefab through Setup before it is
        // used.
        Staticity Static = c.gameObject.GetComponent<Staticity>();
        if (Static == null)
        { 
            Static = c.gameObject.AddComponent<Staticity>();
            Static.Setup(Thunder);
        }

        // On the fifth charge, Staticity spawns the thunder and deals its own damage inside this
        // same call.
        Static.IncreaseStaticity();
    }

    public virtual void CauseDamage(Collider c)
    {
        // Hits an EntityHealthPoints on the collider if there is one. Otherwise, a collider named
        // DashCollider triggers the dash-immunity achievement.
        EntityHealthPoints target = c.GetComponent<EntityHealthPoints>();
        if (target != null)
            target.ReceiveDamage(_damage);
        else if(c.name == "DashCollider")
        {
            Singleton<EventsManager>.Instance.TriggerEvent(AchievementType.ManyDashImmunity);
        }
    }
}
