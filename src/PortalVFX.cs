/*
 * Switches a portal's effects between a single and a double particle set and plays or stops every
 * particle system in the active set.
 */
using UnityEngine;

public class PortalVFX : MonoBehaviour
{
    public GameObject SingleVFX;
    public GameObject DoubleVFX;

    private GameObject _portalsParent;
    private ParticleSystem[] _particlesSystems;

    private void Awake()
    {
        _portalsParent = SingleVFX;
        // Awake caches the particle systems under the single set, and SetDoublePortal swaps in
        // those under the double set.
        _particlesSystems = _portalsParent.GetComponentsInChildren<ParticleSystem>();
    }

    public void SetDoublePortal()
    {
        _portalsParent = DoubleVFX;
        SingleVFX.SetActive(false);
        DoubleVFX.SetActive(true);
        _particlesSystems = _portalsParent.GetComponentsInChildren<ParticleSystem>();
    }

    public void TogglePortal(bool state)
    {
        if (state == true)
        {
            for (int i = 0; i < _particlesSystems.Length; i++)
            {
                _particlesSystems[i].Play();
            }
        }
        else
        {
            for (int i = 0; i < _particlesSystems.Length; i++)
            {
                if (i == 0)
                {
                    // Only the first system found stops and clears its live particles at once; the
                    // others stop emitting and let their existing particles finish.
                    _particlesSystems[i].Stop(false, ParticleSystemStopBehavior.StopEmittingAndClear);
                }
                else
                {
                    _particlesSystems[i].Stop();
                }
            }
        }
    }
}
