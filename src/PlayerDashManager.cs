using UnityEngine;

/// <summary>
/// Class that handles the player dash.
/// </summary>
public class PlayerDashManager : MonoBehaviour
{
    /// <summary>
    /// Local access of the player manager script.
    /// </summary>
    private PlayerManager _playerManager;

    /// <summary>
    /// Local variable to control the dash cooldown.
    /// </summary>
    private float _dashTimer;

    /// <summary>
    /// Local variable that saves the time needed for the dashes to reload.
    /// </summary>
    private float _dashLoadTime;

    /// <summary>
    /// Local variable with the current dash count.
    /// </summary>
    private int _dashCount;

    /// <summary>
    /// Method to access the dash count.
    /// </summary>
    public int DashCount
    {
        get { return _dashCount; }
    }

    // Use this for initialization
    private void Start()
    {
        _playerManager = GetComponent<PlayerManager>();

        // This cast assumes the player's EntityStats is a PlayerStats.
        _dashLoadTime = ((PlayerStats)_playerManager.EntityStats).DashCooldown;

        Singleton<EventsManager>.Instance.StartListening(EventsTypes.DashInput, OnDashInput);

        // Charges are refilled when a time attack game begins.
        Singleton<EventsManager>.Instance.StartListening(EventsTypes.GameBegin_TimeAttack, RefillDash);

        RefillDash();
    }

    private void Update()
    {
        if (PauseUI.IsPaused || GameplayManager.IsTransiting || _playerManager.EntityHealthPoints.IsDead)
            return;

        if (_dashTimer < _dashLoadTime)
        {
            // Charges are capped at 3: the timer only runs while below the cap, and each full
            // cycle adds one charge and restarts.
            if (_dashCount < 3)
                _dashTimer += Time.deltaTime;
        }

        else
        {
            _dashCount++;
            _dashTimer = 0;
            Singleton<UIManager>.Instance.ActivateDashIcon();
        }
    }

    /// <summary>
    /// Method called when the button for a player dash is pressed.
    /// Tells the EntityMovement script to run the dash code.
    /// </summary>
    private void OnDashInput()
    {
        // The count is not checked here; HandleDashInput only fires DashInput when at least one
        // charge is left.
        _dashCount--;
        _playerManager.EntityMovement.Dash();
        Singleton<UIManager>.Instance.DeactivateDashIcon();
    }

    public void RefillDash()
    {
        _dashCount = 3;
        Singleton<UIManager>.Instance.ActivateAllDashIcons();
    }
}
