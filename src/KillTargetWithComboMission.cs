/*
 * Completes the mission on the first death of an enemy whose name prefix before '-' equals
 * TargetName, as long as the combo modifier is at its maximum at that moment. It listens from
 * Awake and shows a fixed label in the row made on the game-begin event. There is no counter:
 * Progress goes straight to VerifyMissionCompletion, which reports to MissionSystem, tints the row
 * and unsubscribes both handlers.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class KillTargetWithComboMission : BaseMission
{
    [SerializeField] private KillTargetWithComboMissionInfo _missionInfo;

    public override MissionInformation MissionInfo
    {
        get => _missionInfo;

        set => _missionInfo = value as KillTargetWithComboMissionInfo;
    }

    private void Awake()
    {
        EnemyHealthPoints.EnemyDeath += OnEnemyDeath;
        Singleton<EventsManager>.Instance.StartListening(EventsTypes.GameBegin_TimeAttack, OnGameBegin);
    }

    private void OnEnemyDeath(GameObject deadEnemy)
    {
        string[] deadEntityName = deadEnemy.name.Split('-');
        if (_missionInfo == null)
            return;
        // Both tests must hold. A matching kill while ComboManager.ComboModifier is below
        // ComboModifierMaximumValue is ignored, and so is a kill of any other enemy at full combo.
        if (deadEntityName[0] == _missionInfo.TargetName && ComboManager.ComboModifier == ComboManager.ComboModifierMaximumValue)
        {
            Progress();
        }
    }

    private void OnGameBegin()
    {
        if (Singleton<GameplayMissionsProgressManager>.Instance != null)
            ProgressText = Singleton<GameplayMissionsProgressManager>.Instance.CreateNewProggressUI().GetComponentInChildren<TextMeshProUGUI>();
        UpdateProgressUI();
    }

    protected override void Progress()
    {
        VerifyMissionCompletion();
    }

    private void UpdateProgressUI()
    {
        if (ProgressText == null)
            return;

        string targetName = _missionInfo.TargetName;
        // SpellCaster is shown as Fox in the label.
        if (targetName == "SpellCaster")
            targetName = "Fox";

        // The text does not change on completion; only the background tint does.
        ProgressText.text = targetName + " defeated with combo";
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

    /// <summary>
    /// Every call completes the mission, so the target and combo checks live entirely in
    /// OnEnemyDeath.
    /// </summary>
    protected override void VerifyMissionCompletion()
    {
        Singleton<MissionSystem>.Instance.OnMissionComplete(MissionInfo);
        ProgressUIComplete();
        EnemyHealthPoints.EnemyDeath -= OnEnemyDeath;
        Singleton<EventsManager>.Instance.StopListening(EventsTypes.GameBegin_TimeAttack, OnGameBegin);
    }

    public override void DisableMission()
    {
        EnemyHealthPoints.EnemyDeath -= OnEnemyDeath;
        Singleton<EventsManager>.Instance.StopListening(EventsTypes.GameBegin_TimeAttack, OnGameBegin);
    }
}
