/*
 * Shows a spawner's VFX and icon together; DeactiveteIcon hides only the icon and leaves the VFX
 * active.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpawnActive : MonoBehaviour
{
    public GameObject SpawnVFX;
    public GameObject SpawnIcon;
    
    private Coroutine IconCoroutine;

    public void ActiveVFX()
    {
        SpawnVFX.SetActive(true);
        SpawnIcon.SetActive(true);
    }

    public void DeactiveteIcon()
    {
        SpawnIcon.SetActive(false);
    }
}
