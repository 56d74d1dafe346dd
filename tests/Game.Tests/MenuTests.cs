/*
 * Drives the menus end to end through EngineHost's simulated frames, time, keys, axes and scenes,
 * one numbered group per menu: title, best score, settings, credits, pause, game over, prompts,
 * hover buttons and the play-time closer. Each test builds its scene through MenuScene, moves time
 * on with Frame, RunSeconds or RunFrames, and then checks which screens are active, fade alphas,
 * Time.timeScale, the active scene name and event counts. Some tests first set static state such
 * as BeginScreenUI._firstLoad, TimeAttackBegan or LevelLoader.CurrentLevel, because that state
 * keeps its value from one test to the next.
 */
using System;
using System.IO;
using Luminosity.IO;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : EngineTest, IDisposable
{
    public MenuTests()
    {
        // PlayerPrefs go to a file: one folder per test process, emptied before and after each test.
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "menu-tests-" + Environment.ProcessId));
        // xUnit creates a new class instance for each test, so this wipe runs before every test.
        // The process id keeps test processes running side by side in separate folders.
        PlayerPrefs.DeleteAll();
    }

    public void Dispose()
    {
        PlayerPrefs.DeleteAll();
        // Directory.Delete without the recursive flag throws if files are still inside, so
        // PlayerPrefs.DeleteAll has to run first.
        Directory.Delete(Application.persistentDataPath);
        // The prompt test hides the cursor, and Cursor.visible is global, so the cursor is shown
        // again for the next test.
        Cursor.visible = true;
    }

    // 1. Title screen

    [Fact]
    public void TitleIntroGatesTheButtonsThenOpensTheSettingsAndQuits()
    {
        // With _firstLoad true the full intro plays. One second in, the logo is visible and the
        // settings and quit buttons do nothing.
        BeginScreenUI._firstLoad = true;
        BeginScreenUI title = MenuScene.Title();
        EngineHost.RunSeconds(1f);
        Assert.True(title.NormedorLogo.color.a > 0f);
        title.OnConfigurationsButton();
        title.OnQuitButton();
        Assert.False(title.ConfigurationsScreen.activeSelf);
        Assert.False(EngineHost.QuitRequested);

        // Four seconds in all, and the fade screen is clear and the buttons respond.
        EngineHost.RunSeconds(3f);
        Assert.Equal(0f, title.FadeScreen.color.a);
        title.OnConfigurationsButton();
        Assert.True(title.ConfigurationsScreen.activeSelf);
        Assert.False(title.ButtonsParent.activeSelf);
        title.OnConfigurationsBackButton();
        Assert.True(title.ButtonsParent.activeSelf);
        title.OnQuitButton();
        Assert.True(EngineHost.QuitRequested);
    }

    [Theory]
    [InlineData("OnBeginButton", "GameplayScene")]
    [InlineData("OnTutorialButton", "TutorialScene")]
    [InlineData("OnCreditsButton", "CreditsScreen_BeginScreen")]
    public void TitleButtonsFadeOutThenLoadTheirScene(string handler, string scene)
    {
        // With _firstLoad false the logo intro is skipped, and two seconds are enough for the
        // buttons to respond.
        BeginScreenUI._firstLoad = false;
        BeginScreenUI title = MenuScene.Title();
        EngineHost.RunSeconds(2f);
        // The handler is called by name so one theory covers all three buttons.
        typeof(BeginScreenUI).GetMethod(handler).Invoke(title, null);
        // One second after the press the title is still active and the fade is at full alpha,
        // checked to one decimal. One second later the target scene is active, so the load waits
        // for the fade-out.
        EngineHost.RunSeconds(1f);
        Assert.Equal("BeginScreen", EngineHost.ActiveSceneName);
        Assert.Equal(1f, title.FadeScreen.color.a, 1);
        EngineHost.RunSeconds(1f);
        Assert.Equal(scene, EngineHost.ActiveSceneName);
    }

    [Fact]
    public void KeyBindingsSavedOnTheTitleAreReadBackInANewRunUntilLoadDefault()
    {
        BeginScreenUI title = MenuScene.Title();
        // The only step between this rebinding and the reset is OnBackButton on the keyboard
        // screen, so that call is what has to save it.
        InputManager.Rebind("Dash", 0, "LeftShift");
        title.OnBackButton(title.KeyboardConfigurationsScreen);

        // Reset starts a fresh run, so if Dash answers to LeftShift after it, the binding was read
        // back from the saved prefs.
        EngineHost.Reset();
        title = MenuScene.Title();
        EngineHost.Press(KeyCode.LeftShift);
        Assert.True(InputManager.GetButton("Dash"));
        // Loading the defaults puts Dash back on Space, as the last two asserts show.
        title.OnLoadDefaultConfigDown();
        Assert.False(InputManager.GetButton("Dash"));
        EngineHost.Press(KeyCode.Space);
        Assert.True(InputManager.GetButton("Dash"));
    }

    // 2. Best score screen

    [Theory]
    [InlineData(true, 1200, "1200", "Acolyte")]
    [InlineData(true, 5000, "5000", "Divine")]
    [InlineData(false, 1200, "0", "Frog")]
    public void BestScoreScreenShowsTheSteamStatAndItsRankTitle(bool steam, int best, string score, string rank)
    {
        // Stats are reset first so a value from an earlier row cannot show up.
        SteamStandIn.Reset();
        BestScoreInitialScreenUI screen = null;
        MenuScene.Load("InitialScreen", 0, () =>
        {
            // Without a SteamManager the stat is set but not shown: 1200 gives "0" and "Frog".
            // With it, 1200 gives "Acolyte" and 5000 gives "Divine".
            if (steam)
            {
                MenuScene.Add<SteamManager>("SteamManager");
            }
            screen = MenuScene.Add<BestScoreInitialScreenUI>("BestScore");
            screen.ScoreText = MenuScene.Add<TextMeshProUGUI>("Score");
            screen.TitleText = MenuScene.Add<TextMeshProUGUI>("Title");
        });
        SteamUserStats.SetStat("BestScore", best);
        EngineHost.Frame();
        Assert.Equal(score, screen.ScoreText.text);
        Assert.Equal(rank, screen.TitleText.text);
    }

    // 3. Settings

    [Fact]
    public void SettingsShowTheMixerAndProfileChangeThemAndRestoreTheProfileAtQuit()
    {
        var profile = ScriptableObject.CreateInstance<PostProcessingProfile>();
        profile.bloom.enabled = true;
        var mixer = new AudioMixer();
        mixer.SetFloat("MasterVolume", -10f);
        ConfigurationUI settings = MenuScene.Settings<ConfigurationUI>(profile, mixer);
        // The sliders and toggles start from the mixer and profile: the mixer at -10 shows as -10,
        // bloom is on and anti-aliasing is off.
        Assert.Equal(-10f, settings.GeneralVolume.value);
        Assert.True(settings.BloomToggle.isOn);
        Assert.False(settings.AntiAliasingToggle.isOn);

        settings.AntiAliasingToggle.isOn = true;
        settings.ToggleAntiAliasing();
        settings.MusicVolume.value = -20f;
        settings.SetMusicVolume();
        Assert.True(profile.antialiasing.enabled);
        mixer.GetFloat("MusicVolume", out float music);
        Assert.Equal(-20f, music);

        // Quit followed by one frame puts the profile back as it was when settings opened:
        // anti-aliasing off again and bloom still on.
        Application.Quit();
        EngineHost.Frame();
        Assert.False(profile.antialiasing.enabled);
        Assert.True(profile.bloom.enabled);
    }

    [Fact]
    public void TimeAttackSettingsAreSavedReadBackOnTheNextStartAndReappliedOnChangePostProcessing()
    {
        var profile = ScriptableObject.CreateInstance<PostProcessingProfile>();
        var mixer = new AudioMixer();
        TA_ConfigurationUI settings = MenuScene.Settings<TA_ConfigurationUI>(profile, mixer);
        // A fresh profile and mixer show bloom off and a volume of 0.
        EngineHost.Frame();
        Assert.False(settings.BloomToggle.isOn);
        Assert.Equal(0f, settings.GeneralVolume.value);
        settings.BloomToggle.isOn = true;
        settings.ToggleBloom();
        settings.GeneralVolume.value = -15f;
        settings.SetMasterVolume();
        Assert.True(profile.bloom.enabled);
        Application.Quit();
        EngineHost.Frame();
        // Quit puts bloom back off here too, so the second run below can only learn that bloom was
        // on from the saved settings.
        Assert.False(profile.bloom.enabled);

        // In a new run with a new mixer, the saved choices come back: bloom on and applied to the
        // profile, master at -15, occlusion still off.
        EngineHost.Reset();
        mixer = new AudioMixer();
        settings = MenuScene.Settings<TA_ConfigurationUI>(profile, mixer);
        EngineHost.Frame();
        Assert.True(settings.BloomToggle.isOn);
        Assert.False(settings.OcclusionToggle.isOn);
        Assert.True(profile.bloom.enabled);
        mixer.GetFloat("MasterVolume", out float master);
        Assert.Equal(-15f, master);

        var nextProfile = ScriptableObject.CreateInstance<PostProcessingProfile>();
        // After the main camera gets a new profile, the ChangePostProcessing event has to apply
        // the saved settings to it.
        Camera.main.GetComponent<PostProcessingBehaviour>().profile = nextProfile;
        Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.ChangePostProcessing);
        Assert.True(nextProfile.bloom.enabled);
    }

    // 5. Credits

    [Fact]
    public void CreditsFadeInScrollFasterWhileAKeyIsHeldThenShowTheImagesAndReturnToTheTitle()
    {
        TextScroller scroller = null;
        CreditImages images = null;
        EngineHost.RegisterScene("BeginScreen", 0, () => { });
        MenuScene.Load("CreditsScreen_BeginScreen", 3, () =>
        {
            scroller = MenuScene.Add<TextScroller>("CreditsText");
            // The text starts ten units below the target, which is a new object at the origin, so
            // the target's y is 0.
            scroller.transform.position = new Vector3(0f, -10f, 0f);
            scroller.TargetPosition = new GameObject("Target").transform;
            scroller.FadeScreen = MenuScene.Add<Image>("FadeScreen");
            scroller.ScrollSpeed = 2f;
            scroller.FastScrollSpeed = 4f;
            images = MenuScene.Add<CreditImages>("CreditImages");
            // CreditImages starts disabled. It is expected to be enabled only once the text has
            // reached the target.
            images.enabled = false;
            foreach (string name in new[] { "FirstImage", "SecondImage", "ThirdImage", "CreditsTextBackground", "FinalTextBackground", "FadeScreen", "BlackFadeScreen" })
            {
                typeof(CreditImages).GetField(name).SetValue(images, MenuScene.Add<Image>(name));
            }
            images.FinalTextA = MenuScene.Add<TextMeshProUGUI>("FinalTextA");
            images.FinalTextB = MenuScene.Add<TextMeshProUGUI>("FinalTextB");
        });
        // After half a second the text has not moved yet. Holding Space for 1.6 s then has to move
        // it past -7, and three more seconds bring it to exactly 0.
        EngineHost.RunSeconds(.5f);
        Assert.Equal(-10f, scroller.transform.position.y);
        EngineHost.Press(KeyCode.Space);
        EngineHost.RunSeconds(1.6f);
        EngineHost.Release(KeyCode.Space);
        Assert.True(scroller.transform.position.y > -7f);
        Assert.False(images.enabled);

        EngineHost.RunSeconds(3f);
        Assert.Equal(0f, scroller.transform.position.y);
        Assert.True(images.enabled);
        // RunUntil allows up to 3600 frames and returns true once BeginScreen is the active scene.
        Assert.True(EngineHost.RunUntil(() => EngineHost.ActiveSceneName == "BeginScreen", 60 * 60));
    }

    [Fact]
    public void EscapeOnTheTitleCreditsReturnsToTheTitle()
    {
        EngineHost.RegisterScene("BeginScreen", 0, () => { });
        MenuScene.Load("CreditsScreen_BeginScreen", 3, () => MenuScene.Add<CreditsBeginScreen>("CreditsBeginScreen"));
        EngineHost.Frame();
        EngineHost.Tap(KeyCode.Escape);
        Assert.Equal("BeginScreen", EngineHost.ActiveSceneName);
    }

    [Fact]
    public void FinishingTheGameShowsCongratulationsThenTheCredits()
    {
        // Built outside any scene load. Singleton<CongratulationsUI>.Instance is expected to find
        // this object.
        CongratulationsUI ui = MenuScene.Add<CongratulationsUI>("CongratulationsUI");
        ui.CongratulationsScreen = MenuScene.Hidden("Congratulations");
        ui.CreditsScreen = MenuScene.Hidden("Credits");
        Singleton<CongratulationsUI>.Instance.FinishGame();
        // At 3.1 s the congratulations screen is on and the credits are off. After another 5 s the
        // two have swapped.
        EngineHost.RunSeconds(3.1f);
        Assert.True(ui.CongratulationsScreen.activeSelf);
        Assert.False(ui.CreditsScreen.activeSelf);
        EngineHost.RunSeconds(5f);
        Assert.False(ui.CongratulationsScreen.activeSelf);
        Assert.True(ui.CreditsScreen.activeSelf);
    }

    // 6. Pause

    [Fact]
    public void PauseKeyTogglesTimeAndEventsOpensTheSettingsAndQuitGoesToSceneZero()
    {
        // The pause key works only once TimeAttackBegan is true, as the next test shows.
        TimeAttack.GameplayManager.TimeAttackBegan = true;
        PauseUI pause = MenuScene.Pause<PauseUI>();
        int paused = 0, unpaused = 0;
        Singleton<EventsManager>.Instance.StartListening(EventsTypes.PauseGame, () => paused++);
        Singleton<EventsManager>.Instance.StartListening(EventsTypes.UnpauseGame, () => unpaused++);
        EngineHost.Frame();
        EngineHost.Tap(KeyCode.Escape);
        Assert.True(PauseUI.IsPaused && pause.pauseScreen.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        // A second tap right after pausing does not unpause. After half a second, which EngineHost
        // has to count even with timeScale at 0, a tap does.
        EngineHost.Tap(KeyCode.Escape);
        Assert.True(PauseUI.IsPaused);
        EngineHost.RunSeconds(.5f);
        EngineHost.Tap(KeyCode.Escape);
        Assert.False(PauseUI.IsPaused || pause.pauseScreen.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        // One pause and one resume have raised exactly one PauseGame and one UnpauseGame event.
        // The Resume button then raises the second pair.
        Assert.Equal((1, 1), (paused, unpaused));
        EngineHost.Tap(KeyCode.Escape);
        pause.OnResumeButtonDown();
        Assert.Equal((2, 2), (paused, unpaused));

        EngineHost.Tap(KeyCode.Escape);
        pause.OnConfigurationsButtonDown();
        Assert.True(pause.ConfigurationsScreen.activeSelf && !pause.pauseScreen.activeSelf);
        // From the settings screen, and from the keyboard settings after the next steps, Escape
        // goes back to the pause screen and the game stays paused.
        EngineHost.RunSeconds(.5f);
        EngineHost.Tap(KeyCode.Escape);
        Assert.True(PauseUI.IsPaused && pause.pauseScreen.activeSelf && !pause.ConfigurationsScreen.activeSelf);
        pause.OnConfigurationsButtonDown();
        pause.OnKeyboardConfigurationsButtonDown(pause.ConfigurationsScreen);
        EngineHost.Tap(KeyCode.Escape);
        Assert.True(PauseUI.IsPaused && pause.pauseScreen.activeSelf && !pause.KeyboardConfigurationsScreen.activeSelf);

        // Quit unpauses at once, and 1.2 s later scene 0 is active with normal time scale.
        pause.OnQuitButtonDown();
        Assert.False(PauseUI.IsPaused);
        EngineHost.RunSeconds(1.2f);
        Assert.Equal("BeginScreen", EngineHost.ActiveSceneName);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void PauseKeyIsIgnoredBeforeTheTimeAttackBegins()
    {
        // TimeAttackBegan is not set here, and the test expects Escape to change nothing.
        PauseUI pause = MenuScene.Pause<PauseUI>();
        EngineHost.Frame();
        EngineHost.Tap(KeyCode.Escape);
        Assert.False(PauseUI.IsPaused || pause.pauseScreen.activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void RetryFromThePauseMenuUnpausesAndLoadsSceneZero()
    {
        TimeAttack.GameplayManager.TimeAttackBegan = true;
        PauseUI pause = MenuScene.Pause<PauseUI>();
        EngineHost.Frame();
        EngineHost.Tap(KeyCode.Escape);
        // The level is set to 2 before retry so the test can see that retry resets it to 0 as it
        // loads scene 0.
        LevelLoader.CurrentLevel = 2;
        pause.OnRetryButton();
        Assert.False(PauseUI.IsPaused);
        EngineHost.RunSeconds(1.2f);
        Assert.Equal("BeginScreen", EngineHost.ActiveSceneName);
        Assert.Equal(0, LevelLoader.CurrentLevel);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void TutorialPauseKeyPausesAndResumeAndQuitLeaveIt()
    {
        // The tutorial pause needs no TimeAttackBegan flag.
        PauseTutorialUI pause = MenuScene.Pause<PauseTutorialUI>();
        int unpaused = 0;
        Singleton<EventsManager>.Instance.StartListening(EventsTypes.UnpauseGame, () => unpaused++);
        EngineHost.Frame();
        EngineHost.Tap(KeyCode.Escape);
        Assert.True(PauseTutorialUI.IsPaused && pause.pauseScreen.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        pause.OnResumeButtonDown();
        Assert.False(PauseTutorialUI.IsPaused || pause.pauseScreen.activeSelf);
        Assert.Equal(1, unpaused);
        Assert.Equal(1f, Time.timeScale);

        EngineHost.Tap(KeyCode.Escape);
        pause.OnQuitButtonDown();
        Assert.False(PauseTutorialUI.IsPaused);
        EngineHost.RunSeconds(1.2f);
        Assert.Equal("BeginScreen", EngineHost.ActiveSceneName);
    }

    // 7. Game over

    [Fact]
    public void GameOverFadesInTheButtonsAndRetryRestartsTheRound()
    {
        GameOverUI over = MenuScene.GameOver();
        EngineHost.Frame();
        Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.GameBegin_TimeAttack);
        GameObject portal = Singleton<TimeAttack.GameplayManager>.Instance.MayhemPortal;
        portal.SetActive(true);
        // GameOver clears TimeAttackBegan at once. At 0.2 s the container is still hidden, by 0.7
        // s it is shown, and the fade has reached alpha .5, checked to one decimal.
        Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.GameOver);
        Assert.False(TimeAttack.GameplayManager.TimeAttackBegan);
        EngineHost.RunSeconds(.2f);
        Assert.False(over.GameOverContainer.activeSelf);
        EngineHost.RunSeconds(.5f);
        Assert.True(over.GameOverContainer.activeSelf);
        Assert.Equal(.5f, over.FadeScreen.color.a, 1);

        // Retry hides the container at once. Within half a second the round has begun again, the
        // portal is off and the fade is clear, all without reloading the scene.
        over.OnRetryButton();
        Assert.False(over.GameOverContainer.activeSelf);
        EngineHost.RunSeconds(.5f);
        Assert.True(TimeAttack.GameplayManager.TimeAttackBegan);
        Assert.False(portal.activeSelf);
        Assert.True(over.FadeScreen.color.a <= 0f);
        Assert.Equal("TimeAttack", EngineHost.ActiveSceneName);
    }

    [Fact]
    public void GameOverMenuButtonFadesOutAndLoadsSceneZero()
    {
        GameOverUI over = MenuScene.GameOver();
        EngineHost.Frame();
        // With FadeSpeed 1, at 0.9 s the round's scene is still active. By 1.6 s scene 0 has
        // loaded and the level has been reset to 0.
        LevelLoader.CurrentLevel = 1;
        over.OnBackToMenuButton();
        EngineHost.RunSeconds(.9f);
        Assert.Equal("TimeAttack", EngineHost.ActiveSceneName);
        EngineHost.RunSeconds(.7f);
        Assert.Equal("BeginScreen", EngineHost.ActiveSceneName);
        Assert.Equal(0, LevelLoader.CurrentLevel);
    }

    // 8. Cursor and prompts

    [Theory]
    [InlineData("Wireless Controller", "PS4")]
    [InlineData("Controller (XBOX 360 For Windows)", "XBOX")]
    public void PromptsAndCursorFollowTheStickAndGoBackWhenTheMouseMoves(string joystick, string shown)
    {
        UIButtonsIconsManager icons = MenuScene.Prompts(out UIItemCrafterIcon crafter);
        // Only the second joystick slot has a name. The keyboard prompt stays on until the stick
        // moves.
        EngineHost.SetJoystickNames("", joystick);
        EngineHost.Frame();
        Assert.True(crafter.KeyboardButton.activeSelf);

        // Two frames of right-stick input hide the cursor and show the icon set that matches the
        // joystick name: "Wireless Controller" gives PS4 and the other name gives XBOX.
        EngineHost.SetAxis("HorizontalR", 1f);
        EngineHost.RunFrames(2);
        Assert.False(Cursor.visible);
        Assert.Equal(shown == "PS4", icons.PS4_JoystickControls.activeSelf && icons.PS4_JoystickMapButton.activeSelf && crafter.PS4Button.activeSelf);
        Assert.Equal(shown == "XBOX", icons.XBOX_JoystickControls.activeSelf && icons.XBOX_JoystickMapButton.activeSelf && crafter.XBOXButton.activeSelf);
        Assert.False(icons.KeyboardControls.activeSelf || crafter.KeyboardButton.activeSelf);

        EngineHost.SetAxis("HorizontalR", 0f);
        // With the stick at rest, a mouse move brings back the cursor and the keyboard icons.
        EngineHost.SetMousePosition(new Vector3(100f, 100f, 0f));
        EngineHost.RunFrames(2);
        Assert.True(Cursor.visible);
        Assert.True(icons.KeyboardControls.activeSelf && icons.KeyboardMapButton.activeSelf && crafter.KeyboardButton.activeSelf);
        Assert.False(icons.PS4_JoystickControls.activeSelf || icons.XBOX_JoystickControls.activeSelf || crafter.PS4Button.activeSelf);
    }

    [Fact]
    public void TutorialPromptsSwitchAllFourActionsTogether()
    {
        UIButtonsIconsManager icons = MenuScene.Add<UIButtonsIconsManager>("ButtonsIcons");
        foreach (System.Reflection.FieldInfo field in typeof(UIButtonsIconsManager).GetFields())
        {
            // Only the per-action icon fields are filled. The Controls and MapButton panels stay
            // null, so this test covers switching the four action icons alone.
            if (field.FieldType == typeof(GameObject) && !field.Name.Contains("Controls") && !field.Name.Contains("MapButton"))
            {
                field.SetValue(icons, MenuScene.Hidden(field.Name));
            }
        }
        // false with a joystick name selects that joystick's icons, and true goes back to the
        // keyboard. Each switch covers all four actions.
        icons.ChangeButtonsIcons(false, "Wireless Controller");
        Assert.True(icons.PS4_BasicSpell.activeSelf && icons.PS4_SpecialSpell.activeSelf && icons.PS4_ChangeStaff.activeSelf && icons.PS4_Dash.activeSelf);
        icons.ChangeButtonsIcons(true);
        Assert.True(icons.KeyboardBasicSpell.activeSelf && icons.KeyboardSpecialSpell.activeSelf && icons.KeyboardChangeStaff.activeSelf && icons.KeyboardDash.activeSelf);
        Assert.False(icons.PS4_BasicSpell.activeSelf || icons.XBOX_BasicSpell.activeSelf || icons.PS4_Dash.activeSelf);
    }

    [Fact]
    public void ButtonHoverFillsInRealTimeWhilePausedEmptiesOnExitAndResetsWhenHidden()
    {
        // Time is stopped, so any fill progress here means the button runs on unscaled time. The
        // fill is between .3 and .7 at 0.05 s, full by 0.15 s, and empty 0.15 s after the pointer
        // leaves.
        Time.timeScale = 0f;
        Image image = MenuScene.Add<Image>("ResumeButton");
        UIbutton button = image.gameObject.AddComponent<UIbutton>();
        Assert.Equal(0f, image.fillAmount);
        button.OnPointerEnter(null);
        EngineHost.RunSeconds(.05f);
        Assert.InRange(image.fillAmount, .3f, .7f);
        EngineHost.RunSeconds(.1f);
        Assert.Equal(1f, image.fillAmount);
        button.OnPointerExit(null);
        EngineHost.RunSeconds(.15f);
        Assert.Equal(0f, image.fillAmount);

        button.OnPointerEnter(null);
        EngineHost.RunSeconds(.05f);
        // Hiding the button in the middle of a fill resets it to 0 at once.
        image.gameObject.SetActive(false);
        Assert.Equal(0f, image.fillAmount);
    }

    // 9. GameCloser

    [Fact]
    public void GameCloserQuitsAfterSixHundredSecondsOfPlayAcrossSceneLoads()
    {
        // With 0.5 s frames, 300 s plus 299 s come to 599 s and no quit yet. Two more seconds pass
        // 600 s and trigger the quit, and the scene load in between shows that the count carries
        // across scenes.
        EngineHost.FrameTime = .5f;
        MenuScene.RegisterTargets();
        MenuScene.Load("BeginScreen", 0, () => MenuScene.Add<GameCloser>("GameCloser"));
        EngineHost.RunSeconds(300f);
        SceneManager.LoadScene("GameplayScene");
        EngineHost.RunSeconds(299f);
        Assert.False(EngineHost.QuitRequested);
        EngineHost.RunSeconds(2f);
        Assert.True(EngineHost.QuitRequested);
    }
}
