/*
 * Controls the time-attack start screen: starting a run, switching leaderboards to match the
 * selected map, showing money, and opening the store. Each frame it compares its cached index with
 * `MapManager`'s static map index. When they differ, it hides the old leaderboard and shows the
 * new one, so `Leaderboards` must be ordered by map index. Starting fires `GameBegin_TimeAttack`
 * and swaps to the gameplay UI only when the gameplay manager reports the map available. The
 * `ActiveInitialScreen` event shows the start UI again.
 */
using TimeAttack;
using TMPro;
using UnityEngine;

public class InitialScreen : MonoBehaviour
{
    public GameObject InitialScreenUI;
    public GameObject GameplayScreenUI;
    public bool AutomaticStart;

    public TextMeshProUGUI MapName;
    public GameObject[] Leaderboards;

    public GameObject StoreUI;
    public TextMeshProUGUI MoneyText;
    public Animator StoreButtonAnimator;

    private int _currenteMapIndex;

    private void Start()
    {
        if (!InitialScreenUI.activeSelf)
        {
            InitialScreenUI.SetActive(true);
        }
        GameplayScreenUI.SetActive(false);
        ChangeMapNameText();
        // Cached so `Update` can detect a map change.
        _currenteMapIndex = MapManager._currentMapIndex;
        Singleton<EventsManager>.Instance.StartListening(EventsTypes.ActiveInitialScreen, OnActiveInitialScreen);
    }

    private void Update()
    {
        if (InitialScreenUI.activeSelf)
        {
            // With `AutomaticStart` set, the run starts on the first frame the start UI is active,
            // without waiting for input.
            if (Input.GetKeyDown(KeyCode.Return) || AutomaticStart)
            {
                StartGame();
            }
        }

        if (_currenteMapIndex != MapManager._currentMapIndex)
        {
            Leaderboards[_currenteMapIndex].SetActive(false);
            Leaderboards[MapManager._currentMapIndex].SetActive(true);
            _currenteMapIndex = MapManager._currentMapIndex;
        }

        // Refreshed every frame from the static money value.
        MoneyText.text = MoneyManager.Money.ToString();
    }

    public void OnStartButton()
    {
        StartGame();
    }

    private void StartGame()
    {
        if (Singleton<TimeAttack.GameplayManager>.Instance.MapAvaliable)
        {
            Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.GameBegin_TimeAttack);
            InitialScreenUI.SetActive(false);
            GameplayScreenUI.SetActive(true);
        }
        else
        {
            Debug.Log("Map not avaliable! Compra seu pobre !!!");
        }
    }

    public void SetStoreButtonAnimator(bool value)
    {
        StoreButtonAnimator.SetBool("HighLight", value);
    }

    public void ChangeMapNameText()
    {
        MapName.text = MapManager.MapName;
    }

    private void OnActiveInitialScreen()
    {
        InitialScreenUI.SetActive(true);
    }

    public void OnStoreButton() {
        StoreUI.SetActive(true);
        // Disabling this object also stops its `Update` polling until it is reactivated.
        gameObject.SetActive(false);
    }
    
}
