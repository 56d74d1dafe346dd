/*
 * Rune that, once set up, spawns a pooled thorn one unit above itself on each player damage event.
 * ResetRune removes the subscription, and RunesManager calls SetupRune at game begin and ResetRune
 * at game over.
 */
using UnityEngine;
using UnityEngine.UI;

public class ThornesInvoker : BaseRune
{
    public GameObject ThornesPrefab;
    
    public override void SetupRune()
    {
        Singleton<EventsManager>.Instance.StartListening(EventsTypes.OnPlayerDamage, OnPlayerDamage);
    }
    
    private void OnPlayerDamage()
    {
        GameObject thorne = Singleton<ObjectPool>.Instance.GetPooledGameObject(ThornesPrefab.name);
        thorne.transform.position = transform.position + Vector3.up;
    }
    
    
    public override void ResetRune()
    {
        Singleton<EventsManager>.Instance.StopListening(EventsTypes.OnPlayerDamage, OnPlayerDamage);
    }
}
