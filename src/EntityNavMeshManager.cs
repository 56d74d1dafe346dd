/*
 * Sets up and throttles an enemy's NavMeshAgent. OnEnable schedules LateEnable 0.25 s later and
 * picks a random repath interval between 0.1 and 0.3 s. LateEnable caches components, sets agent
 * speed from stats plus the global SpeedModifier, records it as _maxSpeed and enables the agent.
 * Until LateEnable runs, _navMesh is null, so SetEntityDestination and StopPathFinding do nothing.
 */
using UnityEngine;
using UnityEngine.AI;

public class EntityNavMeshManager : MonoBehaviour {

    EnemyManager _enemyManager;
    NavMeshAgent _navMesh;
    float _speedModifier = 0;
    float _navMeshUpdateTime;
    float _lastNavMeshUpdate;

    Rigidbody _rgdb;
    float _maxSpeed;
    /// <summary>
    /// Read by EntityMovement to restore agent speed after a speed debuff.
    /// </summary>
    public float _MaxSpeed { get { return _maxSpeed; } }

    private void OnEnable() {
        Invoke("LateEnable", 0.25f);
        _navMeshUpdateTime = Random.Range(0.1f, 0.3f);
    }
    
    void Update() {
        _lastNavMeshUpdate += Time.deltaTime;
    }

    public void SetNavMeshAgentActive(bool value) {
        _navMesh.enabled = value;
    }

    private void LateEnable() {
        // Skips setup if the object was deactivated during the delay.
        if (!gameObject.activeSelf) {
            return;
        }
        
        _enemyManager = GetComponent<EnemyManager>();
        _rgdb = _enemyManager.GetComponent<Rigidbody>();
        _navMesh = _enemyManager.EntityNavMesh;
        _navMesh.speed = _enemyManager.EnemyStats.MovementSpeed + FighterStats.SpeedModifier;

        if (_enemyManager.EnemyStats.HasVariableSpeed) {
            // The integer range gives 0, 1 or 2 extra speed, which is included in _maxSpeed.
            int randomSpeed = Random.Range(0, 3);
            _navMesh.speed = _navMesh.speed + randomSpeed;
            _maxSpeed = _navMesh.speed;
        } else {
            _maxSpeed = _navMesh.speed;
        }
        _navMesh.enabled = true;
    }

    /// <summary>
    /// Has no null check, so it needs LateEnable to have run.
    /// </summary>
    public void SetDestination(Vector3 destination) {
        _navMesh.destination = destination;
    }

    public void SetEntityDestination(Vector3 destination) {
        if (_navMesh == null) {
            return;
        }

        // Rigidbody velocity is zeroed on every call, even when the repath is skipped.
        _rgdb.velocity = Vector3.zero;

        float distance = Vector3.Distance(destination, transform.position);

        // For example, with a 0.2 s interval a target 5 units away is skipped 0.1 s after the last
        // repath, while a target 0.8 units away repaths at once.
        if (distance > 1.0f && _lastNavMeshUpdate < _navMeshUpdateTime) {
            return;
        }

        _lastNavMeshUpdate = 0f;

        if (_navMesh == null) {
            return;
        }

        if (!_navMesh.enabled) {
            return;
        }

        _navMesh.isStopped = false;
        _navMesh.SetDestination(destination);
    }

    public void StopPathFinding() {
        if (_navMesh == null) {
            return;
        }

        if (!_navMesh.enabled) {
            return;
        }
        _navMesh.velocity = Vector3.zero;
        _navMesh.isStopped = true;
    }

    public void IncreaseSpeedModifier(float amount) {
        _speedModifier += amount;
        // Speed is rebuilt from the stat speed, which does not include the random bonus from
        // LateEnable.
        _navMesh.speed = _enemyManager.EnemyStats.MovementSpeed + FighterStats.SpeedModifier + _speedModifier;
    }

    public void DecreaseSpeedModifier(float amount) {
        _speedModifier -= amount;
        _navMesh.speed = _enemyManager.EnemyStats.MovementSpeed + FighterStats.SpeedModifier + _speedModifier;
    }
}
