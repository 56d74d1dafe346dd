using System.Collections.Generic;
using TimeAttack;
using UnityEngine;

/// <summary>
/// Makes this entity provoked when a DangerZone it stands in raises its enter event.
/// </summary>
public class EntityEventsRegistor : MonoBehaviour
{
    private string _dangerZoneName;
    private List<string> _dangerZoneNames = new List<string>();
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
                // Every zone's name is kept, so OnDisable unsubscribes from each one.
                _dangerZoneName = "OnEnterDangerZone" + cols[i].GetComponent<DangerZone>()._myZoneId;
                Singleton<EventsManager>.Instance.StartListening(_dangerZoneName, OnEnterDangerZone);
                _dangerZoneNames.Add(_dangerZoneName);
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
            // The flag is not cleared here, but the names are, so the next disable unsubscribes
            // only what was registered since.
            foreach (string zoneName in _dangerZoneNames)
            {
                Singleton<EventsManager>.Instance.StopListening(zoneName, OnEnterDangerZone);
            }
            _dangerZoneNames.Clear();
        }
    }

    private void OnEnterDangerZone()
    {
        GetComponent<RuntimeAIInformation>().Provoked = true;
    }
}
