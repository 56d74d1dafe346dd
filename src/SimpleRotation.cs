/*
 * Spins about its local up axis, RotationSpeed degrees per second.
 */
using UnityEngine;

public class SimpleRotation : MonoBehaviour
{
    public float RotationSpeed;

    void Update()
    {
        transform.Rotate(Vector3.up, RotationSpeed * Time.deltaTime);
    }
}
