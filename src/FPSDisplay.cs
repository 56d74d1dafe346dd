/*
 * Shows three yellow figures at the top right: the current frame rate, the lowest rate seen in the
 * current three-second window, and the average of only those frames that set a new low. The window
 * resets every three seconds.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour {
	float deltaTime = 0.0f;
	float fps;
	float fpsMedia = 0;
	float fpsI = 0;
	float timeToDown = 0;
	bool down = false;
	float fpsDown = 1000;

	void Update()
	{
		fps = 1.0f / Time.deltaTime;
		timeToDown += Time.deltaTime;
		if(fps < fpsDown) 
		{ 
			fpsDown = fps;
			fpsMedia += fps;
			fpsI ++;
		}
		if(timeToDown > 3.0f) 
		{ 
			fpsDown = 1000;
			timeToDown = 0;
			fpsMedia = 0;
			fpsI = 0;
		}
	}

	void OnGUI()
	{
		int w = Screen.width, h = Screen.height;
		GUIStyle style = new GUIStyle();
		
		Rect rect = new Rect(0, 0, w, h * 5 / 100);
		style.alignment = TextAnchor.UpperRight;
		style.fontSize = h * 5 / 100;
		style.normal.textColor = new Color (1.0f, 1.0f, 0.0f, 1.0f);
		string text = fps.ToString();
		GUI.Label(rect, text, style);

		rect = new Rect(0, 40, w, h * 5 / 100);
		text = fpsDown.ToString();
		GUI.Label(rect, text, style);

		rect = new Rect(0, 90, w, h * 5 / 100);
		text = (fpsMedia / fpsI).ToString();
		GUI.Label(rect, text, style);
	}

}
