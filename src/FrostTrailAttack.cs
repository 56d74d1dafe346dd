/*
 * Preactivate turns on the trail effect, BeginAttack starts spawning, and EndAttack stops spawning
 * and hides the effect. Disabling the component ends the attack too.
 */
using UnityEngine;

// While active, leaves a pooled frost piece at the entity's feet every SpawnInterval seconds.
public class FrostTrailAttack : MonoBehaviour
{
    public GameObject TrailPrefab;
    public GameObject TrailVFX;
    public float SpawnInterval = 0.2f;
    public bool IsActive;

    private float _spawnTimer;

    private void OnDisable()
    {
        EndAttack();
    }

    public void Preactivate()
    {
        if (TrailVFX != null)
        {
            TrailVFX.SetActive(true);
        }
    }

    public void BeginAttack()
    {
        IsActive = true;
        _spawnTimer = 0;
        Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.OnFrostAttack);
    }

    public void EndAttack()
    {
        IsActive = false;
        if (TrailVFX != null)
        {
            TrailVFX.SetActive(false);
        }
    }

    private void Update()
    {
        if (!IsActive) return;

        // BeginAttack zeroes the timer, so the first piece drops on the next active frame. After
        // that one drops every SpawnInterval: at 60 fps and 0.2 s, about every 12 frames.
        _spawnTimer -= Time.deltaTime;
        if (_spawnTimer > 0) return;

        _spawnTimer = SpawnInterval;
        GameObject trail = Singleton<ObjectPool>.Instance.GetPooledGameObject(TrailPrefab.name);
        trail.transform.position = transform.position;
        trail.transform.rotation = transform.rotation;
    }
}
