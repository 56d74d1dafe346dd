/*
 * Runs an area melee hit through three children found by index: 0 is the hit collider, 1 the
 * visual effect, 2 the area indicator. `PreactivateAttack` shows the indicator. `BeginAttack`
 * raises the melee and camera-shake events and enables the collider and effect. `EndAttack` hides
 * the collider and indicator, and `Awake` and `OnDisable` both call it so the attack starts and
 * resets inactive.
 */
using UnityEngine;

public class AreaMeleeAttack : MonoBehaviour
{
    GameObject _collider;
    GameObject _VFX;
    GameObject _attackAreaIndicator;

    private void Awake()
    {
        // Reordering the children in the hierarchy changes which object each field controls.
        _collider = transform.GetChild(0).gameObject;
        _VFX = transform.GetChild(1).gameObject;
        _attackAreaIndicator = transform.GetChild(2).gameObject;
        
        EndAttack();
    }

    private void OnDisable()
    {
        EndAttack();
    }

    public void PreactivateAttack()
    {
        if(_attackAreaIndicator != null)
        {
            _attackAreaIndicator.SetActive(true);
        }
        else
        {
            Debug.Log("There is no _attackAreaIndicator");
        }
    }

    public void BeginAttack()
    {
        Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.OnOrcMeleeAttack);
        Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.CameraShake);
        _collider.SetActive(true);
        _VFX.SetActive(true);
    }

    public void EndAttack()
    {
        _collider.SetActive(false);
        if (_attackAreaIndicator != null)
        {
            _attackAreaIndicator.SetActive(false);
        }
        else
        {
            Debug.Log("There is no _attackAreaIndicator");
        }
    }
}
