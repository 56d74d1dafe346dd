/*
 * Singleton that holds the global game flags and reacts to game events. Awake resets the static
 * flags, subscribes OnGameOver to the GameOver event and caches the player. OnGameBegin builds the
 * map UI and opens the initial room. OnBossDie freezes the player and glides the main camera to
 * the boss through the LerpObject coroutine.
 */
using System.Collections;
using UnityEngine;

public class GameplayManager : Singleton<GameplayManager>
{
    /// <summary>
    /// These flags are static, so other scripts read them without the instance. Static values
    /// outlive a scene load, which is why Awake sets them back to false.
    /// </summary>
    public static bool IsTransiting;
    public static bool GameOver;

    private GameObject _player;

    protected override void Awake()
    {
        base.Awake();

        GameOver = false;

        Singleton<EventsManager>.Instance.StartListening(EventsTypes.GameOver, OnGameOver);

        // Found once by tag. OnGameBegin relies on it, so a scene with no object tagged Player
        // makes that call throw.
        _player = GameObject.FindGameObjectWithTag("Player");
        IsTransiting = false;
    }

    public void OnGameBegin()
    {
        // With no initial room, nothing runs, so the map UI stays ungenerated and PlayerAppearance
        // stays disabled.
        if (LevelGenerator.InitialRoom != null)
        {
            Singleton<MapUI>.Instance.GenerateMapUI();
            LevelGenerator.InitialRoom.GetComponent<RoomManager>().ActivateThisRoomOnMap();
            LevelGenerator.InitialRoom.GetComponent<RoomManager>().RoomCleared();
            _player.GetComponent<PlayerAppearance>().enabled = true;
        }
    }

    public void OnGameCompleted()
    {
        Singleton<UIManager>.Instance.WhiteFadeOnDelayed(2f);
    }

    public void OnBossDie(GameObject boss)
    {
        CameraBahaviour cameraBahaviour = Camera.main.GetComponent<CameraBahaviour>();

        // The player and camera script must be stopped before the coroutine starts moving
        // Camera.main.
        StopPlayer(cameraBahaviour);

        Vector3 position = cameraBahaviour.GetCentralizedPosition(boss.transform.position);
        StartCoroutine(LerpObject(Camera.main.transform, position, 10f));
    }

    /// <summary>
    /// MoveTowards never overshoots, so each frame moves at most speed × deltaTime. At speed 10 and
    /// 60 fps, that is about 0.17 units per frame. Once within 0.1, the loop ends and the position
    /// snaps to the target exactly.
    /// </summary>
    private IEnumerator LerpObject(Transform objectTransform, Vector3 targetPosition, float speed)
    {
        // Starting at a huge distance makes the loop body run at least once.
        float distance = 100000f;
        while (distance > 0.1f)
        {
            Vector3 nextPosition = Vector3.MoveTowards(objectTransform.position, targetPosition, Time.deltaTime * speed);
            objectTransform.position = nextPosition;

            distance = Vector3.Distance(objectTransform.position, targetPosition);
            yield return null;
        }
        objectTransform.position = targetPosition;
    }

    private void StopPlayer(CameraBahaviour cameraBahaviour)
    {
        // Stops input, makes the Rigidbody kinematic so physics no longer moves it, ends any dash,
        // and clears held shooting and movement input.
        Singleton<InputHandler>.Instance.enabled = false;
        Singleton<InputHandler>.Instance.GetComponent<Rigidbody>().isKinematic = true;
        Singleton<InputHandler>.Instance.GetComponent<PlayerManager>().EntityAttacks.DashAttack.EndAttack();
        Singleton<InputHandler>.Instance.ForcedStopShootingInput();
        Singleton<InputHandler>.Instance.StopMovementInput();
        cameraBahaviour.enabled = false;
    }

    private void OnGameOver()
    {
        GameOver = true;
    }
}
