/*
 * Stays active 0.1 seconds after each enable, then deactivates itself; while active, any
 * overlapping Enemy-tagged collider with RuntimeAIInformation is marked Provoked.
 */
using UnityEngine;

public class Alarm : MonoBehaviour {

	private float _timer;
	private float _timeToDeactivate = 0.1f;

	private void OnEnable()
	{
		_timer = _timeToDeactivate;
	}

	private void Update()
	{
		_timer -= Time.deltaTime;

		if (_timer <= 0)
		{
			this.gameObject.SetActive(false);
		}
	}

	void OnTriggerStay(Collider c)
	{
		if (c.tag == "Enemy")
		{
			RuntimeAIInformation info = c.GetComponent<RuntimeAIInformation> ();
			if (info != null) 
			{
				info.Provoked = true;
			}
		}
	}
}
