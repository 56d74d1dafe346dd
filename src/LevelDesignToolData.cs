/*
 * Asset holding a current room ID and a total room count.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "LevelDesignTool/LevelDeisngData")]
public class LevelDesignToolData : ScriptableObject
{
	public int currentRoomID;
	public int totalRoomsNumber;
}
