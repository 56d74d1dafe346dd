/*
 * Asset storing one room's layout: named mobs, each with a list of placed object transforms, plus
 * a list of environment object transforms. A mob must first be added by name; object information
 * is then attached to the mob with the matching name. Clearing empties both lists.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "LevelDesignTool/NodeStaticData")]
[System.Serializable]
public class NodeStaticData : ScriptableObject {	
	public RoomInfo RoomInfo = new RoomInfo();
	
    public void AddObjectInformation(string mobName, string name, Vector3 position, Vector3 rotation, Vector3 scale)
    {
        // AddMob must already have been called with this name, or known stays null; if several
        // mobs share the name, the last one wins.
        Mob known = null;

        for(int i = 0; i < RoomInfo.Mobs.Count; i++)
        {
            if (RoomInfo.Mobs[i].Name == mobName)
            {
                known = RoomInfo.Mobs[i];
            }
        }

        // Mobs created by AddMob start with a null list, so the list is created on first use.
        if (known.ObjectsInformations == null)
        {
            known.ObjectsInformations = new List<ObjectInformation>();
        }

        ObjectInformation newObject = new ObjectInformation(name, position, rotation, scale);
        known.ObjectsInformations.Add(newObject);
    }

    public void AddMob(string name)
    {
        Mob m = new Mob();
        m.Name = name;
        RoomInfo.Mobs.Add(m);
    }

    public void AddEnvironmentInformation(string name, Vector3 position, Vector3 rotation, Vector3 scale)
    {
        ObjectInformation newObject = new ObjectInformation(name, position, rotation, scale);
        RoomInfo.EnvironmentObjects.Add(newObject);
    }

    public int GetRandomMobNumber()
    {
        // Returns an index from 0 to count minus 1; with no mobs, it returns 0.
        return Random.Range(0, RoomInfo.Mobs.Count);
    }

    public void ClearObjectsInformations()
    {
        // A null mob list also skips clearing the environment list.
        if (RoomInfo.Mobs == null)
            return;

        if (RoomInfo.Mobs != null)
            RoomInfo.Mobs.Clear();

        if (RoomInfo.EnvironmentObjects != null)
            RoomInfo.EnvironmentObjects.Clear();
    }
}
