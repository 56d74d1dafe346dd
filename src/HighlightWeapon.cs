using UnityEngine;

public class HighlightWeapon : MonoBehaviour {

	public EntityHealthPoints EHP;
	public GameObject HighLight;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// The highlight is switched on once the entity is no longer invulnerable, and is never
		// switched off here.
		if(!EHP._Invulnerable){
			HighLight.SetActive(true);
		}
	}
}
