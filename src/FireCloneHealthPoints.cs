/*
 * The fire clone dies after 3 seconds or when it touches an Enemy or Obstacle. A hit first
 * attaches a Combustion component, so that death explodes, while a timeout death only disables the
 * clone. OnEnable restores the full lifetime for reuse.
 */
using UnityEngine;

public class FireCloneHealthPoints : EntityHealthPoints
{
    public GameObject _combustionEffect;
    public GameObject _explosionEffect;

    float _lifeTime = 3;

    protected override void Awake()
    {
        base.Awake();
    }

    void OnEnable()
    {
        _lifeTime = 3;
    }

    void PrepareCombustion()
    {
        Combustion combustion = gameObject.AddComponent<Combustion>();
        combustion.SetupCombustion(_combustionEffect, _explosionEffect);
        combustion.ModifyCombustionValue(1);
    }

    void Update()
    {
        _lifeTime -= Time.deltaTime;
        if (_lifeTime <= 0)
            OnDeath();
    }

    protected override void OnDeath()
    {
        Combustion combustion = GetComponent<Combustion>();
        if (combustion != null)
            combustion.Explode();

        gameObject.SetActive(false);
    }

    private void OnTriggerEnter(Collider other)
    {
        // Room border triggers are ignored, so the clone passes through them.
        if (other.gameObject.layer == LayerMask.NameToLayer("RoomBorder"))
            return;

        if (other.tag == "Enemy" || other.tag == "Obstacle")
        {
            PrepareCombustion();
            OnDeath();
        }
    }
}
