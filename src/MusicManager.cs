using UnityEngine;

/// <summary>
/// Plays one music clip at a time on its AudioSource: the level's default music, calm music
/// between battles, battle music while a room is closed, and the final room's music.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class MusicManager : Singleton<MusicManager>
{
    public AudioClip DefaultMusic;
    public AudioClip CalmMusic;
    public AudioClip BattleMusic;
    public AudioClip FinalRoomMusic;

    private AudioSource _audioSource;

    protected override void Awake()
    {
        base.Awake();
        _audioSource = GetComponent<AudioSource>();
        if (_audioSource == null)
        {
            _audioSource = gameObject.AddComponent<AudioSource>();
        }
    }

    void Start()
    {
        SetDefaultMusic();
    }

    public void SetDefaultMusic()
    {
        PlayClip(DefaultMusic);
    }

    public void ActivateCalmMusic()
    {
        PlayClip(CalmMusic);
    }

    public void ActivateBattleMusic()
    {
        PlayClip(BattleMusic);
    }

    public void SetFinalRoomMusic()
    {
        PlayClip(FinalRoomMusic);
    }

    /// <summary>
    /// Asking for the clip already playing leaves it running instead of starting it over.
    /// </summary>
    private void PlayClip(AudioClip clip)
    {
        if (clip == null || _audioSource.clip == clip)
        {
            return;
        }

        _audioSource.clip = clip;
        _audioSource.Play();
    }
}
