/*
 * Holds a door's scale and position as floats, taking each Vector2's y as the z value.
 */
using UnityEngine;
public struct MapDoor
{
    public float xScale, zScale;
    public float xPos, zPos;
    public MapDoor(Vector2 scale, Vector2 position)
    {
        xScale = scale.x;
        zScale = scale.y;
        xPos = position.x;
        zPos = position.y;

    }
}
