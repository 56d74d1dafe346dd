using UnityEngine;

/// <summary>
/// Pooled holder of three SimpleProjectile children fired together in a spread. Each shot puts
/// the children back in their starting places; the holder goes back to the pool once all of them
/// have hit or expired.
/// </summary>
public class TripleProjectile : MonoBehaviour
{
    private SimpleProjectile[] _projectiles;
    private Vector3[] _localPositions;
    private Quaternion[] _localRotations;

    void Awake()
    {
        _projectiles = GetComponentsInChildren<SimpleProjectile>(true);
        _localPositions = new Vector3[_projectiles.Length];
        _localRotations = new Quaternion[_projectiles.Length];

        for (int i = 0; i < _projectiles.Length; i++)
        {
            _localPositions[i] = _projectiles[i].transform.localPosition;
            _localRotations[i] = _projectiles[i].transform.localRotation;
        }
    }

    /// <summary>
    /// Call after placing the holder: the children start from its current position and rotation.
    /// </summary>
    public void SetupProjectiles(string tagToIgnore)
    {
        for (int i = 0; i < _projectiles.Length; i++)
        {
            _projectiles[i].gameObject.SetActive(false);
            _projectiles[i].transform.localPosition = _localPositions[i];
            _projectiles[i].transform.localRotation = _localRotations[i];
            _projectiles[i]._tagToIgnore = tagToIgnore;
            _projectiles[i].gameObject.SetActive(true);
        }
    }

    void Update()
    {
        for (int i = 0; i < _projectiles.Length; i++)
        {
            if (_projectiles[i].gameObject.activeSelf)
            {
                return;
            }
        }

        gameObject.SetActive(false);
    }
}
