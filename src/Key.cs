/*
 * On contact with an object tagged "Player", raises OnCollectKey, stores ID in the inventory and
 * destroys the key.
 */
using UnityEngine;

public class Key : MonoBehaviour
{
    public int ID;

    private void OnTriggerEnter(Collider c){

      if(c.tag=="Player"){
        
        Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.OnCollectKey);
        Singleton<InventoryManager>.Instance.CollectKey(ID);

        Destroy(gameObject);
      }
    }

}
