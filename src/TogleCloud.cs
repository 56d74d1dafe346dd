using UnityEngine;

/// <summary>
/// Holds a Cloud reference and has no behaviour of its own.
/// </summary>
public class TogleCloud : MonoBehaviour
{
    public GameObject Cloud;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
