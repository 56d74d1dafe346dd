/*
 * Triggers player effects by a substring of their name. Matching objects in VFX_onActivate are
 * switched on if inactive, and matching objects in VFX_onPlay have their ParticleSystem played.
 */
using UnityEngine;

public class PlayerVFXActivator : MonoBehaviour
{
    public GameObject[] VFX_onActivate;
    public GameObject[] VFX_onPlay;

    public void ActivateVFX(string name)
    {
        foreach (GameObject vfx in VFX_onActivate)
        {
            // Contains matches any object whose name includes the given text, so a short name can
            // match several effects.
            if (vfx.name.Contains(name) && !vfx.gameObject.activeSelf)
            {
                vfx.gameObject.SetActive(true);
            }
        }
        foreach (GameObject vfx in VFX_onPlay)
        {
            if (vfx.name.Contains(name))
            {
                vfx.gameObject.GetComponent<ParticleSystem>().Play();
            }
        }

    }
}
