using UnityEngine;

/// <summary>
/// Class that rotates an object to face the player are looking.
/// </summary>
public class AimRotation : MonoBehaviour
{
    // Update is called once per frame
    private void Update()
    {
        // LookDir is a direction, so the transform's position is added to turn it into a world
        // point to face.
        transform.LookAt(InputHandler.Instance.LookDir + transform.position);
    }
}
