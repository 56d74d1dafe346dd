/*
 * A staff item holding its spell type; `SetAvaliable` unlocks it and, when one is linked,
 * `NexStaff` too.
 */
using UnityEngine;

public class PickableStaff : PickableObject
{
    public SpellsTypes SpellType;

    public PickableStaff NexStaff;

    public void SetAvaliable(bool findNext)
    {
        Avaliable = true;
        if(NexStaff != null)
        {
            NexStaff.Avaliable = true;
        }
    }
}
