/*
 * Spawns a health-bar canvas above the entity and, each frame, sets its fill from current over
 * maximum health and copies the camera's rotation onto it. The bar is visible only while the timer
 * set by ActiveHealthBar runs. Otherwise it is hidden by a zero alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class EntityHealthBar : MonoBehaviour {
    public GameObject EnemyCanvas;
    public float CanvasHeight = 3f;

    EntityManager _entityManager;
    EntityHealthPoints _entityHelthPoints;

    Image _healthBar;
    GameObject _canvas;
    float _timeActive = 0.0f;

    void Awake() {
        _entityManager = GetComponent<EntityManager>();
        _entityHelthPoints = GetComponent<EntityHealthPoints>();

        if (EnemyCanvas != null) {
            // The canvas is parented to the entity, so it follows it at CanvasHeight units above
            // the pivot.
            _canvas = Instantiate(EnemyCanvas, transform.position + Vector3.up * (CanvasHeight), Quaternion.identity, transform);
        }

        if (_canvas != null) {
            _healthBar = _canvas.GetComponentInChildren<Image>();
        }
    }

    void OnDisable() {
        if (_healthBar != null) {
            // Hides the bar and clears the timer, so a re-enabled entity starts with its bar
            // hidden.
            _healthBar.color = new Color(255, 255, 255, 0);
            _timeActive = 0f;
        }
    }

    void Update() {
        // Without EnemyCanvas no canvas exists, and Update does nothing.
        if (_canvas == null) {
            return;
        }

        // Fill is current over maximum health; for example, 30 of 120 gives 0.25.
        _healthBar.fillAmount = ((float)_entityHelthPoints._HealthPoints) / ((float)_entityManager.EntityStats.HealthPoints);
        _canvas.transform.rotation = Camera.main.transform.rotation;

        // The timer runs down by frame time, so the bar stays visible about 3 seconds after the
        // last ActiveHealthBar call.
        if (_timeActive > 0.0f) {
            _healthBar.color = new Color(255, 255, 255, 255);
            _timeActive -= Time.deltaTime;
        } else {
            _healthBar.color = new Color(255, 255, 255, 0);
        }
    }

    public void ActiveHealthBar() {
        _timeActive = 3f;
    }
}
