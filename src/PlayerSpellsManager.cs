/*
 * Manages the two staff slots and the attacks tied to them. Awake maps each spell type to a normal
 * and a special attack spec. Switching, picking or setting a staff shows the matching staff model
 * and trail and hands both specs to PlayerAttacks. Update handles the Change button with a
 * half-second delay, raises OnChangeStaff so PlayerMana swaps pools, and shows or hides the
 * Normedor timer.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerSpellsManager : MonoBehaviour
{
    /// <summary>
    /// Links a spell type to the staff object shown in hand and an optional trail material.
    /// </summary>
    [System.Serializable]
    public struct SpellAndStaff
    {
        public SpellsTypes _spellType;
        public GameObject _spellStaff;
        public Material _spellTrail;
    }

    public SpellsTypes _currentSpell;
    public SpellsTypes _currentSpecialSpell;
    public SpellAndStaff[] _spellsStaffs;

    public MeleeWeaponTrail _staffTrail;

    private PlayerManager _playerManager;

    public bool _beginsWithSpells = true;
    /// <summary>
    /// Two slots, where None marks an empty slot.
    /// </summary>
    private SpellsTypes[] _containedSpells = new SpellsTypes[2];

    public EmptyAttackSpec _emptyAttack;
    public ProjectileAttackSpec _projectileAttack;
    public FrostAttackSpec _frostProjectileAttack;
    public ProjectileAttackSpec _laserAttack;
    public ThunderAttackSpec _thunderAttack;
    public ProjectileAttackSpec _waterAttack;
    public ArcaneAttackSpec _arcaneAttack;
    public NormedorAttackSpec _normedorAttack;
    public NormedorAttackSpec _brokenNormedorAttack;
    public WindAttackSpec _windAttack;
    public RockAttackSpec _rockAttack;
    public DeathAttackSpec _deathAttack;

    public CloneAttackSpec _fireCloneAttack;
    public CloneAttackSpec _arcaneCloneAttack;
    public CloneAttackSpec _thunderCloneAttack;
    public CloneAttackSpec _waterCloneAttack;
    public CloneAttackSpec _frostCloneAttack;
    public CloneAttackSpec _normedorCloneAttack;
    public CloneAttackSpec _brokenNormedorCloneAttack;

    public BasicSpecialAttackSpec _basicSpecialAttack;

    private GameObject[] _allStaffs;
    /// <summary>
    /// Seconds left before the Change button is honoured again.
    /// </summary>
    private float _changeWeaponDelay;

    private Dictionary<SpellsTypes, EntityAttackSpec> _spellsDefinition = new Dictionary<SpellsTypes, EntityAttackSpec>();
    private Dictionary<SpellsTypes, EntityAttackSpec> _specialsSpellsDefinition = new Dictionary<SpellsTypes, EntityAttackSpec>();

    /// <summary>
    /// Tracks which slot is current for the Change button. Only Update reads and flips it;
    /// PickSpell and SetHeldStaff leave it unchanged.
    /// </summary>
    private bool _isFirtSpell = true;

    private bool _isProjectile = true;

    public SpellsTypes[] ContainedSpells { get => _containedSpells; set => _containedSpells = value; }
    private void Awake()
    {
        _playerManager = GetComponent<PlayerManager>();

        // Every spell type used for a lookup needs an entry in both dictionaries, or the indexer
        // throws KeyNotFoundException. Dictionary.Add throws on a duplicate key.
        _spellsDefinition.Add(SpellsTypes.None, _emptyAttack);
        _spellsDefinition.Add(SpellsTypes.Basic, _projectileAttack);
        _spellsDefinition.Add(SpellsTypes.Fire, _laserAttack);
        _spellsDefinition.Add(SpellsTypes.Thunder, _thunderAttack);
        _spellsDefinition.Add(SpellsTypes.Water, _waterAttack);
        _spellsDefinition.Add(SpellsTypes.Arcane, _arcaneAttack);
        _spellsDefinition.Add(SpellsTypes.Frost, _frostProjectileAttack);
        _spellsDefinition.Add(SpellsTypes.Normedor, _normedorAttack);
        _spellsDefinition.Add(SpellsTypes.BrokenNormedor, _brokenNormedorAttack);
        _spellsDefinition.Add(SpellsTypes.Wind, _windAttack);
        _spellsDefinition.Add(SpellsTypes.Rock, _rockAttack);
        _spellsDefinition.Add(SpellsTypes.Death, _deathAttack);


        _specialsSpellsDefinition.Add(SpellsTypes.None, _emptyAttack);
        _specialsSpellsDefinition.Add(SpellsTypes.Basic, _basicSpecialAttack);
        _specialsSpellsDefinition.Add(SpellsTypes.Fire, _fireCloneAttack);
        _specialsSpellsDefinition.Add(SpellsTypes.Thunder, _thunderCloneAttack);
        _specialsSpellsDefinition.Add(SpellsTypes.Water, _waterCloneAttack);
        // Wind, Rock and Death have no special attack and map to the empty spec.
        _specialsSpellsDefinition.Add(SpellsTypes.Wind, _emptyAttack);
        _specialsSpellsDefinition.Add(SpellsTypes.Rock, _emptyAttack);
        _specialsSpellsDefinition.Add(SpellsTypes.Death, _emptyAttack);
        _specialsSpellsDefinition.Add(SpellsTypes.Arcane, _arcaneCloneAttack);
        _specialsSpellsDefinition.Add(SpellsTypes.Frost, _frostCloneAttack);
        _specialsSpellsDefinition.Add(SpellsTypes.Normedor, _normedorCloneAttack);
        _specialsSpellsDefinition.Add(SpellsTypes.BrokenNormedor, _brokenNormedorCloneAttack);

        // Loads every staff prefab under Resources/Staffs, for InstantiateStaff to drop on the
        // ground.
        _allStaffs = Resources.LoadAll<GameObject>("Staffs");
        EventsManager.Instance.StartListening(EventsTypes.OnBossDie, OnBossDeath);
    }

    private void Start()
    {
        if (_beginsWithSpells)
        {
            SpellsTypes[] spells = { SpellsTypes.Basic };
            BeginWithSpells(spells);
        }
    }

    private void BeginWithSpells(SpellsTypes[] initialSpells)
    {
        // initialSpells must hold one or two entries. More than two runs past the two slots, and
        // an empty array fails at initialSpells[0].
        for (int i = 0; i < initialSpells.Length; i++)
        {
            _containedSpells[i] = SpellsTypes.None;
        }

        for (int i = 0; i < initialSpells.Length; i++)
        {
            _containedSpells[i] = initialSpells[i];
        }

        _currentSpell = initialSpells[0];
        // _currentSpecialSpell is set only here and in ResetSpells.
        _currentSpecialSpell = initialSpells[0];
        ChangeStaff(initialSpells[0]);
        _playerManager.PlayerAttacks.DefineAttacks(_spellsDefinition[initialSpells[0]], _specialsSpellsDefinition[initialSpells[0]]);
    }

    private void Update()
    {
        if (PauseUI.IsPaused) return;

        if (_changeWeaponDelay > 0)
        {
            _changeWeaponDelay -= Time.deltaTime;
        }

        // For example, with Basic current in slot 0 and Fire in slot 1, pressing Change switches
        // to Fire and sets the delay to 0.5 s. Further presses are ignored until the delay runs
        // down.
        if (_changeWeaponDelay <= 0 && Luminosity.IO.InputManager.GetButtonDown("Change"))
        {
            _changeWeaponDelay = .5f;

            int spellIndex = 0;
            if (_isFirtSpell)
            {
                // With only one staff held the switch is cancelled, which also skips the Normedor
                // indicator update below this frame.
                if (_containedSpells[1] == SpellsTypes.None) return;
                spellIndex = 1;
                _isFirtSpell = false;
            }
            else
            {
                // Switching from slot 1 back to slot 0 has no empty-slot check.
                spellIndex = 0;
                _isFirtSpell = true;
            }

            // Fired only when the switch happens, so PlayerMana flips its active pool with the staff.
            EventsManager.Instance.TriggerEvent(EventsTypes.OnChangeStaff);

            _currentSpell = _containedSpells[spellIndex];
            ChangeStaff(_currentSpell);
            _playerManager.PlayerAttacks.DefineAttacks(_spellsDefinition[_currentSpell], _specialsSpellsDefinition[_currentSpell]);

            InventoryManager.Instance.ChangeStaffIndicator();
        }

        // Searched for every frame; shows the Normedor timer only while that spell is held.
        var normedor = FindObjectOfType<NormedorSpellManager>();
        if (normedor != null)
        {
            if(_currentSpell == SpellsTypes.Normedor) 
            {
                normedor.ToggleTimeIndicator(true);
            }
            else 
            {
                normedor.ToggleTimeIndicator(false);
            }
        }

    }

    public void PickSpell(SpellsTypes spellType, Vector3 staffWorldPosition)
    {
        // Picking a spell already held does nothing.
        bool containsSpell = CheckIfAlreadyContains(spellType);
        if (containsSpell) return;
        {
            // When slot 1 is empty, the current spell moves to slot 1 and the new spell takes slot
            // 0, with no staff dropped. For example, holding only Basic and picking Fire gives
            // [Fire, Basic] with Fire current.
            if (_containedSpells[1] == SpellsTypes.None)
            {
                _containedSpells[1] = _currentSpell;
                _containedSpells[0] = spellType;
            }
            else if (_containedSpells[0] == _currentSpell)
            {
                // With both slots full, the current staff is spawned as a pickup at
                // staffWorldPosition, and the new spell takes its slot.
                InstantiateStaff(_currentSpell, staffWorldPosition);
                _containedSpells[0] = spellType;
            }
            else if (_containedSpells[1] == _currentSpell)
            {
                InstantiateStaff(_currentSpell, staffWorldPosition);
                _containedSpells[1] = spellType;
            }

            // The new spell becomes current in every branch.
            SetCurrentStaff(spellType);
        }
    }

    private void InstantiateStaff(SpellsTypes spellType, Vector3 targetPosition)
    {
        // Every prefab whose Staff._staffType matches is instantiated, so several matching prefabs
        // would all be dropped.
        for (int i = 0; i < _allStaffs.Length; i++)
        {
            if (_allStaffs[i].GetComponent<Staff>()._staffType == spellType)
            {
                Instantiate(_allStaffs[i], targetPosition, Quaternion.identity);
            }
        }
    }

    public void SetHeldStaff(SpellsTypes spellType, int staffID)
    {
        // Returns without changing anything when no InventoryManager exists.
        if(InventoryManager.Instance == null) return;

        _containedSpells[staffID] = spellType;
        InventoryManager.Instance.SetStaffUI(spellType, staffID);

        // Only slot 0 makes the staff current; filling slot 1 updates only the slot and its UI.
        if (staffID == 0) SetCurrentStaff(spellType);
    }

    /// <summary>
    /// Sets the current spell, shows its staff and loads its normal and special attacks, without
    /// changing either slot.
    /// </summary>
    public void SetCurrentStaff(SpellsTypes spellType)
    {
        _currentSpell = spellType;
        ChangeStaff(spellType);
        _playerManager.PlayerAttacks.DefineAttacks(_spellsDefinition[spellType], _specialsSpellsDefinition[spellType]);
    }

    private bool CheckIfAlreadyContains(SpellsTypes spellType)
    {
        for (int i = 0; i < _containedSpells.Length; i++)
        {
            if (_containedSpells[i] == spellType) return true;
        }

        return false;
    }

    private void ChangeStaff(SpellsTypes spellType)
    {
        // Shows only the staffs whose type matches and hides the rest. The trail material changes
        // only when the matching entry has one, and with None every staff of another type is
        // hidden.
        for (int i = 0; i < _spellsStaffs.Length; i++)
        {
            if (_spellsStaffs[i]._spellType != spellType) _spellsStaffs[i]._spellStaff.SetActive(false);
            else
            {
                _spellsStaffs[i]._spellStaff.SetActive(true);
                if (_spellsStaffs[i]._spellTrail != null)
                {
                    _staffTrail.ChangeMaterial(_spellsStaffs[i]._spellTrail);
                }
            }
        }
    }

    public void ResetSpells()
    {
        // Empties both slots and equips the empty attack specs.
        _currentSpell = SpellsTypes.None;
        _currentSpecialSpell = SpellsTypes.None;
        _containedSpells[0] = SpellsTypes.None;
        _containedSpells[1] = SpellsTypes.None;
        ChangeStaff(SpellsTypes.None);
        _playerManager.PlayerAttacks.DefineAttacks(_spellsDefinition[SpellsTypes.None], _specialsSpellsDefinition[SpellsTypes.None]);
    }

    /// <summary>
    /// Finishing the boss while holding BrokenNormedor unlocks the easter egg achievement.
    /// </summary>
    public void OnBossDeath()
    {
        if(_currentSpell == SpellsTypes.BrokenNormedor)
        {
            EventsManager.Instance.TriggerEvent(AchievementType.EasterEggCompleted);
        }
    }
}
