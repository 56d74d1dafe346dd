/*
 * Shows the time left before doom in a text field, which is revealed when a time attack begins and
 * hidden once the time runs out.
 */
using TMPro;
using UnityEngine;


public class MatchTimeBehaviour : MonoBehaviour {

    public TextMeshProUGUI TimerText;
    private void Start() {
        Singleton<EventsManager>.Instance.StartListening(EventsTypes.GameBegin_TimeAttack, OnTimeAttack);
    }

    void Update() {
        // Remaining time is the doom time minus the elapsed time; for example, 60 minus 45.5 shows
        // "14.50".
        float time = Singleton<LevelManager>.Instance.TimeToDoom - Singleton<LevelManager>.Instance.CurrentTimeToDoom;

        if (time <= 0) {
            time = 0;
            TimerText.gameObject.SetActive(false);
        } else {
            TimerText.text = time.ToString("0.00");
        }
    }

    void OnTimeAttack() {
        TimerText.gameObject.SetActive(true);
    }

}
