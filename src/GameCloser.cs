using UnityEngine;

public class GameCloser : MonoBehaviour {

	/// <summary>
	/// Static, so the ten-minute limit counts total play time across scene loads.
	/// </summary>
	static float TimeCounter;
	// Use this for initialization
	void Start ()
    {
		DontDestroyOnLoad (gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		

		TimeCounter += Time.deltaTime;

		if(TimeCounter>600f){
			// The quit request repeats every frame after 600 seconds; in the editor it does
			// nothing.
			Application.Quit();
		}
	}
}
