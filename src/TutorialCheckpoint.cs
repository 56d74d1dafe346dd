/*
 * Sets Checked when a Player-tagged collider enters the trigger; it never clears itself.
 */
using UnityEngine;

public class TutorialCheckpoint : MonoBehaviour
{
    public bool Checked;


    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            Checked = true;
        }
    }

}
