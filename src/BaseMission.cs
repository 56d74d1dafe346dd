/*
 * Abstract base for mission components: subclasses supply MissionInfo storage plus progress,
 * completion and disable logic, and SetMissionInfo assigns through that property.
 */
using TMPro;
using UnityEngine;

abstract public class BaseMission : MonoBehaviour
{
    abstract public MissionInformation MissionInfo { get; set; }
    protected TextMeshProUGUI ProgressText;
    abstract protected void Progress();
    abstract protected void VerifyMissionCompletion();
    abstract public void DisableMission();

    public void SetMissionInfo(MissionInformation missionInfo)
    {
        MissionInfo = missionInfo;
    }
}
