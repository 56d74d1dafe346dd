/*
 * Tracks what the player carries (one potion, up to two staffs, three keys and an essence count)
 * and keeps the HUD icons, slots and mana bars in step with it. Staff and item icons are found in
 * IconsManager by substring-matching their names against pickup names and moved onto the positions
 * of StaffSlot1 or StaffSlot2. _currentStaff marks the active staff icon, and
 * PlayerManager.isFirstSpellEnabled picks which slot a new staff fills. Start must run before the
 * other methods, because it sets _playerManager and the initial staff. A held potion is stored as
 * an ItemAction, which UseItem runs on the player when the UseItemInput event fires.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InventoryManager : Singleton<InventoryManager> {
    public IconsManager _iconsManager;
    public ItemAction _currentAction;
    public GameObject StaffSlot1;
    public GameObject StaffSlot2;
    [HideInInspector]
    public GameObject Staff1;
    [HideInInspector]
    public GameObject Staff2;
    public GameObject StaffIndicator;    
    public GameObject PickItemMenu;
    public GameObject StaffCraftMenu;
    public GameObject PotionCraftMenu;
    GameObject _currentItem;
    GameObject _currentStaff;
    PlayerManager _playerManager;
    public string CurrentPotionName;
    public GameObject[] PotionsPrefabs;
    public GameObject PotionBackground;
    public bool CanPickStaff = true, CanPickPotion = true;
    public bool IsOverItem;
    public GameObject ManaBarUI1;
    public GameObject ManaBarUI2;

    /// <summary>
    /// Static, so it keeps its value across level scenes. It is cleared only when level 1 starts,
    /// set by UseItem and checked when a boss dies.
    /// </summary>
    public static bool UsedPotion;

    /// <summary>
    /// One flag per key ID, 0 to 2. A keyID outside that range throws in CollectKey.
    /// </summary>
    bool[] _containedKeys = new bool[3];
    [SerializeField]
    CollectiblesUI _keysUI;
    int _essences;
    public int Essences {
        get { return _essences; }
    }

    int _steamTotalEssences = 0;
    [SerializeField]
    CollectiblesUI _essencesUI;
    

    void Start() {
        _playerManager = InputHandler.Instance.GetComponent<PlayerManager>();
        
        if (StaffSlot2 != null) {
        }
        // The icon whose name contains "Basic" becomes the starting current staff. If several
        // match, the last one wins.
        for (var i = 0; i < _iconsManager.StaffIcons.Length; i++) {
            if (_iconsManager.StaffIcons[i].name.Contains("Basic")) {
                _currentStaff = _iconsManager.StaffIcons[i];
            }
        }

        // Clearing it only on level 1 means a potion used in any level of the run blocks the
        // achievement.
        if (LevelLoader.CurrentLevel == 1) {
            UsedPotion = false;
        }

        Singleton<EventsManager>.Instance.StartListening(EventsTypes.OnBossDie, VerifyIfCompletedWithoutPotion);
        Singleton<EventsManager>.Instance.StartListening(EventsTypes.UseItemInput, UseItem);
    }

    void VerifyIfCompletedWithoutPotion() {
        if (!UsedPotion) {
            Singleton<EventsManager>.Instance.TriggerEvent(AchievementType.CompletedWthtPotion);
        }
    }

    public void CollectKey(int keyID) {
        _containedKeys[keyID] = true;
        _keysUI.OnCollectByID(keyID);
    }

    /// <summary>
    /// Returns a copy of the flags and then clears them all, so each key is spent once. Holding
    /// keys 0 and 2 returns {true, false, true}, and a second call returns all false.
    /// </summary>
    public bool[] UseKeys() {
        var _usedBools = new bool[3];
        _usedBools[0] = _containedKeys[0];
        _usedBools[1] = _containedKeys[1];
        _usedBools[2] = _containedKeys[2];
        for (int i = 0; i < _containedKeys.Length; i++) {
            _containedKeys[i] = false;
        }
        return _usedBools;
    }

    public void CollectEssence(int amount) {
        _essences += amount;
        // Triggered on every collection, not only the first one.
        Singleton<EventsManager>.Instance.TriggerEvent(AchievementType.CollectEssencesOne);
        _essencesUI.OnCollectByAmount(_essences);
    }

    public void UseEssence(int amount) {
        _essences -= amount;
        _essencesUI.OnCollectByAmount(_essences);
    }

    /// <summary>
    /// Does nothing when no potion is held. Otherwise it runs the action on the player and empties
    /// the potion slot. This relies on _currentItem having been set alongside _currentAction by
    /// ChangeItem.
    /// </summary>
    public void UseItem() {
        if (_currentAction != null) {
            _currentAction.Action(_playerManager.gameObject);
            _currentAction = null;
            _currentItem.SetActive(false);
            PotionBackground.SetActive(false);
            _currentItem = null;
            UsedPotion = true;
        }
    }

    /// <summary>
    /// Toggles the active spell and moves the indicator to the other slot. When the first spell was
    /// enabled, the indicator goes to StaffSlot2 and the first spell is switched off.
    /// </summary>
    public void ChangeStaffIndicator() {
        if (_playerManager.isFirstSpellEnabled) {            
            StaffIndicator.transform.position = StaffSlot2.transform.position;
            _playerManager.isFirstSpellEnabled = false;
        } else {            
            StaffIndicator.transform.position = StaffSlot1.transform.position;
            _playerManager.isFirstSpellEnabled = true;
        }
        GameObject newCurrent = null;
        // The other active icon becomes current and starts rotating. With only one active icon,
        // that icon stays current.
        foreach(var slot in _iconsManager.StaffIcons) {
            if (slot.activeSelf) {
                if (_currentStaff.name == slot.name) {
                    var rotator = slot.GetComponentInChildren<SimpleRotation>();
                    if (rotator != null) {
                        rotator.enabled = false;
                    }
                } else {
                    newCurrent = slot;
                    var rotator = slot.GetComponentInChildren<SimpleRotation>();
                    if (rotator != null) {
                        rotator.enabled = true;
                    }
                }
            }
        }
        if (newCurrent != null) {
            _currentStaff = newCurrent;
        }
    }

    /// <summary>
    /// For each staff icon whose name occurs in newItem (for example icon "FireStaff" inside
    /// "FireStaff(Clone)"), the new staff takes the active slot. If the second mana bar is hidden,
    /// only one staff is held, so the old one moves to StaffSlot2 and stops rotating. If both are
    /// held, the old current icon is hidden and replaced.
    /// </summary>
    public void ChangeStaff(string newItem) {
        foreach (var item in _iconsManager.StaffIcons) {
            if (newItem.Contains(item.name)) {
                if (_currentStaff != null) {

                    if (!ManaBarUI2.activeSelf) {
                        ManaBarUI2.SetActive(true);
                        _currentStaff.transform.position = StaffSlot2.transform.position;
                        var rotator = _currentStaff.GetComponentInChildren<SimpleRotation>();
                        if (rotator != null) {
                            rotator.enabled = false;
                        }
                    } else {
                        _currentStaff.SetActive(false);
                    }
                }
                ManaBarUI1.SetActive(true);
                // GetSlot picks the slot from isFirstSpellEnabled: StaffSlot1 when the first spell
                // is enabled, StaffSlot2 otherwise.
                item.transform.position = GetSlot().transform.position;
                var rotator2 = item.GetComponentInChildren<SimpleRotation>();
                if (rotator2 != null) {
                    rotator2.enabled = true;
                }
                item.SetActive(true);
                _currentStaff = item;
                if (_playerManager.isFirstSpellEnabled) {
                    Staff2 = item;
                } else {
                    Staff1 = item;
                }
            }
        }
    }

    public void ClearStaffUI() {
        foreach (var item in _iconsManager.StaffIcons) {
            item.SetActive(false);
        }
    }

    /// <summary>
    /// Rebuilds one slot from a spell type: uiID 0 means StaffSlot1 and any other value means
    /// StaffSlot2. Whatever icon sits at that slot's position is hidden first. Then the icon whose
    /// PickableStaff has the matching SpellType is shown there. Every StaffIcons entry needs a
    /// PickableStaff component.
    /// </summary>
    public void SetStaffUI(SpellsTypes spellType, int uiID) {
        foreach (var item in _iconsManager.StaffIcons) {
            if (item.transform.position == (uiID == 0 ? StaffSlot1.transform.position : StaffSlot2.transform.position)) {
                item.SetActive(false);
            }
        }
        foreach (var item in _iconsManager.StaffIcons) {
            var pickableScript = item.GetComponent<PickableStaff>();
            if (pickableScript.SpellType == spellType) {
                item.transform.position = (uiID == 0 ? StaffSlot1.transform.position : StaffSlot2.transform.position);
                item.SetActive(true);
                if (uiID == 0) {
                    // Only a staff in slot 0 becomes current. Filling the other slot instead shows
                    // the second mana bar.
                    _currentStaff = item;
                } else {
                    ManaBarUI2.SetActive(true);
                }
            }
        }
    }

    public void ChangeItem(string newItem) {
        foreach (var item in _iconsManager.ItensIcons) {
            if (newItem.Contains(item.name)) {
                // Unity's bool conversion is false for both null and destroyed objects.
                if (_currentItem) {
                    _currentItem.SetActive(false);                    
                }
                item.SetActive(true);
                _currentItem = item;
            }
        }
    }

    GameObject GetSlot() {
        if (_playerManager.isFirstSpellEnabled) {
            return StaffSlot1;
        }
        return StaffSlot2;
    }

    /// <summary>
    /// After taking a staff, pickups are blocked for 0.5 seconds. WaitForSeconds uses scaled time,
    /// so the block does not run down while timeScale is 0.
    /// </summary>
    public void TakeStaff(string staffName) {
        ChangeStaff(staffName);
        StartCoroutine(TakeStaffDelay());
    }

    IEnumerator TakeStaffDelay() {
        CanPickStaff = false;
        yield return new WaitForSeconds(0.5f);
        CanPickStaff = true;
    }

    /// <summary>
    /// Swaps potions. If one is already held, a copy of its prefab is spawned at the new pickup's
    /// position before the pickup is destroyed. The position is read before Destroy is called.
    /// </summary>
    public void TakePotion(GameObject potion, Vector3 potionWorldPosition) {

        if (_currentAction != null) {
            RetrievePotion(CurrentPotionName, potion.transform.position);
        }

        ChangeItem(potion.name);
        _currentAction = potion.GetComponent<PotionBehaviour>()._itemAction;
        CurrentPotionName = potion.name;
        Destroy(potion);

        PotionBackground.SetActive(true);
        StartCoroutine(TakePotionDelay());
    }

    

    IEnumerator TakePotionDelay() {
        CanPickPotion = false;
        yield return new WaitForSeconds(0.5f);
        CanPickPotion = true;
    }

    /// <summary>
    /// Sets the held potion without a pickup object. It starts no cooldown and spawns no previously
    /// held potion.
    /// </summary>
    public void SetPotionOnUI(string potionName, ItemAction potionAction) {
        ChangeItem(potionName);
        _currentAction = potionAction;
    }

    /// <summary>
    /// Spawns every prefab whose name occurs in potionName, so "HealthPotion(Clone)" matches a
    /// prefab named "HealthPotion".
    /// </summary>
    public void RetrievePotion(string potionName, Vector3 targetPosition) {
        for (var i = 0; i < PotionsPrefabs.Length; i++) {
            if (potionName.Contains(PotionsPrefabs[i].name)) {
                Instantiate(PotionsPrefabs[i], targetPosition, Quaternion.identity);
            }
        }
    }

    public void ResetInventory() {
        ResetStaffs();
        ResetPotion();
        ResetEssences();
    }

    /// <summary>
    /// Returns to a no-staff state with the first spell enabled, so GetSlot sends the next staff to
    /// StaffSlot1, where the hidden indicator already sits.
    /// </summary>
    void ResetStaffs() {
        foreach (var item in _iconsManager.StaffIcons) {
            item.SetActive(false);
        }
        _currentStaff = null;
        StaffIndicator.transform.position = StaffSlot1.transform.position;       
        StaffIndicator.SetActive(false);
        ManaBarUI1.SetActive(false);
        ManaBarUI2.SetActive(false);
        _playerManager.isFirstSpellEnabled = true;
    }

    void ResetPotion() {
        // The early return avoids calling SetActive on a null _currentItem when no potion is held.
        if (_currentAction == null) {
            return;
        }
        PotionBackground.SetActive(false);
        _currentAction = null;
        _currentItem.SetActive(false);
        _currentItem = null;
    }

    void ResetEssences() {
        _essences = 0;
        _essencesUI.OnCollectByAmount(_essences);
    }
}
