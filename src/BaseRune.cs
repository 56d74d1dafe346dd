/*
 * Abstract base for runes that caches the scene's PlayerManager in Awake; subclasses override
 * SetupRune and ResetRune to apply and undo their effect.
 */
using UnityEngine;

public abstract class BaseRune : MonoBehaviour
{
    [SerializeField] protected Animator RuneAnimator;

    protected PlayerManager _playerManager;

    public RuneData RuneData;

    private void Awake()
    {
        _playerManager = FindObjectOfType<PlayerManager>();
    }

    public virtual void SetupRune()
    {
        // When Awake found no PlayerManager, this takes it from the InputHandler singleton's
        // object.
        if (_playerManager == null)
        {
            _playerManager = InputHandler.Instance.GetComponent<PlayerManager>();
        }
    }

    public abstract void ResetRune();
}
