/*
 * Stacks progress UI entries down a container, each placed 40 units below the last, and clears
 * them all when the initial screen is shown.
 */
using UnityEngine;

public class GameplayMissionsProgressManager : Singleton<GameplayMissionsProgressManager>
{
    
    public GameObject ProgressContainer;
    public GameObject ProgressPrefab;

    private float offset;
    
    void Start()
    {
        Singleton<EventsManager>.Instance.StartListening(EventsTypes.ActiveInitialScreen, ResetUI);
    }

    private void ResetUI()
    {
        for (int i = 0; i < ProgressContainer.transform.childCount; i++)
        {
            // Destroy takes effect at the end of the frame, so childCount stays the same while
            // this loop runs.
            Destroy(ProgressContainer.transform.GetChild(i).gameObject);
        }

        offset = 0;
    }

    public GameObject CreateNewProggressUI()
    {
        GameObject newProgress = Instantiate(ProgressPrefab, ProgressContainer.transform);
        newProgress.transform.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
        // The third entry has an offset of 80, so it lands at anchored position (0, -80).
        newProgress.transform.GetComponent<RectTransform>().anchoredPosition += (Vector2.down * offset);
        
        offset += 40;
        
        return newProgress;
    }
}
