/*
 * Rotate faces along its argument treated as an offset from the current position, not a world
 * point, and SpineRotate is left empty for subclasses to override.
 */
using UnityEngine;
using UnityEngine.AI;

public class EntityRotation : MonoBehaviour {

    protected EnemyManager _entityManager;

    private Transform _transform;

    protected virtual void Awake() {
        _entityManager = GetComponent<EnemyManager>();
        _transform = GetComponent<Transform>();
    }

    public virtual void Rotate(Vector3 targetPosition) {        
        _transform.LookAt(_transform.position+targetPosition, Vector3.up);
    }

    public virtual void SpineRotate(Vector3 targetPosition) {
    }
}
