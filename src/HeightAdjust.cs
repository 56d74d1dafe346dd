/*
 * While IsAdjusting is true, each physics step snaps the object's height onto the Obstacle-layer
 * surface found beneath it.
 */
using UnityEngine;

public class HeightAdjust : MonoBehaviour
{
    public bool IsAdjusting;

    private Transform _transform;

    private void Start()
    {
        _transform = transform;
    }

    private void FixedUpdate()
    {
        if (!IsAdjusting)
        {
            return;
        }

        RaycastHit hit;
        // Casting from 100 units up also finds surfaces up to that height above the object; a miss
        // leaves its height unchanged.
        if (Physics.Raycast(_transform.position + Vector3.up * 100.0f,
            Vector3.down, out hit, Mathf.Infinity,
            (1 << LayerMask.NameToLayer("Obstacle"))))
        {
            var position = _transform.position;
            position.y = hit.point.y;
            _transform.position = position;
        }
    }
}
