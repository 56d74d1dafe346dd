/*
 * Runs the spawner tutorial. After the intro texts it starts the room and shows a hint until the
 * spawner dies, then waits for the room to report cleared. It then freezes the player, shows the
 * closing texts and fades home.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnerTutorial : TutorialBase
{
    public SpawnerHealthPoints SpawnerHealth;

    GameObject _textsParent;
    Transform _firstTextsParent;
    Transform _secondTextsParent;
    Transform _staticText;

    GameObject _instantiatedScenario;
    RoomManager _roomManager;

    void Awake()
    {
        _playerTransform = GameObject.FindGameObjectWithTag("Player").transform;

        _textsParent = GameObject.Find("SpawnerTutorialTexts");
        _firstTextsParent = _textsParent.transform.GetChild(0);
        _secondTextsParent = _textsParent.transform.GetChild(1);
        _staticText = _textsParent.transform.GetChild(2);

        Setup();
    }

    public override void Setup()
    {
        base.Setup();

        // The room manager is fetched here, ahead of the coroutine that calls PlayerArrival on it
        // after the intro texts.
        _roomManager = GetComponent<RoomManager>();

        StartCoroutine(PresentationCoroutine());
    }

    IEnumerator PresentationCoroutine()
    {
        yield return StartCoroutine(ShowTextCoroutine(_firstTextsParent));

        //player can move
        Singleton<InputHandler>.Instance.enabled = true;
        _roomManager.PlayerArrival();
        _staticText.gameObject.SetActive(true);
        // The hint depends only on the spawner's death; the loop below waits separately on the
        // room's own cleared flag.
        while (!SpawnerHealth.IsDead)
        {
            yield return null;
        }
        _staticText.gameObject.SetActive(false);
        while (!_roomManager.IsCleared)
        {
            yield return null;
        }

        //player can not move
        Singleton<InputHandler>.Instance.GetComponent<PlayerManager>().EntityAttacks.DashAttack.EndAttack();
        Singleton<InputHandler>.Instance.GetComponent<Rigidbody>().isKinematic = true;
        Singleton<InputHandler>.Instance.ForcedStopShootingInput();
        Singleton<InputHandler>.Instance.StopMovementInput();
        Singleton<InputHandler>.Instance.enabled = false;
        yield return StartCoroutine(ShowTextCoroutine(_secondTextsParent));

        StartCoroutine(FadeAndBackToHome());
    }
}
