/*
 * Each frame draws a line from the InputHandler's position to the mouse's Ground hit within 300
 * units; a miss keeps the previous end point.
 */
using UnityEngine;

public class CursorLineBehaviour : MonoBehaviour {

    public LineRenderer Line;
	
	// Update is called once per frame
	void Update () {

        Line.SetPosition(0, Singleton<InputHandler>.Instance.transform.position);

        RaycastHit hit;

        hit = new RaycastHit();

        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 300f, (1 << LayerMask.NameToLayer("Ground"))))
        {
            Line.SetPosition(1, hit.point);
        }
    }
}
