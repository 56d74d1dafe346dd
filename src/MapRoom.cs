/*
 * Holds a room's scale and position (each Vector2's y as z), its rotation and its icon object.
 */
using UnityEngine;
public struct MapRoom
{
    public float xScale, zScale;
    public float xPos, zPos;
    public float rotation;
   public GameObject Icon;
    public MapRoom(Vector2 scale, Vector2 position,float rotation,GameObject icon)
    {
        xScale = scale.x;
        zScale = scale.y;
        xPos = position.x;
        zPos = position.y;
        this.rotation = rotation;
        Icon = icon;

    }
}
