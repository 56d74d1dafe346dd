/*
 * Tells other code whom to target: the first active arcane clone, or the player otherwise.
 */
using System.Collections.Generic;
using UnityEngine;

public class TargetManager : Singleton<TargetManager>
{
    Transform _originalTarget;
    List<Transform> _otherTargets = new List<Transform>();

    protected override void Awake()
    {
        base.Awake();
        _originalTarget = GameObject.FindGameObjectWithTag("Player").transform;
        // FindObjectsOfType finds active clones only, and each ChangeTarget event appends the
        // clones it finds without clearing earlier entries, so the list can hold repeats.
        UpdateOtherTargetsList();
    }

    private void OnEnable()
    {
        EventsManager.Instance.StartListening(EventsTypes.ChangeTarget, UpdateOtherTargetsList);
    }

    private void UpdateOtherTargetsList()
    {
        ArcaneCloneHealthPoints[] objs = FindObjectsOfType<ArcaneCloneHealthPoints>();
        for (int i = 0; i < objs.Length; i++)
        {
            _otherTargets.Add(objs[i].transform);
        }
    }

    public Transform GetTarget()
    {
        // Returns the first listed clone whose own GameObject is active, falling back to the
        // player.
        for (int i = 0; i < _otherTargets.Count; i++)
        {
            if(_otherTargets[i].gameObject.activeSelf == true)
            {
                return _otherTargets[i];
            }
        }
        return _originalTarget;
    }
}
