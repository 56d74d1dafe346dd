/*
 * Moves each light upward along its own Y axis at 15 units per second, and sends it back to
 * lightBegin once its local height passes lightEnd's.
 */
using UnityEngine;

public class BeamLights : MonoBehaviour
{
    public GameObject[] lights;
    public Transform lightBegin;
    public Transform lightEnd;

	void Update ()
    {
        foreach (GameObject light in lights)
        {
            light.transform.Translate(0f, 15f * Time.deltaTime, 0f);
            if (light.transform.localPosition.y > lightEnd.localPosition.y)
            {
                light.transform.position = lightBegin.position;
            }
        }
	}
}
