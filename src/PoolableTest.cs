/*
 * Offers two ways to hide or show an object. ToggleState switches this object's renderer and every
 * child collider, leaving its scripts running. ToggleStateB activates or deactivates the whole
 * GameObject.
 */
using UnityEngine;

public class PoolableTest : MonoBehaviour
{
    private MeshRenderer _renderer;
    private Collider[] _colliders;

    private void Start()
    {
        // Only the renderer on this object is fetched, not those on its children.
        _renderer = GetComponent<MeshRenderer>();
        _colliders = GetComponentsInChildren<Collider>();
    }

    /// <summary>
    /// Must not run before Start, because _colliders is still null until then.
    /// </summary>
    public void ToggleState(bool state)
    {
        if(_renderer != null)
        {
            _renderer.enabled = state;
        }
        if(_colliders.Length > 0)
        {
            for (int i = 0; i < _colliders.Length; i++)
            {
                _colliders[i].enabled = state;
            }
        }
    }

    public void ToggleStateB(bool state)
    {
        gameObject.SetActive(state);
    }
}
