/*
 * Hides the player's mesh and hand and plays the dash particles during a transition.
 * EndTransitionVFX undoes what BeginTransitionVFX sets.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class PlayerTransitionVFX : Singleton<PlayerTransitionVFX>
{
    public GameObject EntityMesh;
    public GameObject EntityHand;
    public ParticleSystem DashVisual;

    protected override void Awake()
    {
        base.Awake();
    }
    public void BeginTransitionVFX()
    {
        DashVisual.Play();
        EntityMesh.SetActive(false);
        EntityHand.SetActive(false);
    }

    public void EndTransitionVFX()
    {
        DashVisual.Stop();
        EntityMesh.SetActive(true);
        EntityHand.SetActive(true);
    }
}
