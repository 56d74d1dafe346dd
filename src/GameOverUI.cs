/*
 * Shows the game-over panel when the GameOver event fires and handles its buttons. `ScreenAppear`
 * darkens the screen to about half alpha before enabling the panel. Retry fades to black at ten
 * times `FadeSpeed`, resets pooled objects and gameplay, fires the time-attack begin event, and
 * fades back out in the same scene. Back to menu fades to black and loads scene index 0. Both
 * buttons reset `LevelLoader.CurrentLevel` to 0 first.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameOverUI : MonoBehaviour
{
    public Image FadeScreen;
    public float FadeSpeed;
    public GameObject GameOverContainer;

    private bool _canClick;

    private void OnEnable()
    {
        Singleton<EventsManager>.Instance.StartListening(EventsTypes.GameOver, OnGameOver);
    }

    private void OnDisable()
    {
        // Guarded so that disabling this object after the manager instance is gone does not throw.
        if (Singleton<EventsManager>.Instance != null)
        {
            Singleton<EventsManager>.Instance.StopListening(EventsTypes.GameOver, OnGameOver);
        }
    }

    private void OnGameOver()
    {
        StartCoroutine(ScreenAppear());
    }

    private IEnumerator ScreenAppear()
    {
        var alpha = 0f;
        // Stops near 0.5 so the gameplay stays half visible behind the panel.
        while (alpha < 0.5f)
        {
            alpha += Time.deltaTime * FadeSpeed;
            FadeScreen.color = new Color(0f, 0f, 0f, alpha);
            yield return null;
        }
        _canClick = true;
        GameOverContainer.SetActive(true);
    }

    public void OnRetryButton()
    {
		LevelLoader.CurrentLevel = 0;
        StartCoroutine(FadeAndRestartGame());
    }

    public void OnBackToMenuButton()
    {
        LevelLoader.CurrentLevel = 0;
        StartCoroutine(FadeAndLoadScene(0));
    }

    private IEnumerator FadeAndRestartGame()
    {
        // Moves the fade image to the end of its siblings so it draws over the panel.
        FadeScreen.transform.SetAsLastSibling();
        GameOverContainer.SetActive(false);
        _canClick = false;
        // Starts from the current alpha, about 0.5 after `ScreenAppear`; at `FadeSpeed` 1 times
        // 10, the climb to 1 takes roughly 0.05 seconds.
        var alpha = FadeScreen.color.a;
        while (alpha < 1f)
        {
            alpha += Time.deltaTime * FadeSpeed * 10;
            FadeScreen.color = new Color(0f, 0f, 0f, alpha);
            yield return null;
        }

        // Pooled objects are collected and the game is set up while the screen is fully black, and
        // the begin event fires before the screen is uncovered.
        Singleton<ObjectPool>.Instance.CollectAllPoolObjects();
        Singleton<TimeAttack.GameplayManager>.Instance.SetupGame();

        Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.GameBegin_TimeAttack);
        
        // Rereads the real alpha, which may have overshot slightly past 1.
        alpha = FadeScreen.color.a;
        while (alpha > 0f)
        {
            alpha -= Time.deltaTime * FadeSpeed * 10;
            FadeScreen.color = new Color(0f, 0f, 0f, alpha);
            yield return null;
        }
    }

    private IEnumerator FadeAndLoadScene(int sceneID)
    {
        FadeScreen.transform.SetAsLastSibling();
        GameOverContainer.SetActive(false);
        _canClick = false;
        var alpha = FadeScreen.color.a;
        while (alpha < 1f)
        {
            alpha += Time.deltaTime * FadeSpeed;
            FadeScreen.color = new Color(0f, 0f, 0f, alpha);
            yield return null;
        }

        yield return new WaitForSeconds(.5f);
        // Pool objects are collected before the scene changes.
        Singleton<ObjectPool>.Instance.CollectAllPoolObjects();
        SceneManager.LoadScene(sceneID);
    }
}
