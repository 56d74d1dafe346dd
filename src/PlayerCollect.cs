using UnityEngine;

/// <summary>
/// Class in payer of managing the player colletor.
/// </summary>
public class PlayerCollect : MonoBehaviour
{
    /// <summary>
    /// Access the PlayerManager scrip.
    /// </summary>
    private PlayerManager _playerManager;

    private void Awake()
    {
        _playerManager = GetComponent<PlayerManager>();
    }
}
