/*
 * Each frame, shows exactly one button prompt for the current input device: the keyboard prompt
 * with no joystick, the PS4 prompt for a joystick named "Wireless Controller", and the Xbox prompt
 * for any other joystick.
 */
using UnityEngine;

public class UIItemCrafterIcon : MonoBehaviour {
	public GameObject KeyboardButton;
	public GameObject PS4Button;
	public GameObject XBOXButton;

	void Update() {
		if (!InputHandler.Instance.IsJoystickConnected) {
			KeyboardButton.SetActive(true);
			PS4Button.SetActive(false);
			XBOXButton.SetActive(false);
		} else if (InputHandler.Instance.CurrentJoystickName == "Wireless Controller") {
			KeyboardButton.SetActive(false);
			PS4Button.SetActive(true);
			XBOXButton.SetActive(false);
		} else {
			KeyboardButton.SetActive(false);
			PS4Button.SetActive(false);
			XBOXButton.SetActive(true);
		}
	}
}
