/*
 * Serializable room layout data: a named mob with its placed objects, an exit linking to a next
 * room ID, and a room's scenario prefab with mob and environment lists.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Mob
{
    public string Name;
    public List<ObjectInformation> ObjectsInformations;
}

[System.Serializable]
public class RoomExit
{
    public string ExitID;
    public int nextRoomID;
}

[System.Serializable]
public class RoomInfo
{
    public GameObject ScenarioPrefab;
    public List<Mob> Mobs = new List<Mob>();
    public List<ObjectInformation> EnvironmentObjects = new List<ObjectInformation>();
}
