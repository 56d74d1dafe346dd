/*
 * Asset, created from the editor menu, that holds the list of possible drops which EntityDrop
 * rolls against.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "DropAsset")]
public class DropAsset : ScriptableObject
{
    public Drop[] drops;
}
