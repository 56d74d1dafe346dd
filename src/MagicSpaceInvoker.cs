/*
 * Detaches the first child so it stays put in the world instead of following the rune, then shows
 * it. Reset reattaches and hides it.
 */
using UnityEngine;

public class MagicSpaceInvoker : BaseRune
{
    private GameObject _magicSpace;

    public override void SetupRune()
    {
        _magicSpace = transform.GetChild(0).gameObject;
        _magicSpace.transform.parent = null;
        _magicSpace.SetActive(true);
    }

    public override void ResetRune()
    {
        _magicSpace.transform.parent = transform;
        _magicSpace.SetActive(false);
    }
}
