/*
 * Asset listing store items as stat names with prices, which the store manager searches by name.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "TimeAttack/StoreCatalog")]
public class StoreCatalog : ScriptableObject {

    [System.Serializable]
    public struct CatalogItem
    {
        public string Stat;
        public int Price;
    }
    public CatalogItem[] Itens;
}
