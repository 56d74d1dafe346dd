/*
 * Loads a sample scene on key press: Z, X, C, V, B, N and M each load a different enemy sample
 * scene. Each key is checked separately, so several keys pressed in one frame each request a load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EnemiesScenesManager : MonoBehaviour {

	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.Z))
		{
			SceneManager.LoadScene("GoblinsSample");
		}

		if(Input.GetKeyDown(KeyCode.X))
		{
			SceneManager.LoadScene("BeholdersSample");
		}

		if(Input.GetKeyDown(KeyCode.C))
		{
			SceneManager.LoadScene("ImpsSample");
		}

		if(Input.GetKeyDown(KeyCode.V))
		{
			SceneManager.LoadScene("NecromancersSample");
		}

		if(Input.GetKeyDown(KeyCode.B))
		{
			SceneManager.LoadScene("OrcSample");
		}
		
		if (Input.GetKeyDown(KeyCode.N))
		{
			SceneManager.LoadScene("ArmadilloSample");
		}

		if (Input.GetKeyDown(KeyCode.M))
		{
			SceneManager.LoadScene("CadeirudoSample");
		}
	}
}
