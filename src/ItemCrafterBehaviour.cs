/*
 * Runs a station that sells a random staff or a healing potion for essences. ShowMenu opens a
 * menu, Update buys on Interact while a menu is open, and the purchase starts CraftItemCoroutine,
 * which clears old collectibles from the spot, plays the animation ramp and spawns the item.
 * _isCrafting blocks purchases and menu changes during a craft. Prices are static, so they carry
 * across crafter instances and scenes and are reset only when level 1 loads.
 */
using UnityEngine;
using System.Collections;
using System;
using TMPro;
using Steamworks;

public class ItemCrafterBehaviour : MonoBehaviour
{
    /// <summary>
    /// Static and shared by every crafter; each purchase raises the price by 20.
    /// </summary>
    static int StaffPrice;
    static int PotionPrice;

    const int StaffAdditionalPrice = 20;
    const int PotionAdditionalPrice = 20;

    GameObject[] _allStaffs;
    GameObject[] _allPotions;

    public GameObject CraftingItemVFX;
    public Transform StaffPosition;
    public Transform PotionPosition;

    public GameObject StaffMenu;
    public GameObject PotionMenu;

    public TextMeshProUGUI StaffPriceText;
    public TextMeshProUGUI PotionPriceText;

    public bool IsStaffMenu;

    public GameObject NormedorStaff;

    Animator _animator;      
    bool _isCrafting;
    PlayerSpellsManager _spellsManager;

    void Awake()
    {
        _allStaffs = Resources.LoadAll<GameObject>("Staffs");
        _allPotions = Resources.LoadAll<GameObject>("Potions");

        _spellsManager = FindObjectOfType<PlayerSpellsManager>();

        _animator = GetComponentInChildren<Animator>();
        // Speed 0 freezes the station's animation until a menu opens.
        _animator.speed = 0;        

        // Prices reset only on level 1. On later levels the values left by earlier purchases
        // stand, so two staffs bought on level 1 leave the staff price at 60+20+20 = 100.
        if(LevelLoader.CurrentLevel == 1)
        {
            StaffPrice = 60;
            PotionPrice = 40;
        }

        StaffPriceText.text = StaffPrice.ToString();
        PotionPriceText.text = PotionPrice.ToString();

        // The Normedor staff is shown only when Steam is running and reports EasterEggCompleted as
        // achieved.
        if (SteamManager.Initialized)
        {
            bool success;
            SteamUserStats.GetAchievement(AchievementType.EasterEggCompleted.ToString(), out success);

            if (success)
                NormedorStaff.SetActive(true);
        }
    }

    void OnDisable()
    {
        OnPlayerLeaved();
    }

    void Update()
    {
       // Buying is read only while a menu is open and no craft is running; IsStaffMenu, set by
       // ShowMenu, picks the item.
       if(StaffMenu.activeSelf || PotionMenu.activeSelf)
        {
            if (!_isCrafting && Luminosity.IO.InputManager.GetButtonDown("Interact", Luminosity.IO.PlayerID.One))
            {
                if (IsStaffMenu)
                    BuyStaff();
                else
                    BuyPotion();
            }
        }
    }

    void BuyStaff()
    {
        float essences = Singleton<InventoryManager>.Instance.Essences;
        if (essences >= StaffPrice)
        {
            int index = 0;
            SpellsTypes _currentSpell = SpellsTypes.None;
            // Rerolls until it draws a staff that is not Basic, Normedor or BrokenNormedor and is not
            // already held; with no such staff in Staffs this loop never ends.
            do
            {
                index = UnityEngine.Random.Range(0, _allStaffs.Length);
                _currentSpell = _allStaffs[index].GetComponent<Staff>()._staffType;
            } while (_currentSpell == SpellsTypes.Basic
                      || _currentSpell == SpellsTypes.Normedor
                      || _currentSpell == SpellsTypes.BrokenNormedor
                      || VerifyIfPlayerHasStaff(_currentSpell));

            // Essence is taken only after a staff has been drawn.
            Singleton<InventoryManager>.Instance.UseEssence(StaffPrice);

            // Vector3.one is not used because hasForcedPosition is false, so the staff spawns at
            // StaffPosition.
            CraftItem(_allStaffs[index], true, false, Vector3.one);

            AdjustItensPrice(true);
        }
        else
        {
            GameObject player = GameObject.Find("Player");
            Singleton<FloatingCombatText>.Instance.OnNoMoney(player);
        }
    }

    void BuyPotion()
    {
        float essences = Singleton<InventoryManager>.Instance.Essences;
        if (essences >= PotionPrice)
        {
            Singleton<InventoryManager>.Instance.UseEssence(PotionPrice);            
            
            // The float Range includes both ends. Below 25 gives the small potion (25%), 25 up to
            // 75 gives medium (50%), and 75 or more gives large (25%); for example 74.9 gives
            // medium.
            float result = UnityEngine.Random.Range(0f, 100);
            if (result >= 0 && result < 25)
            {
                GameObject potion = GetPotionByName("HealingPotionS");
                // If no potion of that name is loaded, nothing is crafted, but the payment above
                // and the price rise below still happen.
                if (potion != null)
                    CraftItem(potion, false, false, Vector3.one);
            }
            if (result >= 25 && result < 75)
            {
                GameObject potion = GetPotionByName("HealingPotionM");
                if (potion != null)
                    CraftItem(potion, false, false, Vector3.one);
            }
            if (result >= 75)
            {
                GameObject potion = GetPotionByName("HealingPotionL");
                if(potion != null)
                    CraftItem(potion, false, false, Vector3.one);
            }
            AdjustItensPrice(false);
        }
        else
        {
            GameObject player = GameObject.Find("Player");
            Singleton<FloatingCombatText>.Instance.OnNoMoney(player);
        }
    }

    /// <summary>
    /// Exact-name search over the loaded potions: the first match wins, and the result is null when
    /// nothing matches.
    /// </summary>
    GameObject GetPotionByName(string name)
    {
        for (int i = 0; i < _allPotions.Length; i++)
        {
            if (_allPotions[i].name == name)
                return _allPotions[i];
        }

        return null;
    }

    /// <summary>
    /// Raises only one price and refreshes its label, e.g. staff 60 to 80 to 100.
    /// </summary>
    void AdjustItensPrice(bool adjustStaff)
    {
        if (adjustStaff)
        {
            StaffPrice += StaffAdditionalPrice;
            StaffPriceText.text = StaffPrice.ToString();
        }
        else
        {
            PotionPrice += PotionAdditionalPrice;
            PotionPriceText.text = PotionPrice.ToString();
        }
    }

    bool VerifyIfPlayerHasStaff(SpellsTypes spellType)
    {
        for (int i = 0; i < _spellsManager.ContainedSpells.Length; i++)
        {
            if (_spellsManager.ContainedSpells[i] == spellType)
                return true;               
        }
        return false;
    }

    /// <summary>
    /// Ignored during a craft. Otherwise it starts the animation at quarter speed and opens the
    /// requested menu without closing the other one.
    /// </summary>
    public void ShowMenu(bool IsStaff)
    {
        if (_isCrafting) return;

        _animator.speed = 0.25f;

        if (IsStaff)
        {
            IsStaffMenu = true;
            StaffMenu.SetActive(true);
        }
        else
        {
            IsStaffMenu = false;
            PotionMenu.SetActive(true);
        }
    }

    public void CloseMenu()
    {
        OnPlayerLeaved();
    }

    void OnPlayerLeaved()
    {
        if (_isCrafting) return;

        _animator.speed = 0;
        StaffMenu.SetActive(false);
        PotionMenu.SetActive(false);
    }

    /// <summary>
    /// Public entry for a craft. With hasForcedPosition the item and effect appear at
    /// forcedPosition instead of the staff or potion spot.
    /// </summary>
    public void CraftItem(GameObject toInstantiate, bool isStaff, bool hasForcedPosition, Vector3 forcedPosition)
    {
        StartCoroutine(CraftItemCoroutine(toInstantiate, isStaff, hasForcedPosition, forcedPosition));
    }

    IEnumerator CraftItemCoroutine(GameObject toInstantiate, bool isStaff, bool hasForcedPosition, Vector3 forcedPosition)
    {
        Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.CraftingItem);
        Singleton<EventsManager>.Instance.TriggerEvent(AchievementType.CraftItemOne);

        if (isStaff)
        {

            // Destroys anything tagged Collectible within 1 unit of the staff or potion spot. That
            // spot is cleared even when a forced position is used.
            Collider[] allColliders = Physics.OverlapSphere(StaffPosition.position, 1f);
            for (int i = 0; i < allColliders.Length; i++)
            {
                if (allColliders[i].tag == "Collectible")
                    Destroy(allColliders[i].gameObject);
            }
        }
        else
        {
            Collider[] allColliders = Physics.OverlapSphere(PotionPosition.position, 1f);
            for (int i = 0; i < allColliders.Length; i++)
            {
                if (allColliders[i].tag == "Collectible")
                    Destroy(allColliders[i].gameObject);
            }
        }

        // Runs before _isCrafting is set, because once it is true OnPlayerLeaved returns without
        // closing the menus.
        OnPlayerLeaved();
        _isCrafting = true;

        // The station's own colliders stay off for the whole craft and for one second after
        // delivery.
        Collider[] colliders = GetComponents<Collider>();
        for (int i = 0; i < colliders.Length; i++)
        {
            colliders[i].enabled = false;
        }

        CraftingItemVFX.SetActive(true);
        
        if (hasForcedPosition)
        {
            CraftingItemVFX.transform.position = forcedPosition;
        }
        else if (isStaff)
        {
            CraftingItemVFX.transform.position = StaffPosition.position;
        }
        else
        {
            CraftingItemVFX.transform.position = PotionPosition.position;
        }

        // The speed rises from 0.25 to 1.25 over about one second, holds for 2 seconds, then falls
        // to 0 over about 1.25 seconds. That is about 4.25 seconds before the item appears.
        float speed = 0.25f;
        while (speed < 1.25f)
        {
            speed += Time.deltaTime;
            _animator.speed = speed;
            yield return null;
        }

        speed = 1.25f;

        yield return new WaitForSeconds(2);

        while (speed > 0)
        {
            speed -= Time.deltaTime;
            _animator.speed = speed;
            yield return null;
        }

        speed = 0;

        _animator.speed = 0;

        CraftingItemVFX.SetActive(false);

        if (hasForcedPosition)
        {
            Instantiate(toInstantiate, forcedPosition, Quaternion.identity);
        }
        else if (isStaff)
        {
            Instantiate(toInstantiate, StaffPosition.position, Quaternion.identity);
        }
        else
        {
            Instantiate(toInstantiate, PotionPosition.position, Quaternion.identity);
        }

        Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.ItemDelivered);

        // Colliders and buying return one second after the item is spawned.
        yield return new WaitForSeconds(1);

        for (int i = 0; i < colliders.Length; i++)
        {
            colliders[i].enabled = true;
        }
        
        _isCrafting = false;
    }
}
