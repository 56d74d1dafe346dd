/*
 * On each Dash event, takes a pooled copy of the VFX object by its name and places it at the
 * rune's position with no rotation. Reset stops listening.
 */
using UnityEngine;

public class Isa : BaseRune
{
    public GameObject VFX;

    public override void SetupRune()
    {
        EventsManager.Instance.StartListening(EventsTypes.Dash, OnDash);
    }

    private void OnDash()
    {
        if (VFX != null)
        {
            GameObject vfx = ObjectPool.Instance.GetPooledGameObject(VFX.name);
            vfx.transform.position = transform.position;
            vfx.transform.rotation = Quaternion.identity;
        }
    }

    public override void ResetRune()
    {
        EventsManager.Instance.StopListening(EventsTypes.Dash, OnDash);
    }
}
