using TimeAttack;
using UnityEngine;

/// <summary>
/// Makes this entity provoked when a DangerZone it stands in raises its enter event.
/// </summary>
public class EntityEventsRegistor : MonoBehaviour
{
    private string _dangerZoneName;
    private bool _listeningToDangerZoneEvent;

    private void OnEnable()
    {
        // Delayed by 0.1 seconds, presumably so physics has the enabled position before the
        // overlap test.
        Invoke("LateRegister", 0.1f);
    }

    private void LateRegister()
    {
        // The box has half-extents of 1 and is tested only against the DangerZone layer.
        Collider[] cols = Physics.OverlapBox(transform.position, Vector3.one, Quaternion.identity, 1 << LayerMask.NameToLayer("DangerZone"));

        if (cols.Length > 0)
        {
            for (int i = 0; i < cols.Length; i++)
            {
                // When zones overlap, only the last name is kept, so OnDisable unsubscribes from
                // just that one.
                _dangerZoneName = "OnEnterDangerZone" + cols[i].GetComponent<DangerZone>()._myZoneId;
                Singleton<EventsManager>.Instance.StartListening(_dangerZoneName, OnEnterDangerZone);
                _listeningToDangerZoneEvent = true;
            }
        }
    }

    private void OnDisable()
    {
        if (!_listeningToDangerZoneEvent)
            return;

        // The null check covers the manager already being destroyed at teardown.
        if (Singleton<EventsManager>.Instance != null)
        {
            // The flag is not cleared here, so the next disable unsubscribes again even with no
            // new registration.
            Singleton<EventsManager>.Instance.StopListening(_dangerZoneName, OnEnterDangerZone);
        }
    }

    private void OnEnterDangerZone()
    {
        GetComponent<RuntimeAIInformation>().Provoked = true;
    }
}
