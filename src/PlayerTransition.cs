/*
 * Singleton that carries the player between waypoints during room transitions. Transition turns
 * the player's collider into a trigger and starts a coroutine moving the player at 30 units per
 * second. OnReachWaypoint stops that movement. OnReachDoor stops it, restores the solid collider
 * and clears the transition state. At a fork, PlayerFoundSeparation shows the open paths and waits
 * for directional input before moving on.
 */
using System.Collections;
using UnityEngine;

public class PlayerTransition : Singleton<PlayerTransition>
{
    /// <summary>
    /// Cleared only in OnReachDoor.
    /// </summary>
    public Vector3 RecentDirection;
    public bool IsTransiting;

    private Transform _playerTransform;
    private bool _firstEdgePart;

    protected override void Awake()
    {
        base.Awake();
        // Found by object name, not by tag. With no object named Player, Awake throws.
        _playerTransform = GameObject.Find("Player").transform;
    }

    public void Transition(Vector3 position)
    {
        _playerTransform.GetComponent<Collider>().isTrigger = true;
        // Each call starts a separate coroutine. OnReachWaypoint and OnReachDoor stop all of them
        // with StopAllCoroutines, including a pending WaitForPlayerDecision.
        StartCoroutine(TransitionCoroutine(position));
        // _firstEdgePart is set only on the call that begins a transition. Later legs leave it
        // unchanged until OnReachDoor clears IsTransiting.
        if(!IsTransiting)
        {
            IsTransiting = true;
            _firstEdgePart = true;
        }
    }

    public void OnReachWaypoint()
    {
        StopAllCoroutines();
    }

    public void OnReachDoor()
    {
        _playerTransform.GetComponent<Collider>().isTrigger = false;
        RecentDirection = Vector3.zero;
        IsTransiting = false;
        StopAllCoroutines();
    }

    IEnumerator TransitionCoroutine(Vector3 nextWaypointPosition)
    {
        // Room activation is re-evaluated at the start of every leg, before the player moves.
        Singleton<LevelLoader>.Instance.EvaluateRoomsActivation();

        float distance = Vector3.Distance(_playerTransform.position, nextWaypointPosition);
        while(distance > 0.1f)
        {
            // At 60 fps this is 0.5 units per frame. Unlike GameplayManager.LerpObject, there is
            // no final snap, so the player can stop up to 0.1 units short.
            Vector3 nextPosition = Vector3.MoveTowards(_playerTransform.position, nextWaypointPosition, Time.deltaTime * 30f);
            _playerTransform.position = nextPosition;

            distance = Vector3.Distance(_playerTransform.position, nextWaypointPosition);
            yield return null;
        }
    }

    public void PlayerFoundSeparation(Transform up, Transform down, Transform left, Transform right)
    {
        StartCoroutine(WaitForPlayerDecision(up, down, left, right));
    }

    /// <summary>
    /// A null Transform means that path does not exist. Its indicator stays off and input toward it
    /// is ignored.
    /// </summary>
    IEnumerator WaitForPlayerDecision(Transform up, Transform down, Transform left, Transform right)
    {
        bool upIndicator = up != null ? true : false;
        bool downIndicator = down != null ? true : false;
        bool leftIndicator = left != null ? true : false;
        bool rightIndicator = right != null ? true : false;

        Singleton<PathsIndicator>.Instance.ActivateIndicators(upIndicator, downIndicator, leftIndicator, rightIndicator);

        float xDir;
        float yDir;
        Transform chosenTransform = null;

        while(true)
        {
            // Horizontal is checked before vertical, so a diagonal input picks left or right when
            // that path exists. Any nonzero raw value counts.
            xDir = Input.GetAxisRaw("Horizontal");
            if(xDir < 0 && leftIndicator)
            {
                chosenTransform = left;
                break;
            }
            else if(xDir > 0 && rightIndicator)
            {
                chosenTransform = right;
                break;
            }

            yDir = Input.GetAxisRaw("Vertical");
            if(yDir < 0 && downIndicator)
            {
                chosenTransform = down;
                break;
            }
            else if(yDir > 0 && upIndicator)
            {
                chosenTransform = up;
                break;
            }
            // Polls once per frame until the player gives a valid direction.
            yield return null;
        }

        Singleton<PathsIndicator>.Instance.DeactivateIndicators();

        // Started on this same object, so OnReachWaypoint and OnReachDoor also stop this leg.
        StartCoroutine(TransitionCoroutine(chosenTransform.position));
    }
}
