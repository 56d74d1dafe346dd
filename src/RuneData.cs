/*
 * Rune description asset; RunesManager matches runes by comparing these asset references.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "RuneData")]
public class RuneData : ScriptableObject
{
    public string Description;
}
