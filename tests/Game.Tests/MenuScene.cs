/*
 * Builds menu scenes for tests by registering a build callback with EngineHost under a scene name
 * and build index, then loading that scene with SceneManager, so objects and their public fields
 * are in place before the components wake. Add and Hidden make single GameObjects, active or
 * inactive. Title, Settings, Pause, GameOver and Prompts each build one menu with the managers its
 * code calls. Each returns the component under test, which is captured inside the callback and
 * stays null if the callback has not run. Settings, Pause and Prompts fill fields by reflection,
 * from public field names and types.
 */
using System;
using System.Reflection;
using Luminosity.IO;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The menus' scenes, built while the scene loads (as Unity does) so Awake sees the filled-in fields.
public static class MenuScene
{
    public static void Load(string name, int index, Action build)
    {
        // The builder has to be registered before the load so the load can find it. BeginScreen is
        // always registered at index 0, the scene that quit and retry land on in MenuTests.
        EngineHost.RegisterScene(name, index, build);
        SceneManager.LoadScene(name);
    }

    // The scenes the menus lead to, left empty.
    public static void RegisterTargets()
    {
        // The indices follow array order: GameplayScene 1, TutorialScene 2,
        // CreditsScreen_BeginScreen 3. These match the indices used when Prompts and the credits
        // tests load those scenes directly.
        string[] names = { "GameplayScene", "TutorialScene", "CreditsScreen_BeginScreen" };
        for (int i = 0; i < names.Length; i++)
        {
            // With an empty builder, loading one of these scenes leaves only an active scene name
            // for a test to check.
            EngineHost.RegisterScene(names[i], i + 1, () => { });
        }
    }

    public static T Add<T>(string name, bool active = true) where T : Component
    {
        var go = new GameObject(name);
        // On an inactive object Unity holds back Awake until activation, so callers can set fields
        // on the returned component first.
        go.SetActive(active);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Screens and icons start inactive so a test can tell that menu code turned them on.
    /// </summary>
    public static GameObject Hidden(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    public static BeginScreenUI Title()
    {
        BeginScreenUI title = null;
        RegisterTargets();
        Load("BeginScreen", 0, () =>
        {
            new GameObject("InputManager").AddComponent<InputManager>();
            new GameObject("EventSystem").AddComponent<EventSystem>();
            title = Add<BeginScreenUI>("BeginScreenUI");
            title.FadeScreen = Add<Image>("FadeScreen");
            title.WhiteFadeScreen = Add<Image>("WhiteFadeScreen");
            title.NormedorLogo = Add<Image>("NormedorLogo");
            // These timings are what the title tests size their RunSeconds waits against, so
            // changing them means checking those waits again.
            title.FadeSpeed = 2f;
            title.FadeScreenDelay = .5f;
            title.NormedorLogoDelay = .5f;
            title.ButtonsParent = new GameObject("Buttons");
            title.ConfigurationsScreen = Hidden("Configurations");
            title.KeyboardConfigurationsScreen = Hidden("KeyboardConfigurations");
            title.JoystickConfigurationsScreen = Hidden("JoystickConfigurations");
            title.CreditsImage = Hidden("CreditsImage");
            title.MusicSource = Add<AudioSource>("Music");
            title.SFXsource = Add<AudioSource>("SFX");
        });
        return title;
    }

    // ConfigurationUI or TA_ConfigurationUI: main camera with the profile, mixer as a resource, sliders in decibels.
    public static T Settings<T>(PostProcessingProfile profile, AudioMixer mixer) where T : MonoBehaviour
    {
        T ui = null;
        // Sets the type's private static _storedOriginalValues to false before the scene builds,
        // so a value left by an earlier test's instance does not carry into this one. If T has no
        // such field, GetField returns null and the SetValue call throws.
        typeof(T).GetField("_storedOriginalValues", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        // The mixer is registered under this resource path before the load, so it is there when
        // the UI starts up.
        EngineHost.RegisterResource("AudioMixers/GeneralMixer", mixer);
        Load("Settings", 5, () =>
        {
            new GameObject("EventsManager").AddComponent<EventsManager>();
            Camera camera = Add<Camera>("Main Camera");
            // The MainCamera tag makes this camera Camera.main, which the time-attack settings
            // test reads later to swap in a new profile.
            camera.gameObject.tag = "MainCamera";
            camera.gameObject.AddComponent<PostProcessingBehaviour>().profile = profile;
            ui = Add<T>("Settings");
            // Each public Slider field gets a slider and each public Toggle field gets a toggle,
            // named after the field, so one helper fits both settings types without naming their
            // members.
            foreach (FieldInfo field in typeof(T).GetFields())
            {
                if (field.FieldType == typeof(Slider))
                {
                    Slider slider = Add<Slider>(field.Name);
                    // The slider range matches the mixer's decibels. A mixer at -10 shows as a
                    // slider value of -10 in the settings test.
                    slider.minValue = -80f;
                    slider.maxValue = 20f;
                    field.SetValue(ui, slider);
                }
                else if (field.FieldType == typeof(Toggle))
                {
                    field.SetValue(ui, Add<Toggle>(field.Name));
                }
            }
        });
        return ui;
    }

    // The time attack's pause menu (PauseUI) or the tutorial's (PauseTutorialUI), with the managers they call.
    public static T Pause<T>() where T : MonoBehaviour
    {
        T pause = null;
        // An empty scene 0 gives quit and retry from the pause menu a BeginScreen to load.
        EngineHost.RegisterScene("BeginScreen", 0, () => { });
        Load("PauseScene", 6, () =>
        {
            new GameObject("EventsManager").AddComponent<EventsManager>();
            new GameObject("InputManager").AddComponent<InputManager>();
            new GameObject("ObjectPool").AddComponent<ObjectPool>();
            pause = Add<T>("PauseUI");
            // Each public GameObject field of T, pauseScreen and the configuration screens among
            // them, is filled with an inactive object named after the field.
            foreach (FieldInfo field in typeof(T).GetFields())
            {
                if (field.FieldType == typeof(GameObject))
                {
                    field.SetValue(pause, Hidden(field.Name));
                }
            }
            // FadeScreen and FadeSpeed are set by name because a generic T gives no typed access.
            // If T lacks either public field, GetField returns null and SetValue throws.
            typeof(T).GetField("FadeScreen").SetValue(pause, Add<Image>("FadeScreen"));
            typeof(T).GetField("FadeSpeed").SetValue(pause, 2f);
        });
        return pause;
    }

    // A time-attack round's game-over overlay with the managers a retry restarts: player, gameplay, score and HUD.
    public static GameOverUI GameOver()
    {
        GameOverUI over = null;
        EngineHost.RegisterScene("BeginScreen", 0, () => { });
        Load("TimeAttack", 7, () =>
        {
            new GameObject("EventsManager").AddComponent<EventsManager>();
            new GameObject("ObjectPool").AddComponent<ObjectPool>();
            new GameObject("UICamera").AddComponent<Camera>();
            var player = new GameObject("Player");
            player.tag = "Player";
            new GameObject("Model").AddComponent<Animator>().transform.SetParent(player.transform);
            PlayerAnimation animation = player.AddComponent<PlayerAnimation>();
            // Disabled behaviours get no Update calls from Unity, so the animation and the
            // movement added below stay still during the test frames.
            animation.enabled = false;
            animation.spine = new GameObject("Spine");
            animation.spineRotationController = new GameObject("SpineController");
            player.AddComponent<PlayerManager>().EntityStats = ScriptableObject.CreateInstance<PlayerStats>();
            player.AddComponent<EntityMovement>().enabled = false;
            UIManager hud = Add<UIManager>("HUD");
            hud.gameObject.AddComponent<Canvas>();
            hud._hp = Add<Image>("HP");
            hud._mana = Add<Image>("Mana");
            hud._mana2 = Add<Image>("Mana2");
            hud.BlackFade = Add<Image>("BlackFade");
            // The HUD's black fade and the game-over fade both start fully transparent, so the
            // fade assertions in MenuTests measure from alpha 0.
            hud.BlackFade.color = new Color(0f, 0f, 0f, 0f);
            hud.MayhemIndicator = Hidden("MayhemIndicator");
            hud.GameplayUI = Hidden("GameplayUI");
            hud.WinGameUI = Hidden("WinGameUI");
            hud.LoseGameUI = Hidden("LoseGameUI");
            hud.PointsIndicator = Add<TextMeshProUGUI>("Points").gameObject.AddComponent<FloatingPointsBehaviour>();
            // The Texts array is empty rather than null.
            hud.PointsIndicator.Texts = new TextMeshProUGUI[0];
            var gameplay = new GameObject("GameplayManager");
            gameplay.AddComponent<PunctuationManager>().enabled = false;
            // The retry test turns this portal on and expects the restarted round to turn it off,
            // so it has to be a real object here.
            gameplay.AddComponent<TimeAttack.GameplayManager>().MayhemPortal = new GameObject("MayhemPortal");
            over = Add<GameOverUI>("GameOverUI");
            over.FadeScreen = Add<Image>("FadeScreen");
            over.FadeScreen.color = new Color(0f, 0f, 0f, 0f);
            over.FadeSpeed = 1f;
            over.GameOverContainer = Hidden("GameOverContainer");
        });
        return over;
    }

    // The gameplay HUD's button prompts and a crafter prompt, with the player's InputHandler watching for a stick.
    public static UIButtonsIconsManager Prompts(out UIItemCrafterIcon crafter)
    {
        UIButtonsIconsManager icons = null;
        UIItemCrafterIcon crafterIcon = null;
        Load("GameplayScene", 1, () =>
        {
            new GameObject("EventsManager").AddComponent<EventsManager>();
            new GameObject("InputManager").AddComponent<InputManager>();
            icons = Add<UIButtonsIconsManager>("ButtonsIcons");
            // Marks the prompts as being in the gameplay scene. The tutorial prompt test builds
            // its manager without this flag.
            icons.AtGameplayScene = true;
            foreach (string name in new[] { "KeyboardControls", "PS4_JoystickControls", "XBOX_JoystickControls", "KeyboardMapButton", "PS4_JoystickMapButton", "XBOX_JoystickMapButton" })
            {
                // These six panels are set by name through reflection, and the prompt test reads
                // all six.
                typeof(UIButtonsIconsManager).GetField(name).SetValue(icons, Hidden(name));
            }
            crafterIcon = Add<UIItemCrafterIcon>("CrafterIcon");
            crafterIcon.KeyboardButton = Hidden("KeyboardButton");
            crafterIcon.PS4Button = Hidden("PS4Button");
            crafterIcon.XBOXButton = Hidden("XBOXButton");
            var player = new GameObject("Player");
            player.AddComponent<PlayerManager>().EntityStats = ScriptableObject.CreateInstance<PlayerStats>();
            player.AddComponent<Rigidbody>();
            player.AddComponent<EntityMovement>().enabled = false;
            player.AddComponent<EntityHealthPoints>();
            player.AddComponent<InputHandler>();
        });
        // C# does not allow a lambda to capture an out parameter, so the callback writes a local
        // and the local is copied out once Load returns.
        crafter = crafterIcon;
        return icons;
    }
}
