/*
 * Draws a two-point LineRenderer beam between the points passed to ShootBeamInDir, places the
 * start and end effect objects at its ends, and scrolls the material texture along it. Disabling
 * the component hides the line and both effect objects.
 */
using UnityEngine;

public class BeamVFX : MonoBehaviour
{
	public GameObject beamStart;
	public GameObject beamEnd;
	private GameObject beam;
	private LineRenderer line;

	[Header("Adjustable Variables")]
	public float beamEndOffset = 1f;
	public float textureScrollSpeed = 8f; //How fast the texture scrolls along the beam
	public float textureLengthScale = 3; //Length of the beam texture

	void Awake()
	{
		line = GetComponent<LineRenderer>();
	}

    private void OnDisable()
    {
        line.enabled = false;
        beamStart.SetActive(false);
        beamEnd.SetActive(false);
    }
    public void ShootBeamInDir(Vector3 start, Vector3 end)
	{
		// Returns early when Awake found no LineRenderer on this object.
		if(line == null)
		{return;}

        line.SetVertexCount(2);
        line.SetPosition(0, start);
        line.SetPosition(1, end);
        beamStart.transform.position = start;
        // The end effect is pulled up to 0.2 units back from the end point toward this object's
        // position.
        beamEnd.transform.position = Vector3.MoveTowards(end, transform.position, 0.2f);

        float distance = Vector3.Distance(start, end);
		// Repeats the texture once per textureLengthScale units, so a 9-unit beam with scale 3
		// shows it three times. Changing sharedMaterial affects every renderer that uses this
		// material.
		line.sharedMaterial.mainTextureScale = new Vector2(distance / textureLengthScale, 1);
		// The offset builds up on each call, so the texture scrolls only while ShootBeamInDir
		// keeps being called every frame.
		line.sharedMaterial.mainTextureOffset -= new Vector2(Time.deltaTime * textureScrollSpeed, 0);
		line.enabled = true;
		ToggleStartAndEnd(true);
	}

	public void ToggleStartAndEnd(bool state)
	{
		if(beamStart.activeSelf != state)
		{
			beamStart.SetActive(state);
		}
		if(beamEnd.activeSelf != state)
		{
			beamEnd.SetActive(state);
		}
	}

	public void ToggleLineRenderer(bool state)
	{
		if(line.enabled != state)
		{
			line.enabled = state;
		}
	}
}
