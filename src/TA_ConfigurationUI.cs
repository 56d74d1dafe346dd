/*
 * Binds the settings UI to the main camera's post-processing profile and the general audio mixer,
 * and saves choices in `PlayerPrefs`. On `Start` it records the profile's original bloom,
 * anti-aliasing and occlusion flags once per run. It then loads saved values into the toggles and
 * master slider and applies the UI back to the profile and mixer. Because changes are written into
 * the profile object itself, the original flags are restored on quit. The `ChangePostProcessing`
 * event re-fetches the camera's profile and reapplies the UI to it.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.PostProcessing;
using UnityEngine.UI;

public class TA_ConfigurationUI : MonoBehaviour
{
    public UnityEngine.UI.Slider GeneralVolume;
    public UnityEngine.UI.Slider MusicVolume;
    public UnityEngine.UI.Slider SFXVolume;
    public Toggle BloomToggle;
    public Toggle AntiAliasingToggle;
    public Toggle OcclusionToggle;

    private PostProcessingProfile _currentProfile;
    private AudioMixer _generalMixer;

    /// <summary>
    /// Static so the flags captured by the first instance survive scene loads; later instances skip
    /// capturing, since they would see already modified flags.
    /// </summary>
    private static bool _originalBloom;
    private static bool _originalAntiAliasing;
    private static bool _originalOcclusion;
    private static bool _storedOriginalValues;

    private void Start()
    {
        _currentProfile = Camera.main.GetComponent<PostProcessingBehaviour>().profile;
        // Loaded by the Resources path "AudioMixers/GeneralMixer".
        _generalMixer = Resources.Load<AudioMixer>("AudioMixers/GeneralMixer");

        if(_storedOriginalValues == false)
        {
            SaveInitialPostProcessingSettings();
        }

        // The UI is filled from `PlayerPrefs` before being applied, so saved choices override
        // whatever state the profile is in.
        SetupUIbasedOnPlayerPrefs();
        SetupPostProcessingBasedOnUI();
        Singleton<EventsManager>.Instance.StartListening(EventsTypes.ChangePostProcessing, OnPostProcessingChanged);
    }

    private void SetupUIbasedOnPlayerPrefs()
    {
        // Missing effect keys read as the profile's original values; a missing volume reads as 0.
        var bloom = PlayerPrefs.GetInt("PP_Bloom", _originalBloom ? 1 : 0);
        var antialiasing = PlayerPrefs.GetInt("PP_AntiAliasing", _originalAntiAliasing ? 1 : 0);
        var ambientOcclusion = PlayerPrefs.GetInt("PP_AmbientOcclusion", _originalOcclusion ? 1 : 0);
        var volume = PlayerPrefs.GetFloat("MasterVolume");

        BloomToggle.isOn = (bloom > 0);
        AntiAliasingToggle.isOn = (antialiasing > 0);
        OcclusionToggle.isOn = (ambientOcclusion > 0);
        GeneralVolume.value = volume;
    }

    private void OnPostProcessingChanged()
    {
        _currentProfile = Camera.main.GetComponent<PostProcessingBehaviour>().profile;
        SetupPostProcessingBasedOnUI();
    }

    private void SetupPostProcessingBasedOnUI()
    {
        // Each step also writes its `PlayerPrefs` key, so applying the UI re-saves the current
        // values.
        SetMasterVolume();
        ToggleBloom();
        ToggleAntiAliasing();
        ToggleOcclusion();
    }

    private void SetupUIbasedOnPostProcessing()
    {
        float value;
        _generalMixer.GetFloat("MasterVolume", out value);
        GeneralVolume.value = value;
        _generalMixer.GetFloat("MusicVolume", out value);
        MusicVolume.value = value;
        _generalMixer.GetFloat("SFXVolume", out value);
        SFXVolume.value = value;
        
        BloomToggle.isOn = _currentProfile.bloom.enabled;
        AntiAliasingToggle.isOn = _currentProfile.antialiasing.enabled;
        OcclusionToggle.isOn = _currentProfile.ambientOcclusion.enabled;
    }

    private void OnApplicationQuit()
    {
        RestoreInitialPostProcessingSettings();
    }

    private void RestoreInitialPostProcessingSettings()
    {
        _currentProfile.bloom.enabled = _originalBloom;
        _currentProfile.antialiasing.enabled = _originalAntiAliasing;
        _currentProfile.ambientOcclusion.enabled = _originalOcclusion;
    }

    private void SaveInitialPostProcessingSettings()
    {
        _originalBloom = _currentProfile.bloom.enabled;
        _originalAntiAliasing = _currentProfile.antialiasing.enabled;
        _originalOcclusion = _currentProfile.ambientOcclusion.enabled;
        _storedOriginalValues = true;
    }

    public void ToggleBloom()
    {
        _currentProfile.bloom.enabled = BloomToggle.isOn;

        // Saved as 1 or 0; `SetupUIbasedOnPlayerPrefs` treats any value above 0 as on.
        var boolToInt = (_currentProfile.bloom.enabled) ? 1 : 0;
        PlayerPrefs.SetInt("PP_Bloom", boolToInt);
    }

    public void ToggleAntiAliasing()
    {
        _currentProfile.antialiasing.enabled = AntiAliasingToggle.isOn;

        var boolToInt = (_currentProfile.antialiasing.enabled) ? 1 : 0;
        PlayerPrefs.SetInt("PP_AntiAliasing", boolToInt);
    }

    public void ToggleOcclusion()
    {
        _currentProfile.ambientOcclusion.enabled = OcclusionToggle.isOn;

        var boolToInt = (_currentProfile.ambientOcclusion.enabled) ? 1 : 0;
        PlayerPrefs.SetInt("PP_AmbientOcclusion", boolToInt);
    }

    public void SetMasterVolume()
    {
        // The slider value goes straight to the mixer parameter and is saved under the same key.
        // Music and SFX volumes are only set on the mixer, not saved.
        _generalMixer.SetFloat("MasterVolume", GeneralVolume.value);
        PlayerPrefs.SetFloat("MasterVolume", GeneralVolume.value);
    }

    public void SetMusicVolume()
    {
        _generalMixer.SetFloat("MusicVolume", MusicVolume.value);
    }

    public void SetSFXVolume()
    {
        _generalMixer.SetFloat("SFXVolume", SFXVolume.value);
    }
    private void Update()
    {
    }
}
