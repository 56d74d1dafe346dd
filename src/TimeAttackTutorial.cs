/*
 * Shows the tutorial UI for five seconds each time a time-attack run begins, and hides it when
 * returning to the initial screen. A single `WaitForSeconds` is created once and reused for every
 * run.
 */
using System.Collections;
using UnityEngine;

public class TimeAttackTutorial : MonoBehaviour
{
    public GameObject TutorialUI;
    private WaitForSeconds _delay = new WaitForSeconds(5f);

    private void Start()
    {
        Singleton<EventsManager>.Instance.StartListening(EventsTypes.ActiveInitialScreen, OnActiveInitialScreen);
        Singleton<EventsManager>.Instance.StartListening(EventsTypes.GameBegin_TimeAttack, OnGameBegin);
    }

    private void OnActiveInitialScreen()
    {
        TutorialUI.SetActive(false);
    }

    private void OnGameBegin()
    {
        StartCoroutine(DeactivateCoroutine());
    }
    private IEnumerator DeactivateCoroutine()
    {
        TutorialUI.SetActive(true);
        yield return _delay;
        TutorialUI.SetActive(false);
    }
}
