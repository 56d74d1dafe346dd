/*
 * Follows the player with a camera held _offset units back along its own forward axis, leaning
 * toward where the player aims. OnEnable caches the player and camera components, snaps into place
 * through ForceCameraCentralization, applies the collider-layer culling choice and subscribes
 * CameraShake to the shake event, which OnDisable removes. Each Update eases the camera toward the
 * player plus a look-direction lean scaled by how far the mouse's ground point is from the player.
 */
using UnityEngine;
using UnityEngine.PostProcessing;

public class CameraBahaviour : MonoBehaviour 
{
	private GameObject _player;

	[SerializeField]
	private float _offset = 64;
	[SerializeField]
	private float _speed;
	[SerializeField]
	private float _joystickspeed;
	[SerializeField]
	private float _distanceReductor;

	private Rigidbody _rigidbody;
	private Vector3 _cameraRefPosition;

	public bool RendersColliders = false;

	private Camera _cameraComponent;

	private PostProcessingBehaviour _postProcessingBehaviour;

	/// <summary>
	/// The player must be found before ForceCameraCentralization and the Camera cached before
	/// ToggleColliderRender, since both read them.
	/// </summary>
	private void OnEnable()
	{
		_player = GameObject.FindGameObjectWithTag("Player");  

		_rigidbody = GetComponent<Rigidbody> ();

		_cameraComponent = GetComponent<Camera>();

		_postProcessingBehaviour = GetComponent<PostProcessingBehaviour>();

		ForceCameraCentralization(_player.transform.position);
		
		ToggleColliderRender();
		
		Singleton<EventsManager>.Instance.StartListening(EventsTypes.CameraShake, CameraShake);
	}

	public void SetPostProcessingProfile(PostProcessingProfile profile)
	{
		_postProcessingBehaviour.profile = profile;
	}

	private void ToggleColliderRender()
	{
		if (RendersColliders == true)
		{
			int sa = _cameraComponent.cullingMask;

			// Sets the Collider layer's bit so the camera draws that layer; the other branch
			// clears the same bit.
			_cameraComponent.cullingMask |= 1 << LayerMask.NameToLayer("Collider");
		}
		else if (RendersColliders == false)
		{
			int sa = _cameraComponent.cullingMask;

			_cameraComponent.cullingMask &= ~(1 << LayerMask.NameToLayer("Collider"));
		}
	}

	private void OnDisable()
	{
		if (Singleton<EventsManager>.Instance != null)
		{
			Singleton<EventsManager>.Instance.StopListening(EventsTypes.CameraShake, CameraShake);
		}
	}

	private void CameraShake()
	{
		GetComponentInParent<ObjectShake>().OnHit();
	}

	void Update () 
	{
		float speed;

		if (TimeAttack.GameplayManager.TimeAttackBegan)
		{
			if (Singleton<InputHandler>.Instance.IsJoystickConnected) 
			{ 
				speed = _joystickspeed; 
			}
			else 
			{ 
				speed = _speed; 
			}
		}
		else
        {
			// Before the time attack starts the lerp speed is 100 times _speed, so the camera all
			// but snaps to its target.
			speed = _speed * 100f;
		}


		// A miss against the Ground layer comes back as Vector3.zero, so it skips movement for
		// that frame.
		if (_player != null && Singleton<InputHandler>.Instance.enabled && MousePosition () != Vector3.zero)
		{
			float distance = Vector3.Distance(_player.transform.position, MousePosition());

			// limit of 20, then dividing for better reference
			if (distance > 20f) { distance = 20f; }
			// Example: a mouse point 30 units away is clamped to 20 and becomes a lean of about
			// 6.67; joystick aim uses the same maximum, 6.666.
			distance /= 3f;

			if (Singleton<InputHandler>.Instance.IsJoystickConnected) 
			{
				if (Singleton<InputHandler>.Instance.JoystickAim) { distance = 6.666f; } 
				else { distance = 0f; speed *= 2f; }
			}

			Vector3 dir = Singleton<InputHandler>.Instance.LookDir.normalized * distance;
			Vector3 targetPosition = (_player.transform.position + dir / _distanceReductor);

			// if camera already at target position, do nothing
			if (Vector3.Distance(transform.position, targetPosition + (-transform.forward * _offset)) > 0.1f)
			{
				// Lerp covers deltaTime × speed of the remaining gap per frame, e.g. speed 5 at 60
				// fps moves about 8% of it.
				Vector3 moveToPosition = Vector3.Lerp(transform.position, targetPosition + (-transform.forward * _offset), Time.deltaTime * speed);

				transform.position = moveToPosition;
			}
		}
	}

	Vector3 MousePosition()
	{
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		RaycastHit hit;

		if (Physics.Raycast (ray, out hit, 100, 1 << LayerMask.NameToLayer ("Ground"))) {
			return (new Vector3 (hit.point.x, hit.point.y, hit.point.z));   
		}

		else return Vector3.zero;
	}

	/// <summary>
	/// Snaps rather than eases; unlike Update it leans from the given position, skips the
	/// _distanceReductor division and ignores joystick aim.
	/// </summary>
	public void ForceCameraCentralization(Vector3 targetPosition)
    {
		float distance = Vector3.Distance(_player.transform.position, MousePosition());

		// limit of 20, then dividing for better reference
		if (distance > 20f) { distance = 20f; }
		distance /= 3f;

		Vector3 dir = Singleton<InputHandler>.Instance.LookDir.normalized * distance;
		Vector3 targetPos = (targetPosition + dir);
		
		transform.position = GetCentralizedPosition(targetPos);
	}

	/// <summary>
	/// Pulls the point _offset units back along the camera's forward, so pos ends up straight ahead
	/// of the camera.
	/// </summary>
	public Vector3 GetCentralizedPosition(Vector3 pos)
	{
		Vector3 centralizedPosition = pos + (-transform.forward * _offset);

		return centralizedPosition;
	}
}
