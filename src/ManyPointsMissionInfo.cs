using UnityEngine;

/// <summary>
/// Asset type read by ManyPointsMission; compared against the live score.
/// </summary>
[CreateAssetMenu(menuName = "Missions/ManyPoints")]
public class ManyPointsMissionInfo : MissionInformation
{
    /// <summary>
    /// Amount of points earned to complete mission (normal data, not the gameplay data).
    /// </summary>
    public int PointsAmount;
}
