using UnityEngine;

// Blows the entity up: damages everything on the Player layer within Radius, then kills the entity.
public class KamikazeAttack : MonoBehaviour
{
    public int Damage = 30;
    public float Radius = 3f;
    public GameObject ExplosionVFX;

    private EntityManager _entityManager;

    private void Awake()
    {
        _entityManager = GetComponentInParent<EntityManager>();
    }

    public void ActivateKamikaze()
    {
        if (_entityManager.EntityHealthPoints.IsDead) return;

        Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.OnExplosion);
        Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.CameraShake);

        if (ExplosionVFX != null)
        {
            GameObject vfx = Singleton<ObjectPool>.Instance.GetPooledGameObject(ExplosionVFX.name);
            vfx.transform.position = transform.position;
        }

        Collider[] targets = Physics.OverlapSphere(transform.position, Radius, 1 << LayerMask.NameToLayer("Player"));
        for (int i = 0; i < targets.Length; i++)
        {
            EntityHealthPoints targetHealthPoints = targets[i].GetComponent<EntityHealthPoints>();
            if (targetHealthPoints != null)
            {
                targetHealthPoints.ReceiveDamage(Damage);
            }
        }

        // Dies through its health so death events, drops and the room count still happen.
        EntityHealthPoints healthPoints = _entityManager.EntityHealthPoints;
        healthPoints.ReceiveDamage(healthPoints._HealthPoints);
    }
}
