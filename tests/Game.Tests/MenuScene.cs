using System;
using Luminosity.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The menus' scenes, built while the scene loads (as Unity does) so Awake sees the filled-in fields.
public static class MenuScene
{
    public static void Load(string name, int index, Action build)
    {
        EngineHost.RegisterScene(name, index, build);
        SceneManager.LoadScene(name);
    }

    // The scenes the menus lead to, left empty.
    public static void RegisterTargets()
    {
        string[] names = { "GameplayScene", "TutorialScene", "CreditsScreen_BeginScreen" };
        for (int i = 0; i < names.Length; i++)
        {
            EngineHost.RegisterScene(names[i], i + 1, () => { });
        }
    }

    public static T Add<T>(string name, bool active = true) where T : Component
    {
        var go = new GameObject(name);
        go.SetActive(active);
        return go.AddComponent<T>();
    }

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
}
