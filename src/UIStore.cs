using UnityEngine;

/// <summary>
/// Store panel that swaps back to the initial screen when closed.
/// </summary>
public class UIStore : MonoBehaviour
{
    public GameObject InitialScreen;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnCloseButton()
    {
        InitialScreen.SetActive(true);
        this.gameObject.SetActive(false);
    }
}
