using UnityEngine;

/// <summary>
/// Asset type read by ManyPortalsMission; compared against the Steam portal stat.
/// </summary>
[CreateAssetMenu(menuName = "Missions/ManyPortals")]
public class ManyPortalsMissionInfo : MissionInformation
{
    /// <summary>
    /// Amount of portals entered to complete mission (normal data, not the gameplay data).
    /// </summary>
    public int PortalsAmount;
}
