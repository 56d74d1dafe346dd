/*
 * Tracks the weapon the boss holds. Start activates the pocket weapon whose name contains the
 * CurrentWeapon value. ChangeWeapon waits one second, then activates the first pocket weapon not
 * listed as unavailable and records it as held. Only a weapon whose name contains Hammer updates
 * CurrentWeapon. Disabling this component destroys its whole GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum Weapons
{
    Sword,
    Hammer,
}

public class GilgameshWeaponManager : MonoBehaviour
{
    public Weapons CurrentWeapon;
    public GameObject CurrentWeaponInField;
    public GameObject CurrentWeaponInHand;

    public bool hasWeaponInHand;

    public List<GameObject> WeaponsInPocket = new List<GameObject>();
    public List<GameObject> WeaponsPrefabs = new List<GameObject>();

    public List<string> UnavailableWeapons = new List<string>();
    

    private void Start()
    {
        CurrentWeaponInHand = GetInPoketWithName(CurrentWeapon.ToString());
        CurrentWeaponInHand.SetActive(true);
        hasWeaponInHand = true;
    }

    private void OnDisable()
    {
        Destroy(this.gameObject);
    }

    public void ChangeWeapon()
    {
        StartCoroutine(ChangeWeaponCoroutine());
    }

    private IEnumerator ChangeWeaponCoroutine()
    {
        // The new weapon appears after a fixed one-second delay, and nothing here deactivates the
        // previous one.
        yield return new WaitForSeconds(1f);

        GameObject newWeapon = GetNewWeapon();
        if (newWeapon == null)
            yield break;

        if(newWeapon.name.Contains("Hammer"))
        CurrentWeapon = Weapons.Hammer;
        
        newWeapon.SetActive(true);
        CurrentWeaponInHand = newWeapon;
        hasWeaponInHand = true;
    }

    private GameObject GetNewWeapon()
    {
        GameObject weaponReturn = null;

        // When the two counts are equal, every weapon is treated as used up and no weapon is
        // returned.
        if (UnavailableWeapons.Count == WeaponsInPocket.Count)
            return null;

        // Walks the pocket in order and stops at the first weapon that is not unavailable. If the
        // walk runs past the end, the last weapon tried is returned.
        int walker = 0;
        do
        {
            if (walker >= WeaponsInPocket.Count)
                break;

            weaponReturn = WeaponsInPocket[walker];
            walker++;
        } while (WeaponUnavaliable(weaponReturn.name));

        return weaponReturn;
    }

    private bool WeaponUnavaliable(string name)
    {
        foreach (var weapon in UnavailableWeapons)
        {
            // Matching is by substring: an unavailable entry blocks any weapon whose name it
            // contains, so "Hammer_Broken" blocks a weapon named "Hammer".
            if (weapon.Contains(name))
                return true;
        }

        return false;
    }

    private GameObject GetInPoketWithName(string name)
    {
        GameObject toReturn = null;

        foreach (var weapon in WeaponsInPocket)
        {
            // The last matching weapon in the list wins, and null is returned when no name
            // matches.
            if (weapon.name.Contains(name))
                toReturn = weapon;
        }

        return toReturn;
    }
}
