/*
 * Base data asset for missions: name, description, prize money and read-only serialized ID.
 */
using UnityEngine;

public abstract class MissionInformation : ScriptableObject
{
    public string Name;
    public string Description;
    public int PrizeMoney;

    [SerializeField] private int _missionID;
    public int MissionID
    {
        get { return _missionID; }
    }
}
