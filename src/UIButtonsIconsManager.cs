/*
 * Shows the button prompts for the input device in use. The choice is the keyboard, or a joystick
 * whose name picks between two controller icon sets. ChangeButtonsIcons sends the call to the
 * gameplay set or the tutorial set according to AtGameplayScene. In every prompt group exactly one
 * of the three objects is left active, and a set whose keyboard reference is unassigned is
 * skipped.
 */
using UnityEngine;

public class UIButtonsIconsManager : Singleton<UIButtonsIconsManager>
{
    /// <summary>
    /// Set per scene in the inspector; it alone decides which icon set ChangeButtonsIcons updates.
    /// </summary>
    public bool AtGameplayScene;

    [Header("Gameplay")]
    public GameObject KeyboardControls;
    public GameObject PS4_JoystickControls;
    public GameObject XBOX_JoystickControls;

    public GameObject KeyboardMapButton;
    public GameObject PS4_JoystickMapButton;
    public GameObject XBOX_JoystickMapButton;

    [Header("Tutorial")]
    public GameObject KeyboardBasicSpell;
    public GameObject PS4_BasicSpell;
    public GameObject XBOX_BasicSpell;
    public GameObject KeyboardSpecialSpell;
    public GameObject PS4_SpecialSpell;
    public GameObject XBOX_SpecialSpell;
    public GameObject KeyboardChangeStaff;
    public GameObject PS4_ChangeStaff;
    public GameObject XBOX_ChangeStaff;
    public GameObject KeyboardDash;
    public GameObject PS4_Dash;
    public GameObject XBOX_Dash;

    /// <summary>
    /// A keyboard call ignores joystickName; with isKeyboard false, an empty or unrecognised name
    /// falls through to the XBOX icons.
    /// </summary>
    public void ChangeButtonsIcons(bool isKeyboard, string joystickName = "")
    {
        if (AtGameplayScene)
        {
            ChangeGameplayUIButtons(isKeyboard, joystickName);
        }
        else
        {
            ChangeTutorialUIButtons(isKeyboard, joystickName);
        }
    }


    public void ChangeGameplayUIButtons(bool isKeyboard, string joystickName)
    {
        //this is used beacause the gameplay script is shared for the dungeon and the home
        if (KeyboardControls == null)
            return;

        if (isKeyboard)
        {
            KeyboardControls.SetActive(true);
            PS4_JoystickControls.SetActive(false);
            XBOX_JoystickControls.SetActive(false);

            KeyboardMapButton.SetActive(true);
            PS4_JoystickMapButton.SetActive(false);
            XBOX_JoystickMapButton.SetActive(false);
        }
        else 
        {
            // Only the exact name "Wireless Controller" selects the PS4 icons; any other joystick
            // name, including an empty one, gets the XBOX set.
            if (joystickName == "Wireless Controller")
            {
                KeyboardControls.SetActive(false);
                PS4_JoystickControls.SetActive(true);
                XBOX_JoystickControls.SetActive(false);

                KeyboardMapButton.SetActive(false);
                PS4_JoystickMapButton.SetActive(true);
                XBOX_JoystickMapButton.SetActive(false);
            }
            else
            {
                KeyboardControls.SetActive(false);
                PS4_JoystickControls.SetActive(false);
                XBOX_JoystickControls.SetActive(true);

                KeyboardMapButton.SetActive(false);
                PS4_JoystickMapButton.SetActive(false);
                XBOX_JoystickMapButton.SetActive(true);
            }
        }
    }
    /// <summary>
    /// The default joystickName allows a direct keyboard call; KeyboardBasicSpell serves as the
    /// marker that the tutorial prompts exist in this scene.
    /// </summary>
    public void ChangeTutorialUIButtons(bool isKeyboard, string joystickName = "")
    {
        //this is used beacause the gameplay script is shared for the dungeon and the home
        if (KeyboardBasicSpell == null)
            return;

        if (isKeyboard)
        {
            // Each of the four actions below (basic spell, special spell, staff change, dash)
            // switches its own keyboard, PS4 and XBOX objects, so all twelve references must be
            // assigned.
            KeyboardBasicSpell.SetActive(true);
            PS4_BasicSpell.SetActive(false);
            XBOX_BasicSpell.SetActive(false);

            KeyboardSpecialSpell.SetActive(true);
            PS4_SpecialSpell.SetActive(false);
            XBOX_SpecialSpell.SetActive(false);

            KeyboardChangeStaff.SetActive(true);
            PS4_ChangeStaff.SetActive(false);
            XBOX_ChangeStaff.SetActive(false);

            KeyboardDash.SetActive(true);
            PS4_Dash.SetActive(false);
            XBOX_Dash.SetActive(false);
        }
        else
        {
            // The same name test as in the gameplay set decides between PS4 and XBOX prompts here.
            if (joystickName == "Wireless Controller")
            {
                KeyboardBasicSpell.SetActive(false);
                PS4_BasicSpell.SetActive(true);
                XBOX_BasicSpell.SetActive(false);

                KeyboardSpecialSpell.SetActive(false);
                PS4_SpecialSpell.SetActive(true);
                XBOX_SpecialSpell.SetActive(false);

                KeyboardChangeStaff.SetActive(false);
                PS4_ChangeStaff.SetActive(true);
                XBOX_ChangeStaff.SetActive(false);

                KeyboardDash.SetActive(false);
                PS4_Dash.SetActive(true);
                XBOX_Dash.SetActive(false);
            }
            else
            {
                KeyboardBasicSpell.SetActive(false);
                PS4_BasicSpell.SetActive(false);
                XBOX_BasicSpell.SetActive(true);

                KeyboardSpecialSpell.SetActive(false);
                PS4_SpecialSpell.SetActive(false);
                XBOX_SpecialSpell.SetActive(true);

                KeyboardChangeStaff.SetActive(false);
                PS4_ChangeStaff.SetActive(false);
                XBOX_ChangeStaff.SetActive(true);

                KeyboardDash.SetActive(false);
                PS4_Dash.SetActive(false);
                XBOX_Dash.SetActive(true);
            }
        }
    }
}
