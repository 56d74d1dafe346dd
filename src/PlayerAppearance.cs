using UnityEngine;

/// <summary>
/// Class to deal with the appearance of the player in the beginning of the level.
/// </summary>
public class PlayerAppearance : MonoBehaviour
{
    /// <summary>
    /// Component in charge of correcting the hight of the player relative to the map
    /// </summary>
    public PlayerHeightCorrection HightCorrection;

    /// <summary>
    /// The velocity of the player transition.
    /// </summary>
    public float Velocity;

    public GameObject ImpactPrefab;

    private Vector3 _finalPosition;

    private bool _appearanceDone;

    // Use this for initialization
    private void Start()
    {
        // Input and movement stay blocked until the drop-in ends.
        GameplayManager.IsTransiting = true;

        RaycastHit hit;
        // The ray is cast from far overhead downward so it finds the walkable ground below the
        // spawn; with no hit, the final position stays at the zero vector.
        if (Physics.Raycast(transform.position + (Vector3.up * 100000), Vector3.down, out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer("WalkableGround")))
        {
            Vector3 tempPos = transform.position;
            tempPos.y = hit.point.y;
            _finalPosition = tempPos;
        }

        Singleton<PlayerTransitionVFX>.Instance.BeginTransitionVFX();
    }

    private void Update()
    {
        if (_appearanceDone)
            return;
        
        float distance = Vector3.Distance(transform.position, _finalPosition);

        if (distance > 0.3f)
            transform.position = Vector3.Lerp(transform.position, _finalPosition, Time.deltaTime * Velocity * (1 / distance));

        else
        {
            // Height correction, input and the camera are turned on only after landing within 0.3
            // units.
            _appearanceDone = true;
            HightCorrection.enabled = true;
            GameplayManager.IsTransiting = false;
            Camera.main.GetComponent<CameraBahaviour>().enabled = true;

            Singleton<PlayerTransitionVFX>.Instance.EndTransitionVFX();

            Instantiate(ImpactPrefab, _finalPosition, Quaternion.identity);

            Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.PlayerArriveOnLevel);
        }
    }
}
