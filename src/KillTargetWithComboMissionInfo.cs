using UnityEngine;

/// <summary>
/// Asset type read by KillTargetWithComboMission; no amount, one kill at full combo completes it.
/// </summary>
[CreateAssetMenu(menuName = "Missions/KillTargetWithCombo")]
public class KillTargetWithComboMissionInfo : MissionInformation
{
    /// <summary>
    /// Target ID (dataName) of the enemy for the mission task. ex: Knight, EaterSlime, Mage.
    /// </summary>
    public string TargetName;
}
