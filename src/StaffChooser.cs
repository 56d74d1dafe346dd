using UnityEngine;

/// <summary>
/// One of two staff slots; StaffID tells PlayerSpellsManager which slot this chooser sets.
/// </summary>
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
        // Skips the staff already held by the other slot. If the only selectable staff matches it,
        // this recurses without end.
        if (OtherStaffChooser.ChosenItem.name == ChosenItem.name)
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
        if (OtherStaffChooser.ChosenItem.name == ChosenItem.name)
        {
            PreviousItem();
        }
        else
        {
            ChangeStaffOnPlayer();
        }
    }

    public void ChangeStaffOnPlayer()
    {
        var spellType = ChosenItem.GetComponent<PickableStaff>().SpellType;
        _spellsManager.SetHeldStaff(spellType, StaffID);
    }
}
