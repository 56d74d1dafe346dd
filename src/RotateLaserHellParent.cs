/*
 * Spins this object at RotateSpeed degrees per second, independently of the parent's yaw.
 */
using UnityEngine;

public class RotateLaserHellParent : MonoBehaviour
{
    public float RotateSpeed;
    private float angle = 0;
    
    void Start()
    {

    }

    void Update()
    {
        // Subtracting the parent's world yaw leaves the angle that accumulates each frame as the
        // only turn.
        transform.localEulerAngles = new Vector3(0, -transform.parent.eulerAngles.y + angle, 0);
        angle += Time.deltaTime * RotateSpeed;
    }
}
