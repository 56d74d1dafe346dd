/*
 * Pauses and resumes the game from the Pause button or the menu buttons. IsPaused is a static
 * flag, and pausing sets Time.timeScale to 0 and raises the PauseGame and UnpauseGame events.
 * Quitting unpauses, resets the level to 0, fades the screen to black, returns pooled objects and
 * loads scene 0.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;


public class PauseTutorialUI : MonoBehaviour
{
    public static bool IsPaused;
    public GameObject pauseScreen;
    public Image FadeScreen;
    public float FadeSpeed;

    /// <summary>
    /// Set to a real-time deadline when pausing. Pause presses before that deadline are ignored
    /// while paused.
    /// </summary>
    private float _unpauseDelay;

    public void Update()
    {
        if (_unpauseDelay > 0)
            _unpauseDelay -= Time.deltaTime;

        if (Input.GetButtonDown("Pause"))
        {
            if (IsPaused && Time.realtimeSinceStartup < _unpauseDelay)
                return;

            TogglePause();
        }
    }

    void TogglePause()
    {
        IsPaused = !IsPaused;
        pauseScreen.SetActive(!pauseScreen.activeSelf);
        // Flips between 1 and 0. Any other value, such as 0.5, becomes 1.
        Time.timeScale = (Time.timeScale == 1 ? 0 : 1);

        if (IsPaused)
        {
            _unpauseDelay = Time.realtimeSinceStartup + .5f;
            Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.PauseGame);
        }
        else
        {
            Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.UnpauseGame);
        }

    }

    /// <summary>
    /// Sets the state directly instead of toggling, so this always leaves the game unpaused.
    /// </summary>
    public void OnResumeButtonDown()
    {
        pauseScreen.SetActive(false);
        IsPaused = false;
        Time.timeScale = 1;
        Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.UnpauseGame);
    }




    public void OnQuitButtonDown()
    {
        TogglePause();
        LevelLoader.CurrentLevel = 0;
        StartCoroutine(FadeAndLoadScene(0));
    }

    IEnumerator FadeAndLoadScene(int sceneID)
    {
        // Moving the fade image to last sibling draws it above the rest of the UI.
        FadeScreen.transform.SetAsLastSibling();

        // Restores normal time so Time.deltaTime is not 0 and the fade can advance. With FadeSpeed
        // 2 and a starting alpha of 0, the fade takes about half a second.
        Time.timeScale = 1;
        pauseScreen.SetActive(false);

        float alpha = FadeScreen.color.a;
        while (alpha < 1)
        {
            alpha += Time.deltaTime * FadeSpeed;
            FadeScreen.color = new Color(0f, 0f, 0f, alpha);
            yield return null;
        }
        yield return new WaitForSeconds(.5f);

        // Pooled objects are returned before the scene load.
        Singleton<ObjectPool>.Instance.CollectAllPoolObjects();
        SceneManager.LoadScene(sceneID);
    }
}
