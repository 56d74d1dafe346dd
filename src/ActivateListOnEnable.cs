/*
 * Each time this object is enabled, every GameObject in ListToActivate is switched on.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActivateListOnEnable : MonoBehaviour {
	public List<GameObject> ListToActivate = new List<GameObject> ();

	void OnEnable(){
		foreach (GameObject bla in ListToActivate) {
			bla.SetActive (true);
		}
	}
}
