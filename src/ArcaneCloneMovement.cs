/*
 * Moves the clone forward every physics step; re-enabling zeroes its leftover velocity.
 */
using UnityEngine;

public class ArcaneCloneMovement : EntityMovement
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
