/*
 * Deactivates its GameObject TimeToDeactivate seconds after each enable; every enable restarts the
 * countdown.
 */
using UnityEngine;

public class DeactivateMe : MonoBehaviour 
{
	public float TimeToDeactivate;
	private float _timer;	


	private void OnEnable()
	{
		_timer = TimeToDeactivate;
	}

	void Update()
	{
		_timer -= Time.deltaTime;
		
		if(_timer <= 0)
		{
			this.gameObject.SetActive(false);
		}
	}
}
