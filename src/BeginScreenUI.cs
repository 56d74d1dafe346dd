/*
 * Runs the main menu: an intro fade sequence, menu buttons that switch panels or fade out to
 * another scene, and click sounds. `_canClick` starts false, is set only when `ScreenAppear`
 * finishes, and is cleared again when a scene change begins, so the guarded buttons ignore input
 * during fades. The static `_firstLoad` makes the full logo sequence play only on the first menu
 * load of a run; later loads use a shorter white fade. `Awake` also resets
 * `LevelLoader.CurrentLevel` to 0.
 */
using System.Collections;
using Luminosity.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BeginScreenUI : MonoBehaviour
{
    /// <summary>
    /// Static, so it keeps its value across scene loads; `ScreenAppear` clears it, which limits the
    /// logo intro to the first time the menu is shown.
    /// </summary>
    public static bool _firstLoad = true;
    public Image FadeScreen;
    public float FadeSpeed;
    public float FadeScreenDelay;
    public Image WhiteFadeScreen;
    public Image NormedorLogo;
    public float NormedorLogoDelay;
    public GameObject ButtonsParent;
    public GameObject ConfigurationsScreen;
    public GameObject KeyboardConfigurationsScreen;
    public GameObject JoystickConfigurationsScreen;
    public GameObject CreditsImage;
    public AudioSource MusicSource;
    public AudioSource SFXsource;
    public AudioClip ClickButtonClip;
    public AudioClip BeginButtonClip;

    /// <summary>
    /// `Update` and the guarded button handlers do nothing while this is false.
    /// `OnKeyboardConfigurationsButton`, `OnJoystickConfigurationsButton` and the back handlers do
    /// not check it.
    /// </summary>
    private bool _canClick;

    private void Awake()
    {
        // Starts fully black so the menu stays hidden until `ScreenAppear` uncovers it.
        FadeScreen.color = new Color(0f, 0f, 0f, 1f);
        StartCoroutine(ScreenAppear());
        LevelLoader.CurrentLevel = 0;
    }

    private void Update()
    {
        if (!_canClick)
        {
            return;
        }

        if (CreditsImage.activeSelf)
        {
            // While the credits image is shown, Escape or a left click closes it and brings back
            // the menu buttons. That same click still falls through to the sound check below.
            if (Input.GetKeyDown(KeyCode.Escape) || Input.GetMouseButtonDown(0))
            {
                ButtonsParent.SetActive(true);
                CreditsImage.SetActive(false);
            }
        }
        if (Input.GetMouseButtonDown(0))
        {
            // The clip is chosen from the object the EventSystem has selected, which is the button
            // just clicked when the click landed on a `Button`. A name containing "Begin" gets the
            // begin clip; all others get the click clip.
            var current = EventSystem.current;
            // get current button selected
            var currentButton = current.currentSelectedGameObject;
            // get the button component
            if (currentButton != null)
            {
                var button = currentButton.GetComponent<Button>();
                if (button != null)
                {
                    // if begin button, play begin button sound
                    if (currentButton.name.Contains("Begin"))
                    {
                        SFXsource.clip = BeginButtonClip;
                    }
                    // else play click button sound
                    else
                    {
                        SFXsource.clip = ClickButtonClip;
                    }
                    SFXsource.Play();
                }
            }
        }
    }

    /// <summary>
    /// Each ramp adds or removes `Time.deltaTime * FadeSpeed` per frame, so with `FadeSpeed` 2 a
    /// ramp lasts about half a second. On first load the logo fades in and out, then the white
    /// overlay fades in. Later loads go straight to the white fade. Both paths end by fading the
    /// white overlay out and enabling clicks.
    /// </summary>
    private IEnumerator ScreenAppear()
    {
        var alpha = 0f;
        if (_firstLoad)
        {
            _firstLoad = false;
            FadeScreen.color = new Color(0f, 0f, 0f, 1f);
            yield return new WaitForSeconds(NormedorLogoDelay);
            while (alpha < 1f)
            {
                alpha += Time.deltaTime * FadeSpeed;
                NormedorLogo.color = new Color(1f, 1f, 1f, alpha);
                yield return null;
            }
            yield return new WaitForSeconds(NormedorLogoDelay);
            // `alpha` leaves the previous loop at or just above 1, so this loop brings it back
            // down to about 0.
            while (alpha > 0f)
            {
                alpha -= Time.deltaTime * FadeSpeed;
                NormedorLogo.color = new Color(1f, 1f, 1f, alpha);
                yield return null;
            }
            yield return new WaitForSeconds(FadeScreenDelay);
            while (alpha < 1f)
            {
                alpha += Time.deltaTime * FadeSpeed;
                WhiteFadeScreen.color = new Color(1f, 1f, 1f, alpha);
                yield return null;
            }
            // The black cover is dropped only once the white overlay is opaque, so the swap is not
            // visible.
            FadeScreen.color = new Color(0f, 0f, 0f, 0f);
        }
        else
        {
            FadeScreen.color = new Color(0f, 0f, 0f, 1f);
            WhiteFadeScreen.color = new Color(1f, 1f, 1f, 0f);
            alpha = 0f;
            while (alpha < 1f)
            {
                alpha += Time.deltaTime * FadeSpeed;
                WhiteFadeScreen.color = new Color(1f, 1f, 1f, alpha);
                yield return null;
            }
            FadeScreen.color = new Color(0f, 0f, 0f, 0f);
        }
        // Both branches reach here with `alpha` at or just above 1, which this final fade-out uses
        // as its start value.
        yield return new WaitForSeconds(FadeScreenDelay / 2);
        while (alpha > 0f)
        {
            alpha -= Time.deltaTime * FadeSpeed;
            WhiteFadeScreen.color = new Color(1f, 1f, 1f, alpha);
            yield return null;
        }
        // Waits one more frame before clicks are accepted.
        yield return null;
        _canClick = true;
    }

    public void OnBeginButton()
    {
        if (!_canClick)
        {
            return;
        }
        // `SceneChangeCoroutine` clears `_canClick` on its first step, so pressing again during
        // the fade is ignored.
        StartCoroutine(SceneChangeCoroutine("GameplayScene"));
    }

    public void OnSaveConfigDown()
    {
        var inputManager = FindObjectOfType<InputManager>();
        inputManager.PlayerPrefsSaveInputConfig();
    }

    public void OnLoadDefaultConfigDown()
    {
        var inputManager = FindObjectOfType<InputManager>();
        inputManager.LoadDefault();
    }

    public void OnConfigurationsButton()
    {
        if (!_canClick)
        {
            return;
        }
        ButtonsParent.SetActive(false);
        ConfigurationsScreen.SetActive(true);
    }

    public void OnKeyboardConfigurationsButton()
    {
        ButtonsParent.SetActive(false);
        KeyboardConfigurationsScreen.SetActive(true);
    }

    public void OnJoystickConfigurationsButton()
    {
        ButtonsParent.SetActive(false);
        JoystickConfigurationsScreen.SetActive(true);
    }

    public void OnConfigurationsBackButton()
    {
        ButtonsParent.SetActive(true);
        ConfigurationsScreen.SetActive(false);
    }
    /// <summary>
    /// Returning from any sub-screen saves the input configuration first, then hides the given
    /// screen and restores the main buttons.
    /// </summary>
    public void OnBackButton(GameObject currentScreen) {
        OnSaveConfigDown();
        ButtonsParent.SetActive(true);
        currentScreen.SetActive(false);
    }

    public void OnTutorialButton()
    {
        if (!_canClick)
        {
            return;
        }
        _canClick = false;
        StartCoroutine(SceneChangeCoroutine("TutorialScene"));
    }

    public void OnCreditsButton()
    {
        if (!_canClick)
        {
            return;
        }
        StartCoroutine(SceneChangeCoroutine("CreditsScreen_BeginScreen"));
    }

    public void OnQuitButton()
    {
        if (!_canClick)
        {
            return;
        }

        Application.Quit();
    }

    /// <summary>
    /// Fades the black screen in while the music fades out in parallel, holds one second, then
    /// loads the named scene. With `FadeSpeed` 1 the load comes about two seconds in, before the
    /// five-second music fade can finish.
    /// </summary>
    private IEnumerator SceneChangeCoroutine(string sceneName )
    {
        _canClick = false;
        StartCoroutine(FadeMusicOut());
        float alpha = 0f;
        while (alpha < 1f)
        {
            alpha += Time.deltaTime * FadeSpeed;
            FadeScreen.color = new Color(0f, 0f, 0f, alpha);
            yield return null;
        }
        yield return new WaitForSeconds(1f);
        SceneManager.LoadScene(sceneName);
    }

    private IEnumerator FadeMusicOut()
    {
        // Removes one fifth of a unit of volume per second of frame time; from volume 1 that takes
        // five seconds.
        var volume = MusicSource.volume;
        while (volume > 0f)
        {
            volume -= Time.deltaTime / 5;
            MusicSource.volume = volume;
            yield return null;
        }
    }
}
