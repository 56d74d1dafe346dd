/*
 * Runs a one-time boss-room intro. OnEnable picks a random boss index. The first Player to touch
 * the trigger activates the matching boss object and starts Cutscene. Cutscene freezes player
 * input and the camera script, then slides the stone ring down to y = 0 while its clip plays. It
 * then pans the camera to the central point, waits for the chosen boss's presentation coroutine,
 * pans back to the player and restores control. Every movement step in it goes through LerpObject.
 */
using UnityEngine;

public class BossRoomHelper : MonoBehaviour {
    /// <summary>
    /// Static, so it is shared by every instance. Values 0 and 1 both select SummonerGrandMage and
    /// 2 selects GrandMage, in both OnTriggerEnter and Cutscene.
    /// </summary>
    public static int ChosenBoss;

    public Transform CameraCentralPosition;
    public GameObject SummonerGrandMage;
    public GameObject GrandMage;
    public GameObject StoneRing;
    public AudioClip StoneRingClip;
    public float CameraSpeed = 1f;

    private Transform _playerTransform;
    private Transform _cameraTransform;
    private CameraBahaviour _cameraBehaviour;
    /// <summary>
    /// Set on the first Player contact and never reset, so the cutscene starts at most once per
    /// component lifetime.
    /// </summary>
    private bool _playerArrived;
    private AudioSource _audioSource;

    void Awake() {
        _playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
        _cameraTransform = Camera.main.transform;
        _cameraBehaviour = _cameraTransform.GetComponent<CameraBahaviour>();
        _audioSource = GetComponent<AudioSource>();
    }

    private void OnEnable() {
        // The integer overload excludes the upper bound, so the result is 0, 1 or 2, and two of
        // the three values lead to the summoner.
        ChosenBoss = Random.Range(0, 3);
    }

    private System.Collections.IEnumerator Cutscene() {
        StopPlayer();

        Vector3 stoneRingFinalPos = StoneRing.transform.position;
        // Only the height changes, so the ring moves straight down or up to ground level, at speed
        // 5 in the next step.
        stoneRingFinalPos.y = 0;

        _audioSource.clip = StoneRingClip;
        _audioSource.Play();

        yield return StartCoroutine(LerpObject(StoneRing.transform, stoneRingFinalPos, 5f));

        yield return new WaitForSeconds(1f);

        // The camera is placed relative to the central point through CameraBahaviour, not moved
        // onto the point itself.
        Vector3 targetPos = _cameraBehaviour.GetCentralizedPosition(CameraCentralPosition.position);
        yield return StartCoroutine(LerpObject(_cameraTransform, targetPos, CameraSpeed));

        Coroutine bossPresentationCoroutine = null;

        if (ChosenBoss == 0 || ChosenBoss == 1) {
            GrandMageSummonHelper grandMageSummner = SummonerGrandMage.GetComponent<GrandMageSummonHelper>();
            bossPresentationCoroutine = StartCoroutine(grandMageSummner.BossPresentation());
        } else {
            GrandMagePresentation grandMagePresentation = GrandMage.GetComponent<GrandMagePresentation>();
            bossPresentationCoroutine = StartCoroutine(grandMagePresentation.Presentation());
        }

        // Yielding a Coroutine suspends Cutscene until that presentation finishes, so the camera
        // does not pan back early.
        yield return bossPresentationCoroutine;

        targetPos = _cameraBehaviour.GetCentralizedPosition(_playerTransform.position);
        yield return StartCoroutine(LerpObject(_cameraTransform, targetPos, CameraSpeed));

        FreePlayer();
    }

    /// <summary>
    /// Moves the transform toward the target at speed units per second each frame, stops within 0.1
    /// and then snaps exactly. For example, at speed 1 a 5-unit pan takes about 5 seconds.
    /// </summary>
    private System.Collections.IEnumerator LerpObject(Transform objectTransform, Vector3 targetPosition, float speed) {
        float distance = Mathf.Infinity;

        while (distance > 0.1f) {
            Vector3 nextPosition = Vector3.MoveTowards(objectTransform.position, targetPosition, Time.deltaTime * speed);
            objectTransform.position = nextPosition;

            distance = Vector3.Distance(objectTransform.position, targetPosition);

            yield return null;
        }

        objectTransform.position = targetPosition;
    }

    private void OnTriggerEnter(Collider other) {
        // The flag makes later Player entries, or entries during the cutscene, do nothing.
        if (other.tag == "Player" && !_playerArrived) {
            _playerArrived = true;

            if (ChosenBoss == 0 || ChosenBoss == 1) {
                SummonerGrandMage.SetActive(true);
            } else {
                GrandMage.SetActive(true);
            }

            // The boss object is activated before the cutscene starts, so its presentation
            // component is live when Cutscene reaches it.
            StartCoroutine(Cutscene());
        }
    }

    /// <summary>
    /// The rigidbody is made kinematic so physics cannot move the player. The dash attack is ended
    /// and the shooting and movement input are cleared, and the camera script stays disabled until
    /// FreePlayer.
    /// </summary>
    private void StopPlayer() {
        Singleton<InputHandler>.Instance.enabled = false;
        Singleton<InputHandler>.Instance.GetComponent<Rigidbody>().isKinematic = true;
        Singleton<InputHandler>.Instance.GetComponent<PlayerManager>().EntityAttacks.DashAttack.EndAttack();

        Singleton<InputHandler>.Instance.ForcedStopShootingInput();
        Singleton<InputHandler>.Instance.StopMovementInput();

        _cameraBehaviour.enabled = false;
    }

    /// <summary>
    /// This only re-enables what StopPlayer disabled. The dash attack and the cleared inputs are
    /// not restored.
    /// </summary>
    private void FreePlayer() {
        Singleton<InputHandler>.Instance.enabled = true;
        Singleton<InputHandler>.Instance.GetComponent<Rigidbody>().isKinematic = false;
        _cameraBehaviour.enabled = true;
    }
}
