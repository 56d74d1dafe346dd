/*
 * Preactivate shows the landing area. BeginAttack snaps the entity to the ground, swaps the
 * indicator for the damage collider and spawns the impact effect. EndAttack hides both and
 * restores walking, using the entity manager that BeginAttack stored; called before any
 * BeginAttack, it only hides the objects. Disabling hides the collider and indicator but does not
 * restore walking.
 */
using UnityEngine;

// Ends a JumpFly/FlyFollow: the flying entity drops to the ground, hits the area and walks again.
public class FlyImpactAttack : MonoBehaviour
{
    public GameObject AreaIndicator;
    public GameObject ImpactCollider;
    public GameObject ImpactVFX;

    private EntityManager _entityManager;

    private void Awake()
    {
        SetActive(ImpactCollider, false);
        SetActive(AreaIndicator, false);
    }

    private void OnDisable()
    {
        SetActive(ImpactCollider, false);
        SetActive(AreaIndicator, false);
    }

    public void Preactivate()
    {
        SetActive(AreaIndicator, true);
    }

    public void BeginAttack(EntityManager entityManager)
    {
        _entityManager = entityManager;

        // Slams straight down onto the walkable ground under the entity.
        Vector3 ground = entityManager.transform.position;
        RaycastHit hit;
        // The ray starts 100000 units up and casts down without limit against WalkableGround only,
        // so the nearest hit is the top ground surface. With no hit, the entity keeps its height
        // and the effect still spawns where it is.
        if (Physics.Raycast(ground + Vector3.up * 100000, Vector3.down, out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer("WalkableGround")))
        {
            ground.y = hit.point.y;
            entityManager.transform.position = ground;
        }

        SetActive(AreaIndicator, false);
        SetActive(ImpactCollider, true);
        Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.OnFlyImpactAttack);
        Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.CameraShake);

        if (ImpactVFX != null)
        {
            GameObject vfx = Singleton<ObjectPool>.Instance.GetPooledGameObject(ImpactVFX.name);
            vfx.transform.position = ground;
        }
    }

    public void EndAttack()
    {
        SetActive(ImpactCollider, false);
        SetActive(AreaIndicator, false);

        if (_entityManager == null) return;

        // Undoes FlyFollowAction's ground collider and JumpFlyAction's disabled agent.
        PlayerHeightCorrection flyCollider = _entityManager.GetComponentInChildren<PlayerHeightCorrection>();
        if (flyCollider != null)
        {
            flyCollider.gameObject.SetActive(false);
        }

        // Only an EnemyManager carries EntityNavMesh. For other managers the cast yields null, and
        // only the collider step applies.
        EnemyManager enemyManager = _entityManager as EnemyManager;
        if (enemyManager != null && enemyManager.EntityNavMesh != null)
        {
            enemyManager.EntityNavMesh.enabled = true;
        }
    }

    private static void SetActive(GameObject target, bool value)
    {
        if (target != null)
        {
            target.SetActive(value);
        }
    }
}
