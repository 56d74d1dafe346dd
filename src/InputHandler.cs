using UnityEngine;
using Luminosity.IO;

/// <summary>
/// Player input handler.
/// Responsible for reading and properly saving the player inputs.
/// </summary>
public class InputHandler : Singleton<InputHandler>
{
    #region Behaviour Variables

    /// <summary>
    /// Direction in which the player is playing.
    /// </summary>
    private Vector3 _lookDir;

    private bool _joystickAim;

    public float TimeToHold;

    private bool _isHolding;

    public bool ButtonFire1Down;

    private float _horizontal;

    private float _vertical;

    private string _currentJoystickName;

    private bool _isJoystickConnected;

    #endregion

    #region Methods to acess the variables

    public Vector3 LookDir
    {
        get { return _lookDir; }
    }

    public bool JoystickAim
    {
        get { return _joystickAim; }
    }

    public bool IsHolding
    {
        get { return _isHolding; }
    }

    public float Horizontal
    {
        get { return _horizontal; }
    }

    public float Vertical
    {
        get { return _vertical; }
    }

    public string CurrentJoystickName
    {
        get { return _currentJoystickName; }
    }

    public bool IsJoystickConnected
    {
        get { return _isJoystickConnected; }
    }

    public bool CanShoot { get; set; }

    #endregion

    #region Behaviour Start and Upadte

    //Unity start, used to initialize the behaviour variables.
    protected override void Awake()
    {
        // A bit mask for the "Ground" layer, used to limit the mouse raycast to the floor.
        _groundLayer = 1 << LayerMask.NameToLayer("Ground");
        _playerManager = GetComponent<PlayerManager>();
        // The starting mouse position is stored so that CheckIfJoystickConnected can tell when the
        // mouse has moved.
        _mousePosition = InputManager.mousePosition;
        _joystickAimPosition = new Vector2(InputManager.GetAxisRaw("VerticalR"), InputManager.GetAxisRaw("HorizontalR"));
    }

    //Unity Update, used to check for player imput and then change its behaviour.
    //It checks and saves the player input for forward movement, backwards, left, right and the shooting button.
    protected virtual void Update()
    {
        // The result is discarded here; the name is stored only when a stick is first detected.
        GetJoystickName();

        CheckIfJoystickConnected();

        // While paused, transiting, dead or before the time attack begins, movement is cleared and
        // no other input is read this frame.
        if (PauseUI.IsPaused || GameplayManager.IsTransiting || _playerManager.EntityHealthPoints.IsDead || !TimeAttack.GameplayManager.TimeAttackBegan)
        {
            _playerManager.EntityMovement.StopMovement();
            _horizontal = 0.0f;
            _vertical = 0.0f;
            return;
        }

        HandleMouseInput();

        HandleUseItemInput();

        HandleDashInput();

        //Stop Attack animation if player has zero mana
        if (!Singleton<PlayerMana>.Instance.VerifyIfHasMana(true))
        {
            ButtonFire1Down = false;
            _isHolding = false;
            _timeHolding = 0.0f;
            _playerManager.EntityAnimation.ReleaseHoldingAttackAnimation();
        }
    }

    protected virtual void FixedUpdate()
    {
        if (_playerManager.EntityHealthPoints.IsDead)
            return;

        // Movement is read in FixedUpdate so that it matches the physics step.
        if (!GameplayManager.IsTransiting)
            HandleMovementInput();
    }
    #endregion

    #region Local Mouse Variables
    /// <summary>
    /// Point on the ground the mouse is pointing at.
    /// </summary>
    private Vector3 _lookPosition;

    /// <summary>
    /// Layer at which the Ground is placed. Used for the rays.
    /// </summary>
    private LayerMask _groundLayer;

    /// <summary>
    /// The player GameObject who is playing the game.
    /// </summary>
    private PlayerManager _playerManager;

    /// <summary>
    /// The amount of time firing button is being held
    /// </summary>
    private float _timeHolding;

    private Vector2 _mousePosition;

    private Vector2 _joystickAimPosition;

    private bool _fire2Up = true;

    private bool _dashAxisDown;
    #endregion

    #region Private Methods to process and save the inputs

    /// <summary>
    /// Method to process the Mouse Input.
    /// </summary>
    private void HandleMouseClick()
    {
        if (ButtonFire1Down) _timeHolding += Time.deltaTime;

        // A press starts an attack only when there is mana, the attack delay has ended and no
        // press is already held.
        if (InputManager.GetButtonDown("Fire1") && Singleton<PlayerMana>.Instance.VerifyIfHasMana(true))
        {
            if (!_playerManager.PlayerAttackDelay.IsOnDelay && !ButtonFire1Down)
            {
                Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.SimpleAttackInput);
                _isHolding = true;
                ButtonFire1Down = true;
            }

            else if (!_isHolding)
                ButtonFire1Down = false;
        }

        if (InputManager.GetButtonUp("Fire1"))
        {
            Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.SimpleAttackInputUP);

            ButtonFire1Down = false;
            _isHolding = false;
            _timeHolding = 0;
        }

        #region Special Attack Input

        // A gamepad that reads Fire2 as an axis presses it past 0.3; _fire2Up marks a press whose
        // release is still to come.
        bool fire2Axis = IsJoystickConnected && _currentJoystickName != "Wireless Controller";
        if ((fire2Axis ? InputManager.GetAxisRaw("Fire2") >= 0.3f && !_fire2Up : InputManager.GetButtonDown("Fire2"))
            && Singleton<PlayerMana>.Instance.VerifyIfHasMana(false) && !_playerManager.PlayerAttackDelay.IsOnDelay)
        {
            Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.SpecialAttackInput);
            _fire2Up = true;
        }

        if(!IsJoystickConnected)
        {
            if(InputManager.GetButtonUp("Fire2"))
            {
                Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.SpecialAttackInputUP);

                ButtonFire1Down = false;
                _isHolding = false;
                _timeHolding = 0;
            }
        }

        else
        {
            bool stopShoot = false;
            // A controller with this name reports Fire2 as a button; other gamepads read it as an
            // axis, released below 0.3.
            if(_currentJoystickName == "Wireless Controller")
            {
                if (InputManager.GetButtonUp("Fire2"))
                    stopShoot = true;
            }

            else if(InputManager.GetAxisRaw("Fire2") < 0.3f)
            {
                stopShoot = true;
            }

            if (stopShoot && _fire2Up)
            {
                Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.SpecialAttackInputUP);

                _fire2Up = false;
                ButtonFire1Down = false;
                _isHolding = false;
                _timeHolding = 0;
            }
        }

        #endregion

        if (_isHolding) _timeHolding = 0;


    }

    /// <summary>
    /// Method to proccess the Items Input.
    /// </summary>
    private void HandleUseItemInput()
    {
        if (InputManager.GetButtonDown("UseItem"))
            Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.UseItemInput);
    }

    private void HandleMouseInput()
    {
        if (IsJoystickConnected) JoystickInput();else HandleMousePosition();

        HandleMouseClick();
    }

    private void JoystickInput()
    {
        float tempHorizontalMovement = InputManager.GetAxis("Horizontal");
        float tempVerticalMovement = InputManager.GetAxis("Vertical");
        float tempHorizontal = 0.0f;
        float tempVertical = 0.0f;


        tempHorizontal = InputManager.GetAxisRaw("HorizontalR");
        tempVertical = InputManager.GetAxisRaw("VerticalR");

        // When the right stick is inside its 0.2 dead zone, aim falls back to the movement stick
        // and JoystickAim is false.
        if (System.Math.Abs(tempHorizontal) < 0.2f && System.Math.Abs(tempVertical) < 0.2f)
        {
            tempHorizontal = tempHorizontalMovement;
            tempVertical = tempVerticalMovement;
            _joystickAim = false;
        }
        else
        {
            _joystickAim = true;
        }

        Vector3 tempLook = new Vector3(tempHorizontal, 0, tempVertical);

        // A zero vector is skipped so the last aim direction is kept when both sticks are idle.
        if (tempLook != Vector3.zero)
        {
            _lookDir = tempLook;
        }
    }

    private void HandleMovementInput()
    {
        _horizontal = InputManager.GetAxisRaw("Horizontal");
        _vertical = InputManager.GetAxisRaw("Vertical");

        // Each axis has a 0.3 dead zone: a reading of 0.25 becomes 0, while 0.35 is kept as is.
        if (Mathf.Abs(_horizontal) < 0.3f) _horizontal = 0;
        if (Mathf.Abs(_vertical) < 0.3f) _vertical = 0;

    }

    private void HandleDashInput()
    {
        // The dash is allowed by either a button press or an axis turning positive, but only with a
        // charge left and no dash running.
        bool dashAxis = InputManager.GetAxisRaw("Dash") > 0f;
        if (InputManager.GetButtonDown("Dash") || (dashAxis && !_dashAxisDown))
            if (_playerManager.PlayerDashManager.DashCount > 0 && !_playerManager.EntityMovement._onDash)
            {
                Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.DashInput);
            }
        _dashAxisDown = dashAxis;
    }

    private void HandleMousePosition()
    {
        Ray ray = Camera.main.ScreenPointToRay(InputManager.mousePosition);
        RaycastHit floorHit;

        // If the ray misses the ground, the last hit point is kept.
        if (Physics.Raycast(ray, out floorHit, 100, _groundLayer))
        {
            _lookPosition = floorHit.point;
        }

        _lookDir = _lookPosition - transform.position;
        // Height is dropped so the aim direction stays flat.
        _lookDir.y = 0;
    }
    #endregion

    /// <summary>
    /// Returns a true statement if the player has been holding the mouse input for a given interval
    /// </summary>
    /// <returns></returns>
    private bool CheckHolding()
    {
        if (_timeHolding > TimeToHold)
        {
            _isHolding = true;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Verify if there's a joystick connected. If yes, change the game's controls to the Joystick controls.
    /// </summary>
    private void CheckIfJoystickConnected()
    {
        // Any mouse movement switches back to mouse and keyboard controls.
        if (_mousePosition != InputManager.mousePosition)
        {
            _mousePosition = InputManager.mousePosition;
            _isJoystickConnected = false;
            ChangeCursor.ToggleCursor(true);

            if (Singleton<UIButtonsIconsManager>.Instance != null)
                Singleton<UIButtonsIconsManager>.Instance.ChangeButtonsIcons(true, string.Empty);
        }

        else
        {
            if (IsJoystickConnected)
            {
                CheckJoystickDisconnection();
                return;
            }

            // Only the second binding of the right stick is checked, and a deflection beyond 0.5
            // on either axis switches to the joystick.
            Vector2 tempAimPosition = new Vector2(InputManager.GetAxisRawBinding2("HorizontalR"), InputManager.GetAxisRawBinding2("VerticalR"));

            if (tempAimPosition.x > 0.5f || tempAimPosition.x < -0.5f || tempAimPosition.y > 0.5f || tempAimPosition.y < -0.5f)
            {
                _joystickAimPosition = tempAimPosition;
                _isJoystickConnected = true;
                ChangeCursor.ToggleCursor(false);
                _currentJoystickName = GetJoystickName();
                ChangeControllerType(_currentJoystickName);
                
                if (Singleton<UIButtonsIconsManager>.Instance != null)
                    Singleton<UIButtonsIconsManager>.Instance.ChangeButtonsIcons(false, _currentJoystickName);
            }
        }
    }

    private void ChangeControllerType(string joystickName)
    {
        
        if (joystickName == "Wireless Controller")
        {
            // Each controller type selects a different input configuration, then the InputManager
            // is reinitialised to apply it.
            Object.FindObjectOfType<Luminosity.IO.InputManager>().PlayerOneDefault = "59cc2ff4bf35447499eef2013a94d80f";
        }else {
            Object.FindObjectOfType<Luminosity.IO.InputManager>().PlayerOneDefault = "fff7d837547044b68b20f00997ab546a";
        }
        
        Object.FindObjectOfType<Luminosity.IO.InputManager>().Initialize();
        
    }

    private string GetJoystickName()
    {
        string[] temp = Input.GetJoystickNames();
        for (int i = 0; i < temp.Length; ++i)
        {
            // Empty entries are skipped, so the first non-empty joystick name is returned, or an
            // empty string if there is none.
            if (temp[i].Length > 0)
            {
                return temp[i];
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Verify if the current connected joystick is the same used in the game.
    /// Useful for when the player is using one joystick and plug in an another joystick.
    /// If it's not the same, the game reverts to the Mouse/Keyboard controls.
    /// </summary>
    private void CheckJoystickDisconnection()
    {
        string currentJoystick = GetJoystickName();
        // A different or missing stick name returns control to the mouse, and the configuration
        // goes back to the non-"Wireless Controller" one.
        if(currentJoystick != _currentJoystickName)
        {
            _isJoystickConnected = false;
            ChangeControllerType("XBOX controller");
            ChangeCursor.ToggleCursor(true);

            if (Singleton<UIButtonsIconsManager>.Instance != null)
                Singleton<UIButtonsIconsManager>.Instance.ChangeButtonsIcons(true, string.Empty);
        }
    }

    public void ForcedStopShootingInput()
    {
        Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.ForcedStopShooting);

        ButtonFire1Down = false;
        _isHolding = false;
        _timeHolding = 0;
    }

    public void StopMovementInput()
    {
        _horizontal = 0;
        _vertical = 0;
    }
}
