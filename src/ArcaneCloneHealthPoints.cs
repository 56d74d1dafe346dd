using UnityEngine;

/// <summary>
/// Clone that draws the enemies' aim while it lives: 3 seconds, or until its health runs out.
/// ChangeTarget is raised on each enable and death, so TargetManager lists it and every enemy
/// picks its target again.
/// </summary>
public class ArcaneCloneHealthPoints : EntityHealthPoints
{
    float _lifeTime = 3;
    int _initialHealthPoints;

    protected override void Awake()
    {
        base.Awake();
        _initialHealthPoints = _healthPoints;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Pooled clones are re-enabled rather than recreated, so lifetime and health start over.
        _lifeTime = 3;
        _healthPoints = _initialHealthPoints;
        Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.ChangeTarget);
    }

    void Update()
    {
        _lifeTime -= Time.deltaTime;
        if (_lifeTime <= 0)
            OnDeath();
    }

    protected override void OnDeath()
    {
        gameObject.SetActive(false);
        Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.ChangeTarget);
    }
}
