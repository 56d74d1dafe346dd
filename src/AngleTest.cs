/*
 * Each frame, measures the signed angle about world Y from the A-to-B vector to this object's
 * right axis. GetDirection sorts an angle in degrees into one of four labels.
 */
using UnityEngine;

public class AngleTest : MonoBehaviour
{
    public Transform A;
    public Transform B;

    void Update()
    {
        Vector3 AB = B.position - A.position;

        float angle = Vector3.SignedAngle(AB, transform.right, Vector3.up);
    }

    /// <summary>
    /// The ±45 and ±135 edges go to cima or baixo. For example, 45 gives cima, 136 gives esquerda
    /// and 0 gives direita. Only NaN fails every test and returns none.
    /// </summary>
    string GetDirection(float angle)
    {
        if (angle >= 45 && angle <= 135)
        {
            return "cima";
        }
        else if (angle <= -45 && angle >= -135)
        {
            return "baixo";
        }
        else if (angle > 135 || angle < -135)
        {
            return "esquerda";
        }
        else if (angle > -45 && angle < 45)
        {
            return "direita";
        }
        else
        {
            return "none";
        }
    }
}
