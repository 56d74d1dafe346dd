/*
 * Turns the object down to a yaw of 90 at 20 degrees per second, logging each frame, then sets the
 * yaw to exactly 90.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TestRotation : MonoBehaviour {
	// Use this for initialization
	void Start() {
		StartCoroutine(Test());
	}

	private IEnumerator Test() {
		while (transform.eulerAngles.y > 90f) {
			transform.Rotate(-Vector3.up * 20f * Time.deltaTime);
			Debug.Log(transform.eulerAngles);
			yield return null;
		}

		transform.eulerAngles = new Vector3(0f, 90f, 0f);
	}
}
