/*
 * Completes when the score held by the scene's PunctuationManager reaches PointsAmount. Awake
 * looks up the manager, subscribes Progress to the points-increased event and subscribes
 * OnGameBegin to the game-begin event. Each score increase checks completion and then rewrites the
 * score text. Completion reports to MissionSystem, tints the progress row and removes both
 * listeners, as DisableMission does.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ManyPointsMission : BaseMission
{
    [SerializeField] private ManyPointsMissionInfo _missionInfo;
    private PunctuationManager _punctuationManager;

    public override MissionInformation MissionInfo
    {
        get => _missionInfo;

        set => _missionInfo = value as ManyPointsMissionInfo;
    }

    private void Awake()
    {
        // Looked up only here. Both UpdateProgressUI and VerifyMissionCompletion read Points
        // through this reference.
        _punctuationManager = FindObjectOfType<PunctuationManager>();
        Singleton<EventsManager>.Instance.StartListening(EventsTypes.PointsIncreased, Progress);
        Singleton<EventsManager>.Instance.StartListening(EventsTypes.GameBegin_TimeAttack, OnGameBegin);
    }

    private void OnGameBegin()
    {
        if (Singleton<GameplayMissionsProgressManager>.Instance != null)
            ProgressText = Singleton<GameplayMissionsProgressManager>.Instance.CreateNewProggressUI().GetComponentInChildren<TextMeshProUGUI>();
        UpdateProgressUI();
    }

    protected override void Progress()
    {
        // Checking before refreshing means the increase that completes the mission still gets its
        // text update, because only later events are unsubscribed.
        VerifyMissionCompletion();
        UpdateProgressUI();
    }

    private void UpdateProgressUI()
    {
        if (ProgressText == null)
            return;

        // Points is cast to int for display, while VerifyMissionCompletion compares the uncast
        // value against PointsAmount.
        ProgressText.text = "Score: " + (int)_punctuationManager.Points + "/" + _missionInfo.PointsAmount;
    }

    private void ProgressUIComplete()
    {
        if (ProgressText == null)
            return;

        Color completedColor = new Color(0f, 1f, 0.3f, 0.3f);
        for (int i = 0; i < ProgressText.transform.parent.childCount; i++)
        {
            Debug.Log(ProgressText.transform.parent.GetChild(i).name);
            if (ProgressText.transform.parent.GetChild(i).name.Contains("BackGround"))
            {
                ProgressText.transform.parent.GetChild(i).GetComponent<Image>().color = completedColor;
            }
        }
    }

    protected override void VerifyMissionCompletion()
    {
        // With PointsAmount 1000, a score of 999 keeps the mission open, and 1000 or more
        // completes it.
        if (_punctuationManager.Points >= _missionInfo.PointsAmount)
        {
            Singleton<MissionSystem>.Instance.OnMissionComplete(MissionInfo);
            ProgressUIComplete();
            Singleton<EventsManager>.Instance.StopListening(EventsTypes.PointsIncreased, Progress);
            Singleton<EventsManager>.Instance.StopListening(EventsTypes.GameBegin_TimeAttack, OnGameBegin);
        }
    }

    public override void DisableMission()
    {
        Singleton<EventsManager>.Instance.StopListening(EventsTypes.PointsIncreased, Progress);
        Singleton<EventsManager>.Instance.StopListening(EventsTypes.GameBegin_TimeAttack, OnGameBegin);
    }
}
