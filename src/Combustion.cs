using UnityEngine;

/// <summary>
/// Burn left by fire spells. Each hit raises the combustion value, up to 1, and the value sets the
/// reach and damage of the explosion given off when the burning entity dies.
/// </summary>
public class Combustion : MonoBehaviour
{
    public float MinExplosionRadius = 2f;
    public float MaxExplosionRadius = 6f;
    public int MaxExplosionDamage = 60;

    private GameObject _combustionEffectPrefab;
    private GameObject _explosionEffectPrefab;
    private GameObject _combustionEffect;
    private EntityManager _entityManager;
    private float _combustionValue = 0.05f;
    private bool _exploded;

    public void SetupCombustion(GameObject combustionEffect, GameObject explosionEffect)
    {
        _combustionEffectPrefab = combustionEffect;
        _explosionEffectPrefab = explosionEffect;
        _entityManager = GetComponent<EntityManager>();

        if (_entityManager != null && _entityManager.EntityMeshEffects != null)
        {
            _entityManager.EntityMeshEffects.SetupEffect(MeshEffectType.Fire);
        }

        if (_combustionEffectPrefab != null)
        {
            _combustionEffect = Singleton<ObjectPool>.Instance.GetPooledGameObject(_combustionEffectPrefab.name);
            _combustionEffect.transform.position = transform.position;
        }
    }

    public void ModifyCombustionValue(float amount)
    {
        _combustionValue = Mathf.Clamp01(_combustionValue + amount);
    }

    void Update()
    {
        // The flames follow the entity without being parented to it, so they go back to the pool
        // on their own.
        if (_combustionEffect != null)
        {
            _combustionEffect.transform.position = transform.position;
        }
    }

    /// <summary>
    /// Damages every other enemy in reach; an enemy killed here that burns too explodes in turn.
    /// The component removes itself afterwards, so a pooled entity starts its next life unburnt.
    /// </summary>
    public void Explode()
    {
        if (_exploded)
        {
            return;
        }
        _exploded = true;

        float radius = MinExplosionRadius + (MaxExplosionRadius - MinExplosionRadius) * _combustionValue;
        int damage = (int)(MaxExplosionDamage * _combustionValue);

        Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.OnExplosion);

        if (_explosionEffectPrefab != null)
        {
            GameObject explosion = Singleton<ObjectPool>.Instance.GetPooledGameObject(_explosionEffectPrefab.name);
            explosion.transform.position = transform.position;
            explosion.transform.localScale = Vector3.one * radius / MinExplosionRadius;
        }

        Collider[] hits = Physics.OverlapSphere(transform.position, radius);
        for (int i = 0; i < hits.Length; i++)
        {
            EntityHealthPoints target = hits[i].GetComponent<EntityHealthPoints>();
            if (target == null || target.gameObject == gameObject || !target.CompareTag("Enemy") || target.IsDead)
            {
                continue;
            }

            target.ReceiveDamage(damage);
            if (target.IsDead)
            {
                Singleton<EventsManager>.Instance.TriggerEvent(AchievementType.ManyKillsExplosion);
            }
        }

        StopBurning();
        Destroy(this);
    }

    private void OnDisable()
    {
        StopBurning();
        if (!_exploded)
        {
            _exploded = true;
            Destroy(this);
        }
    }

    private void StopBurning()
    {
        if (_combustionEffect != null)
        {
            _combustionEffect.SetActive(false);
            _combustionEffect = null;
        }

        if (_entityManager != null && _entityManager.EntityMeshEffects != null)
        {
            _entityManager.EntityMeshEffects.DisableEffect(MeshEffectType.Fire);
        }
    }
}
