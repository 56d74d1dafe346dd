/*
 * Spins the object around the world origin, about the vertical axis, at `RotationSpeed` degrees
 * per second.
 */
using UnityEngine;

public class CameraCircularOrbit : MonoBehaviour
{
    public float RotationSpeed;
	
    private void Update()
    {
        transform.RotateAround(Vector3.zero, Vector3.up, RotationSpeed * Time.deltaTime);
    }
}
