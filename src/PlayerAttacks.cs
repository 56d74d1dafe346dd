using UnityEngine;

/// <summary>
/// Class in charge of handling the player attacks.
/// Needs to be separeted from the Enemy.
/// </summary>
public class PlayerAttacks : EntityAttacks
{
    public static int AdditionalDamage = 0;

    /// <summary>
    /// Access the PlayerManager.
    /// </summary>
    private PlayerManager _playerManager;

    /// <summary>
    /// The players attack specs that he can change.
    /// </summary>
    [SerializeField]
    private EntityAttackSpec _currentSimpleAttackSpec;

    [SerializeField]
    private EntityAttackSpec _currentSpecialAttackSpec;

    [SerializeField]
    private EntityAttackSpec _entityDashAttackSpec;

    public bool _attackSucceeded;

    #region Local Access variables
    /// <summary>
    /// Methos to acess the value of the _entityBaseAttackSpec variable.
    /// </summary>
    public EntityAttackSpec CurrentSimpleAttackSpec
    {
        get { return _currentSimpleAttackSpec; }
        set { _currentSimpleAttackSpec = value; }
    }

    public EntityAttackSpec CurrentSpecialAttackSpec
    {
        get { return _currentSpecialAttackSpec; }
        set { _currentSpecialAttackSpec = value; }
    }

    public EntityAttackSpec EntityDashAttackSpec
    {
        get { return _entityDashAttackSpec; }
        set { _entityDashAttackSpec = value; }
    }

    #endregion

    #region Unity Start and Update

    protected override void Awake()
    {
        base.Awake();
        _playerManager = GetComponent<PlayerManager>();


        Singleton<EventsManager>.Instance.StartListening(EventsTypes.SimpleAttackInput, SetSimpleAttack);
        Singleton<EventsManager>.Instance.StartListening(EventsTypes.SpecialAttackInput, SetSpecialAttack);

        Singleton<EventsManager>.Instance.StartListening(EventsTypes.SimpleAttackInputUP, OnSimpleAttackUP);
        Singleton<EventsManager>.Instance.StartListening(EventsTypes.SpecialAttackInputUP, OnSpecialAttackUP);
    }

    /// <summary>
    /// Unity Update.
    /// Shuts down the weapon used if the fire button is not being hold by the player.
    /// </summary>
    private void Update()
    {
        if (!Singleton<InputHandler>.Instance.ButtonFire1Down)
        {
            // The laser attack is not ended here; it ends on the fire release event in
            // OnSimpleAttackUP.
            if (_attackSucceeded && _playerManager.PlayerAttacks.CurrentSimpleAttackSpec.name != "LaserAttackSpec")
            {
                _playerManager.EntityAttackSpec.EndAttack(_playerManager);
                _attackSucceeded = false;
            }

            _playerManager.EntityAnimation.ReleaseHoldingAttackAnimation();
        }
    }

    #endregion

    #region Local Methods

    /// <summary>
    /// Methos to define for the player his current attacks.
    /// </summary>
    /// <param name="newSimpleAttack">The player's new simple attack.</param>
    /// <param name="newSpecialAttack">The player's new special attack.</param>
    public void DefineAttacks(EntityAttackSpec newSimpleAttack, EntityAttackSpec newSpecialAttack)
    {
        // The previous simple attack is ended before the spec is swapped, so it does not keep
        // running.
        if (CurrentSimpleAttackSpec != null)
            CurrentSimpleAttackSpec.EndAttack(_playerManager);

        _playerManager.EntityAttackSpec = newSimpleAttack;

        CurrentSimpleAttackSpec = newSimpleAttack;
        CurrentSpecialAttackSpec = newSpecialAttack;

        // If fire is held during the swap, the new attack starts right away.
        if (Singleton<InputHandler>.Instance.IsHolding)
            CurrentSimpleAttackSpec.BeginAttack(_playerManager);
    }

    public void SetSimpleAttack()
    {
        _playerManager.EntityAttackSpec = _currentSimpleAttackSpec;
        _playerManager.EntityAnimation.AttackAnimation(AttackAnimationType.Attack);
    }

    public void SetSpecialAttack()
    {
        _playerManager.EntityAttackSpec = _currentSpecialAttackSpec;
        _playerManager.EntityAnimation.AttackAnimation(AttackAnimationType.Attack);

        // Preactivate runs after the special spec has been installed on the manager.
        CurrentSpecialAttackSpec.Preactivate(_playerManager);
    }

    public void OnSimpleAttackUP()
    {
        if (_attackSucceeded && _playerManager.PlayerAttacks.CurrentSimpleAttackSpec.name == "LaserAttackSpec")
        {
            _playerManager.EntityAttackSpec.EndAttack(_playerManager);
            _attackSucceeded = false;
        }
        _playerManager.EntityAnimation.ReleaseHoldingAttackAnimation();
    }

    public void OnSpecialAttackUP()
    {
        _playerManager.EntityAnimation.ReleaseHoldingAttackAnimation();
    }

    #endregion
}
