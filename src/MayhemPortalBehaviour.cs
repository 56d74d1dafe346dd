/*
 * A portal that starts hidden, grows each frame while a time attack runs, and ends the game as a
 * win when the player enters it. Growth is uniform and multiplicative, but the height is capped.
 * Once the player is inside, the portal shrinks until its x scale drops below 1 and then hides
 * itself. Disabling resets the scale and the player flag, and showing the initial screen hides the
 * portal. The particle object's scale follows the portal's x scale.
 */
using UnityEngine;

public class MayhemPortalBehaviour : MonoBehaviour {

    public float IncreaseSpeed;
    public float DecreaseSpeed;
    public float MaxPortalHight;

    public GameObject ParticleSystem;

    private bool _withPlayer;

    void Awake() {
        // Subscribing happens after the object hides itself, so the handler stays registered while
        // the portal is inactive.
        gameObject.SetActive(false);
        Singleton<EventsManager>.Instance.StartListening(EventsTypes.ActiveInitialScreen, OnActiveInitialScreen);
    }

    void Update()
    {
        if (!TimeAttack.GameplayManager.TimeAttackBegan) return;
        if(!_withPlayer)
        {
            IncreaseProtal();
        }
        else
        {
            DecreasePortal();
        }

        ParticleSystem.transform.localScale = Vector3.one * transform.localScale.x;
    }

    private void OnDisable()
    {
        transform.localScale = Vector3.one;
        _withPlayer = false;
    }

    private void IncreaseProtal()
    {
        // Scale grows by a factor applied every frame; at 60 fps with speed 0.6, each axis gains
        // 1% per frame.
        transform.localScale *= 1 + (Time.deltaTime * IncreaseSpeed);

        if (transform.localScale.y > MaxPortalHight)
        {
            // Only y is clamped, so x and z keep growing past the cap.
            transform.localScale = new Vector3(transform.localScale.x, MaxPortalHight, transform.localScale.z);
        }
    }

    private void DecreasePortal()
    {
        transform.localScale *= 1 - (Time.deltaTime * DecreaseSpeed);

        // Since disabling resets the scale to 1, the portal hides once it shrinks below its
        // starting size.
        if (transform.localScale.x < 1f)
        {
            gameObject.SetActive(false);
        }
    }

    private void OnDestroy()
    {
        // The manager may already be destroyed on a scene unload, so it is checked before
        // unsubscribing.
        if (Singleton<EventsManager>.Instance != null)
        {
            Singleton<EventsManager>.Instance.StopListening(EventsTypes.ActiveInitialScreen, OnActiveInitialScreen);
        }
    }

    private void OnActiveInitialScreen()
    {
        gameObject.SetActive(false);
    }

    void OnTriggerEnter(Collider other) {
        if (other.tag == "Player") {
            Singleton<TimeAttack.GameplayManager>.Instance.Won = true;
            Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.GameOver);
            Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.EnterMayhemPortal);
            // This flag switches Update from growing to shrinking.
            _withPlayer = true;
        }
    }
}
