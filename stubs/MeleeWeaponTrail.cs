// Stand-in for the Melee Weapon Trail asset: a trail component that holds the material it would draw with.
using UnityEngine;

public class MeleeWeaponTrail : MonoBehaviour
{
    [SerializeField]
    private Material _material;

    public void ChangeMaterial(Material newMaterial)
    {
        _material = newMaterial;
    }
}
