/*
 * Sets the cursor's texture, hotspot and mode once at Start; ToggleCursor changes visibility only
 * when it differs.
 */
using UnityEngine;


public class ChangeCursor : MonoBehaviour {
	
	
	public Texture2D cursorTexture;
	public CursorMode cursorMode = CursorMode.Auto;
	public Vector2 hotSpot = Vector2.zero;

	void Start () {
		Cursor.SetCursor (cursorTexture, hotSpot, cursorMode);
	}

	public static void ToggleCursor(bool state)
	{
		if(Cursor.visible != state){
			Cursor.visible = state;
		}
	}
}
