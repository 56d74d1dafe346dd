/*
 * Pause menu for time-attack play. It works like the tutorial pause menu, with an IsPaused flag,
 * timeScale 0 or 1, pause and unpause events, and a fade to scene 0 on quit. Pausing only works
 * once the time attack has begun. It also opens the input settings screens, which edit bindings
 * through Luminosity.IO's InputManager. Leaving a keyboard or joystick screen saves the bindings
 * to PlayerPrefs.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using TimeAttack;
using Luminosity.IO;

public class PauseUI : MonoBehaviour {
    public static bool IsPaused;
    public GameObject pauseScreen;
    public GameObject ConfigurationsScreen;
    public GameObject KeyboardConfigurationsScreen;
    public GameObject JoystcikConfigurationsScreen;
    public Image FadeScreen;
    public float FadeSpeed;

    private float _unpauseDelay;

    public void Update() {
        if (_unpauseDelay > 0) {
            _unpauseDelay -= Time.deltaTime;
        }

        // Pause pressed on a settings screen acts as its Back button instead of unpausing.
        if (InputManager.GetButtonDown("Pause", Luminosity.IO.PlayerID.One)) {
            if (ConfigurationsScreen.activeSelf) {
                OnConfigurationsBackButtonDown();
                return;
            }
            // Uses the keyboard screen if it is active and otherwise the joystick screen, whose
            // own active state is then checked.
            GameObject inputScreen = KeyboardConfigurationsScreen.activeSelf ? KeyboardConfigurationsScreen : JoystcikConfigurationsScreen;
            if (inputScreen.activeSelf) {
                OnBackButtonDown(inputScreen);
                return;
            }
            // Within half a second of pausing, an unpause press is ignored.
            if (IsPaused && Time.realtimeSinceStartup < _unpauseDelay) {
                return;
            }
            TogglePause();
        }
    }

    void TogglePause() {
        // Before the time attack begins, pause requests do nothing. This includes the toggle in
        // OnQuitButtonDown, though FadeAndLoadScene still sets timeScale to 1.
        if (!TimeAttack.GameplayManager.TimeAttackBegan) {
            return;
        }
        IsPaused = !IsPaused;
        pauseScreen.SetActive(!pauseScreen.activeSelf);
        // Flips between 1 and 0. Any other value becomes 1.
        Time.timeScale = (Time.timeScale == 1 ? 0 : 1);

        if (IsPaused) {
            _unpauseDelay = Time.realtimeSinceStartup + .5f;
            Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.PauseGame);
        } else {
            Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.UnpauseGame);
        }

    }

    /// <summary>
    /// Sets the state directly, so this always ends unpaused even if the game was not paused.
    /// </summary>
    public void OnResumeButtonDown() {
        pauseScreen.SetActive(false);
        IsPaused = false;
        Time.timeScale = 1;
        Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.UnpauseGame);
    }

    public void OnConfigurationsButtonDown() {
        pauseScreen.SetActive(false);
        ConfigurationsScreen.SetActive(true);
    }

    public void OnKeyboardConfigurationsButtonDown(GameObject currentScreen) {
        currentScreen.SetActive(false);
        KeyboardConfigurationsScreen.SetActive(true);
    }

    public void OnJoystickConfigurationsButtonDown(GameObject currentScreen) {
        currentScreen.SetActive(false);
        JoystcikConfigurationsScreen.SetActive(true);
    }

    public void OnConfigurationsBackButtonDown() {
        pauseScreen.SetActive(true);
        ConfigurationsScreen.SetActive(false);
    }

    /// <summary>
    /// Saves the input bindings before returning to the pause screen, so leaving either input
    /// screen, by this button or by Pause, keeps the changes.
    /// </summary>
    public void OnBackButtonDown(GameObject currentScreen) {
        OnSaveConfigDown();
        pauseScreen.SetActive(true);
        currentScreen.SetActive(false);
    }

    /// <summary>
    /// Needs an InputManager object in the scene, which FindObjectOfType searches for on each call.
    /// </summary>
    public void OnSaveConfigDown() {
        FindObjectOfType<Luminosity.IO.InputManager>().PlayerPrefsSaveInputConfig();
    }

    public void OnLoadDefaultConfigDown() {
        FindObjectOfType<Luminosity.IO.InputManager>().LoadDefault();
    }

    /// <summary>
    /// Clears IsPaused without raising UnpauseGame. FadeAndLoadScene restores timeScale before
    /// loading scene 0.
    /// </summary>
    public void OnRetryButton() {
        IsPaused = false;
        LevelLoader.CurrentLevel = 0;
        StartCoroutine(FadeAndLoadScene(0));
    }

    public void OnQuitButtonDown() {
        TogglePause();
        LevelLoader.CurrentLevel = 0;
        StartCoroutine(FadeAndLoadScene(0));
    }

    /// <summary>
    /// Same fade and load as the tutorial menu. timeScale is set to 1 so the deltaTime-driven fade
    /// advances, and pooled objects are returned before the load.
    /// </summary>
    IEnumerator FadeAndLoadScene(int sceneID) {
        FadeScreen.transform.SetAsLastSibling();
        
        Time.timeScale = 1;
        pauseScreen.SetActive(false);
        
        float alpha = FadeScreen.color.a;
        while (alpha < 1) {
            alpha += Time.deltaTime * FadeSpeed;
            FadeScreen.color = new Color(0f, 0f, 0f, alpha);
            yield return null;
        }
        yield return new WaitForSeconds(.5f);

        Singleton<ObjectPool>.Instance.CollectAllPoolObjects();
        SceneManager.LoadScene(sceneID);
    }
}
