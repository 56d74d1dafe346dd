using UnityEngine;

/// <summary>
/// Class responsible for controlling the player attacks delay.
/// </summary>
public class PlayerAttackDelay : MonoBehaviour
{
    /// <summary>
    /// Indicates if the player is on attack delay.
    /// </summary>
    private bool _isOnDelay;

    /// <summary>
    /// Time to wait between attacks.
    /// </summary>
    private float _delayTimer;

    /// <summary>
    /// Access the PlayerManager.
    /// </summary>
    private PlayerManager _playerManager;

    /// <summary>
    /// Method to get the value of the _isOnDelay local variable.
    /// </summary>
    public bool IsOnDelay
    {
        get { return _isOnDelay; }
    }

    private void Awake()
    {
        _playerManager = GetComponent<PlayerManager>();
        Singleton<EventsManager>.Instance.StartListening(EventsTypes.SimpleAttackInput, BeginDelayCount);
        Singleton<EventsManager>.Instance.StartListening(EventsTypes.SpecialAttackInput, BeginDelayCount);
    }

    private void Update()
    {
        //Decrease timer.
        if (_delayTimer > 0)
        {
            _delayTimer -= Time.deltaTime;
            // The delay ends on the first frame the timer reaches or passes zero.
            if (_delayTimer <= 0)
                _isOnDelay = false;
        }
    }

    private void BeginDelayCount()
    {
        // Simple and special attack inputs both restart the delay from the full AttackDelay value.
        _delayTimer = _playerManager.PlayerStats.AttackDelay;
        _isOnDelay = true;
    }
}
