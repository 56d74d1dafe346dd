using UnityEngine;

/// <summary>
/// Asset type read by KillManyMission; loaded from the MissionsInformations resources folder.
/// </summary>
[CreateAssetMenu(menuName = "Missions/KillMany")]
public class KillManyMissionInfo : MissionInformation
{
    /// <summary>
    /// Amount of enemies that must be killed to complete mission (normal data, not the gameplay data).
    /// </summary>
    public int Amount;
}
