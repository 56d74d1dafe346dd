/*
 * Holds a path's scale and position, with each Vector2's y stored as z, plus a target
 * RectTransform, a goesUP flag and two owner door IDs.
 */
using UnityEngine;
public struct MapPath
{
    public float xScale, zScale;
    public float xPos, zPos;

    public RectTransform targetDoor;
    public bool goesUP;

    /// <summary>
    /// An array inside a struct, so copies of a MapPath share the same two IDs.
    /// </summary>
    public int[] OwnerDoorsIDs; 
    public MapPath(Vector2 scale, Vector2 position, RectTransform targetDoor, bool goesUP, int ownerDoorID_A,int ownerDoorID_B)
    {
        xScale = scale.x;
        zScale = scale.y;
        xPos = position.x;
        zPos = position.y;
        this.targetDoor = targetDoor;
        this.goesUP = goesUP;
        // Always two slots: door A at index 0, door B at index 1.
        OwnerDoorsIDs = new int[2];
        OwnerDoorsIDs[0]=ownerDoorID_A;
        OwnerDoorsIDs[1]=ownerDoorID_B;

    }
}
