/*
 * Wraps one parameterless event and invokes it only when listeners exist.
 */
using UnityEngine;


public class EventClass {
	public event EventsManager.MyDelegate OnEvent;

	public void InvokeEvent() {
		if (!CheckIfHasListeners()) {
			return;
		}

		OnEvent();
	}

	public bool CheckIfHasListeners() {
		if (OnEvent != null) {
			return true;
		}

		return false;
	}
}
