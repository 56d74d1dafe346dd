/*
 * Each time this object is enabled it fires the UseManyClones achievement event.
 */
using UnityEngine;

public class CloneManager : EntityManager
{
    void OnEnable()
    {
        Singleton<EventsManager>.Instance.TriggerEvent(AchievementType.UseManyClones);
    }
}
