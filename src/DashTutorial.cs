/*
 * Runs the dash tutorial. It shows the intro texts, then lets the player move with shooting off
 * until two checkpoints are touched in order, then shows the closing texts and fades back to the
 * tutorial home. Taking damage waits half a second, then returns the player to the start and
 * resets the checkpoint sequence. Shooting is turned off in Setup and turned back on in
 * FinishTutorial.
 */
using System.Collections;
using UnityEngine;

public class DashTutorial : TutorialBase
{
    public TutorialCheckpoint FirstCheckpoint;
    public TutorialCheckpoint SecondCheckpoint;

    GameObject _textsParent;
    Transform _firstTextsParent;
    Transform _secondTextsParent;
    GameObject _staticTextParent;

    bool _isCountingDash;
    int _dashsAmount;

    Coroutine _resetPlayerCoroutine;

    void Awake()
    {
        // _playerTransform must be set before Setup, which moves it to the start point.
        _playerTransform = GameObject.FindGameObjectWithTag("Player").transform;

        // Children of DashTutorialTexts are read by index: 0 holds the intro texts, 1 the closing
        // texts and 2 the hint shown during play.
        _textsParent = GameObject.Find("DashTutorialTexts");
        _firstTextsParent = _textsParent.transform.GetChild(0);
        _secondTextsParent = _textsParent.transform.GetChild(1);
        _staticTextParent = _textsParent.transform.GetChild(2).gameObject;

        Singleton<EventsManager>.Instance.StartListening(EventsTypes.OnPlayerDamage, ResetPlayerPosition);

        Setup();

        StartCoroutine(PresentationCoroutine());
    }

    void OnDisable()
    {
        Singleton<EventsManager>.Instance.StopListening(EventsTypes.OnPlayerDamage, ResetPlayerPosition);
    }

    public override void Setup()
    {
        base.Setup();

        Singleton<InputHandler>.Instance.CanShoot = false;
    }

    protected override void FinishTutorial()
    {
        base.FinishTutorial();

        Singleton<InputHandler>.Instance.CanShoot = true;
    }

    void ResetPlayerPosition()
    {
        // Repeated damage restarts the half-second delay instead of stacking several resets.
        if (_resetPlayerCoroutine != null)
        {
            StopCoroutine(_resetPlayerCoroutine);
        }

        _resetPlayerCoroutine = StartCoroutine(ResetPlayerCoroutine());
    }

    IEnumerator ResetPlayerCoroutine()
    {
        yield return new WaitForSeconds(0.5f);

        _playerTransform.position = PlayerInitialPosition.position;
        _resetPlayerCoroutine = null;

        FirstCheckpoint.gameObject.SetActive(true);
        FirstCheckpoint.Checked = false;
        SecondCheckpoint.gameObject.SetActive(false);
        SecondCheckpoint.Checked = false;
    }

    IEnumerator PresentationCoroutine()
    {
        yield return StartCoroutine(ShowTextCoroutine(_firstTextsParent));

        //player can move
        Singleton<InputHandler>.Instance.enabled = true;
        _staticTextParent.SetActive(true);
        // Only one checkpoint is active at a time, so the second can be checked only after the
        // first; after a reset clears both, this loop shows the first again.
        while (!FirstCheckpoint.Checked || !SecondCheckpoint.Checked)
        {
            if (!FirstCheckpoint.Checked)
            {
                FirstCheckpoint.gameObject.SetActive(true);
                SecondCheckpoint.gameObject.SetActive(false);
            }
            else
            {
                FirstCheckpoint.gameObject.SetActive(false);
                SecondCheckpoint.gameObject.SetActive(true);
            }
            yield return null; 
        }
        SecondCheckpoint.gameObject.SetActive(false);

        StopPlayer();
        Singleton<InputHandler>.Instance.enabled = false;
        _staticTextParent.SetActive(false);
        yield return StartCoroutine(ShowTextCoroutine(_secondTextsParent));

        StartCoroutine(FadeAndBackToHome());
    }
}
