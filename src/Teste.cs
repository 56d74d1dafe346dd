using UnityEngine;

/// <summary>
/// Holds one object reference and does nothing per frame.
/// </summary>
public class Teste : MonoBehaviour {
	public GameObject a;
	// Use this for initialization
	void Start() {
	}
	
	// Update is called once per frame
	void Update() {
	}
}
