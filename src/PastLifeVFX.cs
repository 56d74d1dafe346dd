/*
 * ActivateVFX plays a rune reveal: it waits 1.5 seconds, triggers the Activate animation, waits 1
 * more second, then plays the particles. On GameOver the rune's scale is set to zero to hide it.
 */
using System.Collections;
using UnityEngine;

public class PastLifeVFX : MonoBehaviour
{
    public ParticleSystem Particles;
    public Animator RuneAnimator;

    private void Awake()
    {
        EventsManager.Instance.StartListening(EventsTypes.GameOver, ResetVFX);
    }

    private void ResetVFX()
    {
        RuneAnimator.transform.localScale = Vector3.zero;
    }

    public void ActivateVFX()
    {
        StartCoroutine(VFX_Coroutine());
    }

    private IEnumerator VFX_Coroutine()
    {
        yield return new WaitForSeconds(1.5f);
        RuneAnimator.SetTrigger("Activate");
        yield return new WaitForSeconds(1f);
        Particles.Play();
    }
}
