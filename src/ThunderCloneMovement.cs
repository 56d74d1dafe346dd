/*
 * Moves forward every physics step; enabling clears any leftover velocity.
 */
using UnityEngine;

public class ThunderCloneMovement : EntityMovement
{
    void FixedUpdate()
    {
         MoveForward();
    }

    void OnEnable()
    {
        GetComponent<Rigidbody>().velocity = Vector3.zero;
    }
}
