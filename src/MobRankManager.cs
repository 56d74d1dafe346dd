/*
 * Drains RankHandler's rank bar while enabled: TimeDecreaseRate per second every frame, and
 * DamageDecreaseRate in one step per player damage event. Awake disables it, and only Begin and
 * End switch the drain and the damage listener on and off together.
 */
using UnityEngine;

public class MobRankManager : MonoBehaviour {
    public float TimeDecreaseRate   = 0.05f;
    public float DamageDecreaseRate = 0.05f;

#region Unity Messages
    private void Awake()
    {
        enabled = false;
    }
#endregion Unity Messages

    public void Begin()
    {
        EventsManager.Instance.StartListening(EventsTypes.OnPlayerDamage, OnTookDamage);
        enabled = true;
    }

    public void End()
    {
        EventsManager.Instance.StopListening(EventsTypes.OnPlayerDamage, OnTookDamage);
        enabled = false;
    }

#region Unity Messages
    private void Update()
    {
        RankHandler.Instance.DecreaseBarValue(TimeDecreaseRate * Time.deltaTime);
    }
#endregion Unity Messages

#region Events
    private void OnTookDamage()
    {
        RankHandler.Instance.DecreaseBarValue(DamageDecreaseRate);
    }
#endregion Events
}
