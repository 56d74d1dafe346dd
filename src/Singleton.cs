using UnityEngine;

/// <summary>
/// Gives the one live instance of T. An instance registers itself on Awake; one whose Awake does not
/// reach here is found the first time it is asked for. Null while no such object exists.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
            }
            return _instance;
        }
    }

    protected virtual void Awake()
    {
        _instance = this as T;
    }
}
