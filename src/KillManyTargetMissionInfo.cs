using UnityEngine;

/// <summary>
/// Asset type read by KillManyTargetMission; TargetName must match the enemy name before its first
/// '-'.
/// </summary>
[CreateAssetMenu(menuName = "Missions/KillManyTarget")]
public class KillManyTargetMissionInfo : MissionInformation
{
    /// <summary>
    /// Amount of enemies that must be killed to complete mission (normal data, not the gameplay data).
    /// </summary>
    public int Amount;

    /// <summary>
    /// Target ID (dataName) of the enemy for the mission task. ex: Knight, EaterSlime, Mage.
    /// </summary>
    public string TargetName;
}
