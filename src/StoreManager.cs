/*
 * Singleton store that registers every StoreRecorder found in loaded resources, keyed by stat
 * name, and prices items from a catalog asset. Collection waits one second after start. With Steam
 * running, each item whose stat reads 1 is then marked as already owned. Duplicate stat names keep
 * the first recorder registered.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StoreManager : Singleton<StoreManager> {

    public StoreCatalog Catalog;
    public InitialScreen InitialScreenUI;

    private Dictionary<string, StoreRecorder> ItensOnStore = new Dictionary<string, StoreRecorder>();

    IEnumerator Start () {
        // Until this delay ends, ItensOnStore is empty, though GetItemPrice already works from the
        // catalog.
        yield return new WaitForSeconds(1);
        GetAllSeleableObjects();
        if(SteamManager.Initialized)
        {
            foreach (var item in ItensOnStore)
            {
                int isAvaliable;
                Steamworks.SteamUserStats.GetStat(item.Key, out isAvaliable);
                // Owned items stay in the dictionary; RemoveFromStore only marks their recorder
                // available.
                if (isAvaliable == 1)
                    RemoveFromStore(item.Key);
            }
        }
    }

    public int GetItemPrice(string statName)
    {
        foreach(var item in Catalog.Itens)
        {
            if (item.Stat == statName)
                return item.Price;
        }
        Debug.Log("Item not found in Catalog");
        // Returns -1 for a missing item, which StoreRecorder.OnBuy treats as not buyable.
        return -1;
    }

     private void GetAllSeleableObjects()
     {
         // FindObjectsOfTypeAll also returns inactive objects and assets, not only active scene
         // objects.
         StoreRecorder[] ss = Resources.FindObjectsOfTypeAll(typeof(StoreRecorder)) as StoreRecorder[];

         foreach (var s in ss)
             RecordOnStore(s.StatName, s);
     }
     
    public void RecordOnStore(string name, StoreRecorder recorder)
    {
        if (!ItensOnStore.ContainsKey(name))
        {
            ItensOnStore.Add(name, recorder);
            int wasBought;
            bool success = Steamworks.SteamUserStats.GetStat(name, out wasBought);
        }
    }

    private void RemoveFromStore(string name)
    {
       StoreRecorder itemToRemove;
       ItensOnStore.TryGetValue(name, out itemToRemove);
       itemToRemove.SetAvaliable();
    }

    private void ClearStore()
    {
        if (SteamManager.Initialized)
        {
            Debug.Log("Zerar tudo da loja");
            foreach(var item in ItensOnStore)
            {
                Steamworks.SteamUserStats.SetStat(item.Key, 0);
            }
        }
    }
}
