/*
 * Component linking a scene object to its room data asset.
 */
using UnityEngine;

public class RoomInformation : MonoBehaviour
{
    public NodeStaticData RoomData;
}
