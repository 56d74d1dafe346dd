/*
 * While this border's renderer is visible to any camera, a pooled wall matching WallPrefab's name
 * stands at its position and rotation. When the border becomes invisible, the wall is deactivated.
 */
using UnityEngine;

public class LevelBorderBehaviour : MonoBehaviour
{
    public GameObject WallPrefab;
    
    GameObject _myWallPrefab;
    
    private void OnBecameVisible()
    {
        _myWallPrefab = Singleton<ObjectPool>.Instance.GetPooledGameObject(WallPrefab.name);
        _myWallPrefab.transform.position = transform.position;
        _myWallPrefab.transform.rotation = transform.rotation;
    }

    private void OnBecameInvisible()
    {
        if (_myWallPrefab != null)
        {
            _myWallPrefab.SetActive(false);
            _myWallPrefab = null;
        }
    }
}
