using UnityEngine;

/// <summary>
/// Turns this object every frame to face the main camera.
/// </summary>
public class LookAtCamera : MonoBehaviour
{
    private Transform _cameraTransform;

    // Start is called before the first frame update
    void Start()
    {
        // Read once in Start; if the main camera is replaced later, this keeps the old transform.
        _cameraTransform = Camera.main.GetComponent<Transform>();
    }

    void Update()
    {
        // LookAt points the local +Z axis toward the camera.
        transform.LookAt(_cameraTransform);
    }
}
