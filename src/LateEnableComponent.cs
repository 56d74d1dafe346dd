/*
 * Enables Component Delay seconds after this object is enabled. If HasDeactivateTime is set, it
 * disables Component again DeactivateTime seconds later. DeactivateOnDisable turns Component off
 * when this object is disabled. Unity stops coroutines on deactivation, so every enable restarts
 * the delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LateEnableComponent : MonoBehaviour
{
    public float Delay;
    public MonoBehaviour Component;
    public bool DeactivateOnDisable;
    public bool HasDeactivateTime;
    public float DeactivateTime;
    private void OnEnable()
    {
        StartCoroutine(DelayCoroutine());
    }

    private void OnDisable()
    {
        if (DeactivateOnDisable)
        {
            Component.enabled =false;
        }
    }

    IEnumerator DelayCoroutine()
    {
        yield return new WaitForSeconds(Delay);
        Component.enabled = true;
        if (HasDeactivateTime)
        {
            StartCoroutine(LateDesableCoroutine());
        }
    }

    IEnumerator LateDesableCoroutine()
    {
        yield return new WaitForSeconds(DeactivateTime);
        Component.enabled = false;
    }
}
