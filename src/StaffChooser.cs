/*
 * A staff picker for one of two slots. Each chooser references the other and avoids landing on the
 * staff the other slot holds while another available staff exists. Each accepted choice is pushed
 * to the player's spell manager under this slot's `StaffID`. `Awake` finds that manager before
 * `Start` pushes the initial staff.
 */
using UnityEngine;

public class StaffChooser : ItemChooser
{
    public int StaffID;
    public StaffChooser OtherStaffChooser;

    private PlayerSpellsManager _spellsManager;

    protected void Awake()
    {
        _spellsManager = FindObjectOfType<PlayerSpellsManager>();
    }

    protected override void Start()
    {
        base.Start();
        ChangeStaffOnPlayer();
    }

    public override void NextItem()
    {
        base.NextItem();
        // Skips the staff already held by the other slot, unless it is the only selectable staff,
        // which this slot then takes too.
        if (OtherStaffChooser.ChosenItem.name == ChosenItem.name && HasOtherSelectableStaff())
        {
            NextItem();
        }
        else
        {
            ChangeStaffOnPlayer();
        }
    }

    public override void PreviousItem()
    {
        base.PreviousItem();
        if (OtherStaffChooser.ChosenItem.name == ChosenItem.name && HasOtherSelectableStaff())
        {
            PreviousItem();
        }
        else
        {
            ChangeStaffOnPlayer();
        }
    }

    /// <summary>
    /// Items are compared by name, so two items sharing a name count as the same staff. This slot's
    /// own current item also counts as another selectable staff.
    /// </summary>
    private bool HasOtherSelectableStaff()
    {
        foreach (Transform item in transform.GetChild(0))
        {
            if (item.GetComponent<PickableObject>().Avaliable && item.name != OtherStaffChooser.ChosenItem.name)
            {
                return true;
            }
        }
        return false;
    }

    public void ChangeStaffOnPlayer()
    {
        // Requires the chosen item to carry a `PickableStaff`.
        var spellType = ChosenItem.GetComponent<PickableStaff>().SpellType;
        _spellsManager.SetHeldStaff(spellType, StaffID);
    }
}
