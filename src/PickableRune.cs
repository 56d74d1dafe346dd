/*
 * A rune item carrying its `RuneData`; `SetAvaliable` marks it selectable.
 */
using UnityEngine;

public class PickableRune : PickableObject
{
    public RuneData RuneData;

    public void SetAvaliable()
    {
        Avaliable = true;
    }
}
