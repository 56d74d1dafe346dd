// Stand-in for Steamworks.NET's SteamManager sample: starts the stand-in Steam and pumps its callbacks.
using Steamworks;
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    private static SteamManager s_instance;

    private bool _initialized;

    // True while a SteamManager component lives (the host puts one in its first scene).
    public static bool Initialized
    {
        get { return s_instance != null && s_instance._initialized; }
    }

    private void Awake()
    {
        if (s_instance != null)
        {
            Destroy(gameObject);
            return;
        }
        s_instance = this;
        DontDestroyOnLoad(gameObject);
        _initialized = SteamAPI.Init();
    }

    private void OnDestroy()
    {
        if (s_instance != this)
        {
            return;
        }
        s_instance = null;
        if (_initialized)
        {
            SteamAPI.Shutdown();
            _initialized = false;
        }
    }

    private void Update()
    {
        if (_initialized)
        {
            SteamAPI.RunCallbacks();
        }
    }
}
