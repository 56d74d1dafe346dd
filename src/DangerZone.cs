/*
 * Zones take sequential ids from a static counter; on player entry each fires an event named with
 * its id and destroys itself.
 */
using UnityEngine;

public class DangerZone : MonoBehaviour {

	public static int _zonesId;

	public int _myZoneId;

	// Use this for initialization
	void Awake () {
		_myZoneId = _zonesId;
		_zonesId++;
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			Singleton<EventsManager>.Instance.TriggerEvent("OnEnterDangerZone" + _myZoneId);
			Destroy(gameObject);
		}
	}
}
