using UnityEngine;

/// <summary>
/// Controla el inflado y colapso de las partículas mágicas en los bordes de los caminos del mapa.
/// </summary>
public class PathParticleBehaviour : MonoBehaviour
{
    public float InflateSpeed;           // Velocidad de inflado.
    [HideInInspector] public float DownwardsSpeed;      // Velocidad de colapso.
    [HideInInspector] public float UpwardsSpeed;      // Velocidad de subida.

    private Vector3 _originalScale;     // Escala original al inicio de panalla.
    private bool _isInflating;        // Si se está inflando al momento?

    private bool _isFloatingUp;
    private float _floatSpeed;
    private float _floatAmount;

    private void Awake()
    {
        _originalScale = transform.localScale;

        // Each particle gets its own random speeds, so particles do not move in step.
        _floatSpeed = Random.Range(1f, 2f);

        UpwardsSpeed = Random.Range(4f, 5f);
        DownwardsSpeed = Random.Range(7f, 8f);
    }

    /// <summary>
    /// Resets on disable, so a pooled or re-enabled particle starts again from its first scale.
    /// </summary>
    private void OnDisable()
    {
        transform.localScale = _originalScale;
        _isInflating = false;
    }

    private void Update()
    {
        HandleInflating();
    }
    
    private void HandleInflating()
    {
        if (_isInflating)
        {
            // IInflando.
            if (transform.localScale.x < 1)
            {
                transform.localScale += Vector3.one * Time.deltaTime * InflateSpeed;
            }
            else
            {
                transform.localScale = Vector3.one * 1.5f;
                _isInflating = false;
            }
        }

        // Collapsing.
        if (!_isInflating)
        {
            if (transform.localScale.x > _originalScale.x)
            {
                transform.localScale -= Vector3.one * Time.deltaTime * DownwardsSpeed;
            }
            else
            {
                transform.localScale = _originalScale;
            }
        }

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            // Walking through any particle makes the loader re-check which rooms are active.
            LevelLoader.Instance.EvaluateRoomsActivation();
            _isInflating = true;
        }
    }
}
