/*
 * Preactivate shows the area indicator, BeginAttack shakes the camera and deactivates each
 * matching clone in one physics query, and EndAttack hides the indicator again. Disabling the
 * component also runs EndAttack, so the indicator is hidden along with it.
 */
using UnityEngine;

// Destroys the player's clones (found as DetectCloneDecision finds them) within Radius.
public class DestroyCloneAttack : MonoBehaviour
{
    public float Radius = 8f;
    public GameObject AreaIndicator;
    public GameObject DestroyVFX;

    private void OnDisable()
    {
        EndAttack();
    }

    public void Preactivate()
    {
        if (AreaIndicator != null)
        {
            AreaIndicator.SetActive(true);
        }
    }

    public void BeginAttack()
    {
        Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.CameraShake);

        // Only colliders on the Player layer are returned. Among them, an object whose name lacks
        // "Clone", or that is already inactive, is skipped.
        Collider[] colliders = Physics.OverlapSphere(transform.position, Radius, 1 << LayerMask.NameToLayer("Player"));
        for (int i = 0; i < colliders.Length; i++)
        {
            GameObject clone = colliders[i].gameObject;
            if (!clone.name.Contains("Clone") || !clone.activeSelf) continue;

            if (DestroyVFX != null)
            {
                GameObject vfx = Singleton<ObjectPool>.Instance.GetPooledGameObject(DestroyVFX.name);
                vfx.transform.position = clone.transform.position;
            }
            clone.SetActive(false);
        }
    }

    public void EndAttack()
    {
        if (AreaIndicator != null)
        {
            AreaIndicator.SetActive(false);
        }
    }
}
