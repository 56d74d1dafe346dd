/*
 * Registers two Steamworks.NET listeners when enabled. An overlay callback logs when the Steam
 * overlay opens or closes, and a call result logs the current player count, which is requested by
 * pressing Space. Start logs the user's persona name when the Steam manager reports
 * initialization.
 */
using UnityEngine;
using Steamworks;

public class SteamScript : MonoBehaviour
{
    protected Callback<GameOverlayActivated_t> m_GameOverlayActivated = null;

    private CallResult<NumberOfCurrentPlayers_t> m_NumberOfCurrentPlayers;

    private void OnEnable()
    {
        m_GameOverlayActivated = Callback<GameOverlayActivated_t>.Create(OnGameOverlayActivated);
        m_NumberOfCurrentPlayers = CallResult<NumberOfCurrentPlayers_t>.Create(OnNumberOfCurrentPlayers);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            SteamAPICall_t handle = SteamUserStats.GetNumberOfCurrentPlayers();
            // Binding the returned handle makes OnNumberOfCurrentPlayers run once the asynchronous
            // request completes.
            m_NumberOfCurrentPlayers.Set(handle);
            Debug.Log("Called GetNumberOfCurrentPlayers()");
        }
    }

    private void OnGameOverlayActivated(GameOverlayActivated_t pCallback)
    {
        if (pCallback.m_bActive != 0)
        {
            Debug.Log("Steam Overlay has been activated");
        }
        else
        {
            Debug.Log("Steam Overlay has been closed");
        }
    }

    private void OnNumberOfCurrentPlayers(NumberOfCurrentPlayers_t pCallback, bool bIOFailure)
    {
        // A success flag other than 1, or an I/O failure, means m_cPlayers cannot be used.
        if (pCallback.m_bSuccess != 1 || bIOFailure) {
            Debug.Log("There was an error retrieving the NumberOfCurrentPlayers.");
        }
        else
        {
            Debug.Log("The number of players playing your game: " + pCallback.m_cPlayers);
        }
    }

    // Use this for initialization
    void Start()
    {
        if (SteamManager.Initialized)
        {
            string name = SteamFriends.GetPersonaName();
            AppId_t appId = SteamUtils.GetAppID();
            Debug.Log(name);
        }
        else
            Debug.Log("Steam not initialized");
    }
}
