/*
 * Binds the options menu's volume sliders and post-processing toggles to the general audio mixer
 * and to the main camera's post-processing profile. Awake loads both and records the profile's
 * effect states in static fields once per run. It then fills the UI from the mixer and the
 * profile. Slider and toggle callbacks write values straight back, and on quit the recorded effect
 * states are restored to the profile.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using UnityEngine.PostProcessing;

public class ConfigurationUI : MonoBehaviour
{
    public Slider GeneralVolume;
    public Slider MusicVolume;
    public Slider SFXVolume;
    public Toggle BloomToggle;
    public Toggle AntiAliasingToggle;
    public Toggle OcclusionToggle;

    PostProcessingProfile _currentProfile;
    AudioMixer _generalMixer;

    //store the original configuration of the postprocessing profile in a static variable so we don't need to save it to disk
    static bool _originalBloom;
    static bool _originalAntiAliasing;
    static bool _originalOcclusion;
    static bool _storedOriginalValues;

    void Awake()
    {
        _currentProfile = Camera.main.GetComponent<PostProcessingBehaviour>().profile;
        _generalMixer = Resources.Load<AudioMixer>("AudioMixers/GeneralMixer");

        // The static flag stops later instances, such as after a scene reload, from overwriting
        // the recorded originals with already toggled values.
        if (!_storedOriginalValues)
        {
            SaveInitialPostProcessingSettings();
        }

        SetupUIbasedOnPostProcessing();
    }

    void SetupUIbasedOnPostProcessing()
    {
        float savedAudioLevel;

        // Sliders take the mixer's exposed parameter values as they are, so their ranges must
        // match those parameters' units.
        _generalMixer.GetFloat("MasterVolume", out savedAudioLevel);
        GeneralVolume.value = savedAudioLevel;

        _generalMixer.GetFloat("MusicVolume", out savedAudioLevel);
        MusicVolume.value = savedAudioLevel;

        _generalMixer.GetFloat("SFXVolume", out savedAudioLevel);
        SFXVolume.value = savedAudioLevel;

        // Setting isOn here can fire the toggle callbacks, which then write the same value back to
        // the profile.
        BloomToggle.isOn = _currentProfile.bloom.enabled;
        AntiAliasingToggle.isOn = _currentProfile.antialiasing.enabled;
        OcclusionToggle.isOn = _currentProfile.ambientOcclusion.enabled;
    }

    void OnApplicationQuit()
    {
        // Toggles edit the profile object the camera references, so the first recorded states are
        // put back when the application quits.
        RestoreInitialPostProcessingSettings();
    }

    void RestoreInitialPostProcessingSettings()
    {
        _currentProfile.bloom.enabled = _originalBloom;
        _currentProfile.antialiasing.enabled = _originalAntiAliasing;
        _currentProfile.ambientOcclusion.enabled = _originalOcclusion;
    }
    void SaveInitialPostProcessingSettings()
    {
        _originalBloom = _currentProfile.bloom.enabled;
        _originalAntiAliasing = _currentProfile.antialiasing.enabled;
        _originalOcclusion = _currentProfile.ambientOcclusion.enabled;
        _storedOriginalValues = true;
    }

    public void ToggleBloom()
    {
        _currentProfile.bloom.enabled = BloomToggle.isOn;
    }
    public void ToggleAntiAliasing()
    {
        _currentProfile.antialiasing.enabled = AntiAliasingToggle.isOn;
    }
    public void ToggleOcclusion()
    {
        _currentProfile.ambientOcclusion.enabled = OcclusionToggle.isOn;
    }

    /// <summary>
    /// The slider value goes to the mixer unchanged; no conversion to decibels happens here.
    /// </summary>
    public void SetMasterVolume()
    {
        _generalMixer.SetFloat("MasterVolume", GeneralVolume.value);
    }
    public void SetMusicVolume()
    {
        _generalMixer.SetFloat("MusicVolume", MusicVolume.value);
    }
    public void SetSFXVolume()
    {
        _generalMixer.SetFloat("SFXVolume", SFXVolume.value);
    }

}
