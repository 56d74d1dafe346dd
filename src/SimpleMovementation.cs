/*
 * Each time the object is enabled, waits Delay seconds and then sets the Rigidbody's velocity
 * once, along forward at Velocity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SimpleMovementation : MonoBehaviour
{
    public float Velocity;
    public float Delay;
    public Rigidbody _rgbd;

    private void OnEnable()
    {
        StartCoroutine(DelayVelocity());
    }

    private IEnumerator DelayVelocity()
    {
        yield return new WaitForSeconds(Delay);
        _rgbd.velocity = transform.forward * Velocity;
    }
}
