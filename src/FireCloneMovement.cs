/*
 * Moves forward only while walkable ground lies within 1 unit. Off the ground, horizontal velocity
 * is divided by 1.05 each physics step and vertical velocity is kept. _rgbd is set in Start, so
 * OnEnable checks it for null.
 */
using UnityEngine;

public class FireCloneMovement : EntityMovement
{
    Rigidbody _rgbd;

    void Start()
    {
        _rgbd = GetComponent<Rigidbody>();
    }

    void OnEnable()
    {
        if (_rgbd != null)
            _rgbd.velocity = Vector3.zero;
    }

    void FixedUpdate()
    {
        if (Physics.CheckSphere(transform.position, 1, 1 << LayerMask.NameToLayer("WalkableGround")))
        {
            MoveForward();
        }
        else
        {
            _rgbd.velocity = new Vector3(_rgbd.velocity.x / 1.05f, _rgbd.velocity.y, _rgbd.velocity.z / 1.05f);
        }
    }
}
