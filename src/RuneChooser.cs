/*
 * Overrides `ChosenItem` so every selection change rewrites the description text from the chosen
 * rune's data.
 */
using TMPro;
using UnityEngine;

public class RuneChooser : ItemChooser
{
    public TextMeshProUGUI RuneDescriptionText;
    public override GameObject ChosenItem
    {
        get { return base.ChosenItem; }
        protected set
        {
            // The base setter runs first, so `ChangeRuneDescription` reads the new item.
            base.ChosenItem = value;
            ChangeRuneDescription();
        }
    }

    private void ChangeRuneDescription()
    {
        var runeData = ChosenItem.GetComponent<PickableRune>().RuneData;
        RuneDescriptionText.text = runeData.Description;
    }
}
