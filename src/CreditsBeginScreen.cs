/*
 * Pressing Escape on any frame loads the BeginScreen scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CreditsBeginScreen : MonoBehaviour
{
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
            SceneManager.LoadScene("BeginScreen");
    }
}
