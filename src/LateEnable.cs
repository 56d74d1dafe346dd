/*
 * Each time this component is enabled, it plays AudioOnActivate if it has both an AudioSource and
 * that clip. After Delay seconds it activates Object. When HasDeactivateTime is set, a second
 * coroutine waits DeactivateTime more, plays AudioOnDeactivate and deactivates Object.
 */
using System.Collections;
using UnityEngine;

public class LateEnable : MonoBehaviour
{
    public float Delay;
    public GameObject Object;
    public bool DeactivateOnDisable;

    public bool HasDeactivateTime;
    public float DeactivateTime;

    /// <summary>
    /// This is found on this same GameObject in Awake and stays null when absent, which silences
    /// both clips.
    /// </summary>
    private AudioSource _audioSource;
    public AudioClip AudioOnActivate;
    public AudioClip AudioOnDeactivate;

    void Awake()
    {
        _audioSource = GetComponent<AudioSource>();
    }

    void OnEnable()
    {
        if (_audioSource != null)
        {
            if (AudioOnActivate != null)
            {
                _audioSource.clip = AudioOnActivate;
                _audioSource.Play();
            }
        }
        StartCoroutine(DelayCoroutine());
    }

    void OnDisable()
    {
        if (DeactivateOnDisable)
        {
            Object.SetActive(false);
        }
    }

    IEnumerator DelayCoroutine()
    {
        yield return new WaitForSeconds(Delay);

        Object.SetActive(true);

        if (HasDeactivateTime)
            StartCoroutine(LateDesableCoroutine());
    }

    IEnumerator LateDesableCoroutine()
    {
        // The wait starts once Object is activated, so Object goes inactive Delay plus
        // DeactivateTime seconds after enable; for example, 1 and 2 give 3 seconds.
        yield return new WaitForSeconds(DeactivateTime);
        if (_audioSource != null)
        {
            if (AudioOnDeactivate != null)
            {
                _audioSource.clip = AudioOnDeactivate;
                _audioSource.Play();
            }
        }
        Object.SetActive(false);
    }
}
