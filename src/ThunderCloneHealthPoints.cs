/*
 * The thunder clone lives 3 seconds or until it touches an Enemy or Environment collider. Either
 * way it places a pooled pulse effect at its position and disables itself. OnEnable restores the
 * lifetime for reuse.
 */
using UnityEngine;

public class ThunderCloneHealthPoints : EntityHealthPoints
{
    public GameObject PulseEffectPrefab;

    float _lifeTime = 3;

    protected override void Awake()
    {
        base.Awake();
    }

    void OnEnable()
    {
        _lifeTime = 3;
    }

    void Update()
    {
        _lifeTime -= Time.deltaTime;
        if (_lifeTime <= 0)
            OnDeath();
    }

    protected override void OnDeath()
    {
        GameObject pulseEffect = Singleton<ObjectPool>.Instance.GetPooledGameObject(PulseEffectPrefab.name);
        pulseEffect.transform.position = transform.position;

        gameObject.SetActive(false);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Enemy" || other.tag == "Environment")
            OnDeath();
    }
}
