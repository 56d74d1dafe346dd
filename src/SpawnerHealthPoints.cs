/*
 * Runs a spawner's health and destruction: health is set per level on enable, and each hit shakes
 * the object and swaps the model at half and at zero health. Death starts a one-second destruction
 * coroutine. It also subscribes to RoomClear, whose handler drops essence and a life crystal when
 * those components are present and then unsubscribes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnerHealthPoints : EntityHealthPoints
{
    public GameObject FullModel;
    public GameObject HalfModel;
    public GameObject QuarterModel;
    public GameObject Stone;
    private ObjectShake _shake;
    public ParticleSystem DamageParticles;
    public SpawnActive SpawnActiveIcon;
    public GameObject ExplosionPrefab;

    private Coroutine _destructionCoroutine;
    private int _initialHealthPoints;

    protected override void Awake()
    {
        base.Awake();

        _shake = GetComponentInChildren<ObjectShake>();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        
        // Set after base.OnEnable, so these values replace anything the base assigned: levels 2
        // and 3 get 200, and any other level gets 120.
        if(LevelLoader.CurrentLevel == 2)
            _healthPoints = 200;
        else if(LevelLoader.CurrentLevel == 3)
            _healthPoints = 200;
        else
            _healthPoints = 120;

        _initialHealthPoints = _healthPoints;
    }

    public override void ReceiveDamage(int damageAmount)
    {
        if (IsDead) return;

        // Hits are ignored while the destruction coroutine runs. The visuals are checked after
        // base.ReceiveDamage, so they see the reduced health.
        if (_destructionCoroutine == null)
        {
            _shake.shakeDuration = 0.1f;
            _shake.shakeAmount = 0.2f;
            _shake.OnHit();
            
            base.ReceiveDamage(damageAmount);
            HandleSpawnerDestructionVisuals();
        }
    }

    protected override void OnDeath()
    {
        // Prevents a second coroutine and a second RoomClear subscription while destruction is
        // under way.
        if (_destructionCoroutine != null) return;

        _destructionCoroutine = StartCoroutine(Destruction());
        Singleton<EventsManager>.Instance.StartListening(EventsTypes.RoomClear, OnRoomClear);
    }

    private IEnumerator Destruction()
    {
        _entityManager.EntityMeshEffects.DisableEffect(MeshEffectType.Fire);

        // Untagging the spawner and moving it to the Default layer stops anything that selects by
        // its tag or layer from matching it during the wait.
        gameObject.tag = "Untagged";
        gameObject.layer = LayerMask.NameToLayer("Default");
        
        yield return new WaitForSeconds(1f);
        
        Combustion combustion = GetComponent<Combustion>();
        if (combustion != null)
        {
            combustion.Explode();
        }
        LevelGenerator.CurrentRoom.GetComponent<RoomManager>().ForceRemoveFromEnemiesList(gameObject);
        SpawnActiveIcon.DeactiveteIcon();
        _destructionCoroutine = null;
    }

    public void ResetSpawnerVisuals()
    {
        FullModel.SetActive(true);
        HalfModel.SetActive(false);
        QuarterModel.SetActive(false);
        Stone.SetActive(true);
    }

    private void HandleSpawnerDestructionVisuals()
    {
        // Checking activeSelf makes each swap fire only once until ResetSpawnerVisuals. With 120
        // health, a hit that leaves 60 or less shows the half model. A hit from above 60 straight
        // to 0 or below skips the half model and goes to the quarter model.
        if (_healthPoints > 0 && _healthPoints <= _initialHealthPoints * 0.5f && !HalfModel.activeSelf)
        {
            FullModel.SetActive(false);
            HalfModel.SetActive(true);
            DamageParticles.Play();
            Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.CameraShake);
            Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.SpawnerDestroyed);
        }

        if (_healthPoints <= 0 && !QuarterModel.activeSelf)
        {
            FullModel.SetActive(false);
            HalfModel.SetActive(false);
            QuarterModel.SetActive(true);
            Stone.SetActive(false);
            DamageParticles.Play();
            Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.CameraShake);
            Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.SpawnerDestroyed);
        }
    }

    /// <summary>
    /// Unity also calls a MonoBehaviour method named Reset in the editor when the component is
    /// added or reset. This method restores health only, not the models.
    /// </summary>
    public void Reset()
    {
        if (LevelLoader.CurrentLevel == 2)
            _healthPoints = 200;
        else if (LevelLoader.CurrentLevel == 3)
            _healthPoints = 200;
        else
            _healthPoints = 120;
        
        _initialHealthPoints = _healthPoints;
    }

    private void OnRoomClear()
    {
        EssenceDrop essencedrop = GetComponent<EssenceDrop>();
        if (essencedrop != null)
        {
            essencedrop.Drop();
        }

        LifeCrystalDrop lifedrop = GetComponent<LifeCrystalDrop>();
        if (lifedrop != null)
        {
            lifedrop.Drop();
        }
        Singleton<EventsManager>.Instance.StopListening(EventsTypes.RoomClear, OnRoomClear);
    }
}
