/*
 * Turns PointsIncreased events into a tiered score multiplier kept in the static ComboModifier,
 * which other classes can read without a reference to this component. Each event refills the bar
 * and adds a point, and ChangePoints then raises the tier. While the combo text is shown, Update
 * drains the bar. An empty bar, player death or the initial screen puts the multiplier back to 1.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ComboManager : MonoBehaviour
{
    /// <summary>
    /// Static, so the value outlives any one manager; Awake sets it back to 1 for each new one.
    /// </summary>
    public static float ComboModifier = 1f;
    public static float ComboModifierFirstValue = 1.5f;
    public static float ComboModifierSecondValue = 2f;
    public static float ComboModifierMaximumValue = 3f;

    public TextMeshProUGUI ComboText;
    public GameObject[] ComboEffects;
    [SerializeField] private int _comboPoints;
    public UnityEngine.UI.Image ComboBar;
    public float ComboDecreaseSpeed = 1f;
    
    public int ComboPoints
    {
        get { return _comboPoints; }
    }
    
    #region Unity Methods

    private void Awake()
    {
        ComboModifier = 1f;
        Singleton<EventsManager>.Instance.StartListening(EventsTypes.PointsIncreased, OnPointsIncreased);
        Singleton<EventsManager>.Instance.StartListening(EventsTypes.OnPlayerDie, ComboBreaked);
        Singleton<EventsManager>.Instance.StartListening(EventsTypes.ActiveInitialScreen, ComboBreaked);
    }

    private void OnDestroy()
    {
        // The manager may already be destroyed on a scene unload, so it is checked before
        // unsubscribing.
        if (Singleton<EventsManager>.Instance != null)
        {
            Singleton<EventsManager>.Instance.StopListening(EventsTypes.PointsIncreased, OnPointsIncreased);
            Singleton<EventsManager>.Instance.StopListening(EventsTypes.OnPlayerDie, ComboBreaked);
            Singleton<EventsManager>.Instance.StopListening(EventsTypes.ActiveInitialScreen, ComboBreaked);
        }
    }

    private void Update()
    {
        if (ComboText.gameObject.activeSelf)
        {
            // Unity clamps Image.fillAmount to 0..1, so the drain stops at exactly 0 and the
            // equality test below can fire. At speed 1, a full bar empties in one second.
            ComboBar.fillAmount -= (Time.deltaTime * ComboDecreaseSpeed);
            
            if(ComboBar.fillAmount == 0)
                ComboBreaked();
        }
    }

    #endregion

    #region Combo and Values

    private void ComboBreaked()
    {
        ComboModifier = 1f;
        ComboText.gameObject.SetActive(false);
        for (int i = 0; i < ComboEffects.Length; i++)
        {
            ComboEffects[i].SetActive(false);
        }
    }

    private void InitializeCombo()
    {
        ComboText.gameObject.SetActive(true);
        ComboBar.fillAmount = 1;
        _comboPoints = 0;
    }

    private void OnPointsIncreased()
    {
        ChangeComboBarValue(1);
        ChangePoints(1);
    }

    private void ChangeComboBarValue(int value)
    {
        // Adding 1 to a fill clamped to 0..1 always gives a full bar, so every point restores the
        // whole timer.
        ComboBar.fillAmount += value;
    }

    public void ChangePoints(int value)
    {
        _comboPoints += value;

        // InitializeCombo zeroes the counter, so the tiers count from there: the 6th point gives
        // 1.5x and restarts the count at 0, the 11th point after that gives 2x and the 16th gives
        // 3x. ComboBreaked leaves the counter as it is, so after a break the next point past 5
        // starts again at 1.5x.
        if (_comboPoints > 5 && ComboModifier < ComboModifierFirstValue)
        {
            InitializeCombo();
            ComboModifier = ComboModifierFirstValue;
            ComboText.text = "1.5x Combo!";
            // ComboEffects needs at least three entries; each tier switches off the previous
            // tier's effect and turns on its own.
            ComboEffects[0].SetActive(true);
        }

        if (_comboPoints > 10 && ComboModifier < ComboModifierSecondValue)
        {
            ComboBar.fillAmount = 1;
            ComboModifier = ComboModifierSecondValue;
            ComboText.text = "2x Combo!!";
            ComboEffects[0].SetActive(false);
            ComboEffects[1].SetActive(true);
        }

        if (_comboPoints > 15 && ComboModifier < ComboModifierMaximumValue)
        {
            ComboBar.fillAmount = 1;
            ComboModifier = ComboModifierMaximumValue;
            ComboText.text = "3x Combo!!!";
            ComboEffects[1].SetActive(false);
            ComboEffects[2].SetActive(true);
        }
    }

    #endregion
}
