/*
 * Counts portal entries across sessions in the Steam user stat PortalEnterAmount and completes the
 * mission when the stored count reaches PortalsAmount. Awake subscribes Progress to the portal
 * event. MissionSystem calls SetupProgressUI with the title-screen mission row so its text can be
 * found. Without Steam initialized, neither the count nor the text is touched.
 */
using UnityEngine;
using TMPro;

public class ManyPortalsMission : BaseMission
{
    [SerializeField] private ManyPortalsMissionInfo _missionInfo;

    public override MissionInformation MissionInfo
    {
        get => _missionInfo;

        set => _missionInfo = value as ManyPortalsMissionInfo;
    }

    private void Awake()
    {
        Singleton<EventsManager>.Instance.StartListening(EventsTypes.EnterMayhemPortal, Progress);
    }

    public void SetupProgressUI(GameObject missionUI)
    {
        for (int i = 0; i < missionUI.transform.childCount; i++)
        {
            // If several children have "Progress" in their name, the last one found is used.
            if (missionUI.transform.GetChild(i).name.Contains("Progress"))
            {
                ProgressText = missionUI.transform.GetChild(i).GetComponent<TextMeshProUGUI>();
            }
        }
        UpdateProgressUI();
    }

    private void UpdateProgressUI()
    {
        if (ProgressText == null || !SteamManager.Initialized)
            return;

        int amountPortalEntered = 0;
        Steamworks.SteamUserStats.GetStat("PortalEnterAmount", out amountPortalEntered);
        ProgressText.text = amountPortalEntered + "/" + _missionInfo.PortalsAmount;
    }

    protected override void Progress()
    {
        VerifyMissionCompletion();
    }

    protected override void VerifyMissionCompletion()
    {
        if (!SteamManager.Initialized)
            return;

        // This adds the current entry to the stored count. With PortalsAmount 3, a stored 2
        // becomes 3 and completes the mission, resetting the stat to 0 so counting restarts. A
        // stored 1 becomes 2 and is written back.
        int amountPortalEntered = 0;
        Steamworks.SteamUserStats.GetStat("PortalEnterAmount", out amountPortalEntered);
        amountPortalEntered++;

        if (amountPortalEntered >= _missionInfo.PortalsAmount)
        {
            Steamworks.SteamUserStats.SetStat("PortalEnterAmount", 0);
            Singleton<MissionSystem>.Instance.OnMissionComplete(MissionInfo);
            Singleton<EventsManager>.Instance.StopListening(EventsTypes.EnterMayhemPortal, Progress);
        }
        else
        {
            Steamworks.SteamUserStats.SetStat("PortalEnterAmount", amountPortalEntered);
        }
    }

    public override void DisableMission()
    {
        Singleton<EventsManager>.Instance.StopListening(EventsTypes.EnterMayhemPortal, Progress);
    }
}
