/*
 * Serializable record of one placed object's name, position, rotation and scale, set through its
 * constructor.
 */
using UnityEngine;

[System.Serializable]
public class ObjectInformation
{
    public string name;
    public Vector3 position;
    public Vector3 rotation;
    public Vector3 scale;

    public ObjectInformation(string name, Vector3 position, Vector3 rotation, Vector3 scale)
    {
        this.name = name;
        this.position = position;
        this.rotation = rotation;
        this.scale = scale;
    }
}
