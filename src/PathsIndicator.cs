/*
 * Shows or hides four direction indicators. All four start hidden in Awake.
 */
using UnityEngine;

public class PathsIndicator : Singleton<PathsIndicator>
{
    public GameObject UpIndicator;
    public GameObject DownIndicator;
    public GameObject LeftIndicator;
    public GameObject RightIndicator;

    protected override void Awake()
    {
        base.Awake();

        DeactivateIndicators();
    }

    /// <summary>
    /// Each flag sets its own indicator, so passing false hides one that was shown earlier.
    /// </summary>
    public void ActivateIndicators(bool up, bool down, bool left, bool right)
    {
        UpIndicator.SetActive(up);
        DownIndicator.SetActive(down);
        LeftIndicator.SetActive(left);
        RightIndicator.SetActive(right);
    }

    public void DeactivateIndicators()
    {
        UpIndicator.SetActive(false);
        DownIndicator.SetActive(false);
        LeftIndicator.SetActive(false);
        RightIndicator.SetActive(false);
    }

}
