/*
 * Tracks two mana pools, one for each held staff. OnChangeStaff flips which pool is active, Update
 * regenerates both pools and counts down the out-of-mana cooldown, and attacks check and spend the
 * active pool. Writes through FirstManaValue and SecondManaValue push the new value to the UI,
 * while writes through ActiveManaValue set only the field.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerMana : Singleton<PlayerMana>
{
    public ParticleSystem IncreaseManaVFX;
    public PlayerVFXActivator VFXParent;

    private PlayerManager _playerManager;

    private float _manaRegen;
    [SerializeField]
    private float _firstManaValue;
    [SerializeField]
    private float _secondManaValue;
    private float _outOfManaTimer;
    private float _additionalManaRegen;
    /// <summary>
    /// Seconds between out-of-mana notifications.
    /// </summary>
    private float _outOfManaDelay = 1;

    /// <summary>
    /// A value of 1 selects the first pool and 2 the second; OnChangeStaff toggles between them.
    /// </summary>
    private int _activeManaID = 1;

    public float FirstManaValue
    {
        get { return _firstManaValue; }
        set { _firstManaValue = value; UIManager.Instance.ChangeMana(_firstManaValue, 1); }
    }
    public float SecondManaValue
    {
        get { return _secondManaValue; }
        set { _secondManaValue = value;  UIManager.Instance.ChangeMana(_secondManaValue, 2); }
    }

    public float ActiveManaValue
    {
        get
        {
            if (_activeManaID == 1) return _firstManaValue; else return _secondManaValue;
        }
        // Writes the backing field directly, so refreshing the bar is left to later writes through
        // the named properties.
        set
        {
            if (_activeManaID == 1) _firstManaValue = value; else _secondManaValue = value;
        }
    }

    public int ActiveManaID => _activeManaID;
    private void Start()
    {
        _playerManager = GetComponent<PlayerManager>();

        _manaRegen = ((PlayerStats)_playerManager.EntityStats).ManaRegenerationPerSecond;
       
        EventsManager.Instance.StartListening(EventsTypes.OnChangeStaff, OnChangeStaff);
        EventsManager.Instance.StartListening(EventsTypes.GameBegin_TimeAttack, FulfillManas);

        // Both pools are set to 100 after a 0.1 second delay, and these writes go through the
        // properties that update the UI.
        StartCoroutine(LateInitializeMana());
    }
    private void OnChangeStaff()
    {
        _activeManaID = _activeManaID == 1 ? 2 : 1;
    }
    IEnumerator LateInitializeMana()
    {
        yield return new WaitForSeconds(0.1f);

        FirstManaValue = 100;
        SecondManaValue = 100;
    }
    private void Update()
    {
        ManaRegeneration();
        OutOfManaCounter();
    }

    private void ManaRegeneration()
    {
        // Each pool regenerates toward its own cap (Mana or Mana2) at the base rate plus the
        // bonus, per second. For example, a rate of 5 plus a bonus of 2 at 60 fps adds about 0.117
        // per frame. The cap is checked before adding, so a pool can end slightly above it.
        if (FirstManaValue < ((PlayerStats)_playerManager.EntityStats).Mana) FirstManaValue += (Time.deltaTime * (_manaRegen + _additionalManaRegen));
        if (SecondManaValue < ((PlayerStats)_playerManager.EntityStats).Mana2) SecondManaValue += (Time.deltaTime * (_manaRegen + _additionalManaRegen));
    }

    public void ActivateManaVFX()
    {
        ActivateVFX(IncreaseManaVFX.name);
    }
    public void ActivateVFX(string name)
    {
        VFXParent.ActivateVFX(name);
    }

    public void DecreaseMana(int amount)
    {
        // Subtracts from the active pool, then clamps a negative result to 0.
        ActiveManaValue -= amount;

        if (ActiveManaValue < 0) ActiveManaValue = 0;
    }

    public void IncreaseManaRegen(float value)
    {
        _additionalManaRegen += value;
    }

    public void DecreaseManaRegen(float value)
    {
        _additionalManaRegen -= value;
    }

    public bool VerifyIfHasMana(bool isSimpleAttack)
    {
        // The cost comes from the current simple or special attack spec. A failed check triggers
        // the throttled out-of-mana notice.
        float manaCost = isSimpleAttack? _playerManager.PlayerAttacks.CurrentSimpleAttackSpec._manaCost : _playerManager.PlayerAttacks.CurrentSpecialAttackSpec._manaCost;

        bool hasMana = ActiveManaValue >= manaCost;

        if (!hasMana) OutOfMana();

        return hasMana;
    }

    public void OutOfMana()
    {
        // The timer limits this to one OutOfMana event and UI call per _outOfManaDelay seconds,
        // whatever the number of failed casts.
        if (_outOfManaTimer <= 0)
        {
            _outOfManaTimer = _outOfManaDelay;
            EventsManager.Instance.TriggerEvent(EventsTypes.OutOfMana);
            UIManager.Instance.OnOutOfMana(_activeManaID);
        }
    }

    private void OutOfManaCounter()
    {
        if (_outOfManaTimer > 0) _outOfManaTimer -= Time.deltaTime;
    }

    private void FulfillManas()
    {
        // Fills both pools to 100 when a time attack game begins.
        FirstManaValue = 100;
        SecondManaValue = 100;
    }
}
