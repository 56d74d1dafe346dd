using UnityEngine;
using Luminosity.IO;

/// <summary>
/// Spawns pooled power-up trees at random points on the camera's visible border while a time-attack
/// game runs.
/// </summary>
public class PowerupTreeSpawner : MonoBehaviour {
	public GameObject[] PowerupTrees;
	public float SpawnDelay;

	private Vector3 _origin;
	private Vector3 _destiny;
	private Vector3 _direction;
	private LayerMask _blockingMask;

	private void Awake() {
		_blockingMask = LayerMask.GetMask("Collider", "Environment", "Enemy");
		// Spawning starts only on the time-attack begin event and stops on game over, so it never
		// runs in other modes.
		Singleton<EventsManager>.Instance.StartListening(EventsTypes.GameBegin_TimeAttack, BeginSpawn);
		Singleton<EventsManager>.Instance.StartListening(EventsTypes.GameOver, StopSpawn);
	}

	private void BeginSpawn() {
		// The first spawn waits SpawnDelay too; with SpawnDelay 3 trees appear at 3s, 6s, 9s and
		// so on.
		InvokeRepeating("Spawn", SpawnDelay, SpawnDelay);
	}

	private void StopSpawn() {
		CancelInvoke("Spawn");
	}

	/// <summary>
	/// Assumes PowerupTrees is non-empty and each entry's name matches a pool key.
	/// </summary>
	public void Spawn() {
		Vector3 finalSpawnPosition = GetSpawnPosition();

		int desiredTreeIndex = Random.Range(0, PowerupTrees.Length);
		GameObject pooledPowerup = Singleton<ObjectPool>.Instance.GetPooledGameObject(PowerupTrees[desiredTreeIndex].name);
		pooledPowerup.transform.position = finalSpawnPosition;
	}

	public Vector3 GetSpawnPosition() {
		Vector3 result = GetRandomBorderPoint();

		// Retries, up to 30 times, until a ray found ground (a miss gives the world origin) and the
		// point has no blocking collider within 5 units; a fully blocked view keeps the last point.
		for (int i = 0; i < 30 && (result == Vector3.zero || !CheckPosition(result)); i++) {
			result = GetRandomBorderPoint();
		}

		return result;
	}

	private bool CheckPosition(Vector3 position) {
		if (Physics.CheckSphere(position, 5f, _blockingMask.value)) {
			return false;
		}

		return true;
	}

	/// <summary>
	/// Picks a viewport point on the screen edge, then projects it onto WalkableGround.
	/// </summary>
	private Vector3 GetRandomBorderPoint() {
		float vpX = 0f;
		float vpY = 0f;

		int vpAssistentX = Random.Range(0, 2);
		// Rounded, so an analog stick's fractional values match as -1, 0 or 1.
		float verticalAxis = Mathf.Round(InputManager.GetAxisRaw("Vertical", PlayerID.One));
		float horizonalAxis = Mathf.Round(InputManager.GetAxisRaw("Horizontal", PlayerID.One));
		// Half the time, while the player moves, the point is biased toward the edge the player is
		// moving to, read from raw input axes.
		if (vpAssistentX == 0 && (verticalAxis != 0f || horizonalAxis != 0f)) {
			if (verticalAxis == 0f && horizonalAxis == 1f) { // Stopped Right, just Right Wall
				vpX = 1f;
				vpY = Random.Range(0.25f, 0.75f);
			}

			if (verticalAxis == 0f && horizonalAxis == -1f) { // Stopped Left, just Left Wall
				vpX = 0f;
				vpY = Random.Range(0.25f, 0.75f);
			}

			if (verticalAxis == 1f && horizonalAxis == 0f) { // Stopped Forward, just Top Wall
				vpY = 1f;
				vpX = Random.Range(0.25f, 0.75f);
			}

			if (verticalAxis == -1f && horizonalAxis == 0f) { // Stopped Back, just Bottom Wall
				vpY = 0f;
				vpX = Random.Range(0.25f, 0.75f);
			}

			if (verticalAxis == 1f && horizonalAxis == 1f) { // Forward Right, just Top and Right Wall
				vpX = 1f;
				vpY = 1f;
			}

			if (verticalAxis == 1f && horizonalAxis == -1f) { // Forward Left, just Top and Left Wall
				vpX = 0f;
				vpY = 1f;
			}

			if (verticalAxis == -1f && horizonalAxis == 1f) { // Back Right, just Botton and Right Wall
				vpX = 1f;
				vpY = 0f;
			}

			if (verticalAxis == -1f && horizonalAxis == -1f) { // Back Left, just Botton and Left Wall
				vpX = 0f;
				vpY = 0f;
			}
		}
		else {
			// Otherwise any point along one of the four edges, chosen uniformly.
			int vpAssistent = Random.Range(0, 2);
			if (vpAssistent == 0) {
				vpX = Random.Range(0f, 1f);
				vpY = (Random.Range(0, 2) == 0) ? 1 : 0;
			}
			else {
				vpY = Random.Range(0f, 1f);
				vpX = (Random.Range(0, 2) == 0) ? 1 : 0;
			}
		}

		// A ray from the near to the far clip plane through the viewport point finds the ground
		// visible at that screen edge.
		_origin = Camera.main.ViewportToWorldPoint(new Vector3(vpX, vpY, Camera.main.nearClipPlane));
		_destiny = Camera.main.ViewportToWorldPoint(new Vector3(vpX, vpY, Camera.main.farClipPlane));
		_direction = _destiny - _origin;

		if (Physics.Raycast(_origin, _direction.normalized, out RaycastHit hit, Mathf.Infinity, 1 << LayerMask.NameToLayer("WalkableGround")) && hit.collider != null) {
			return hit.point;
		}

		// Vector3.zero is returned when the ray misses ground; GetSpawnPosition rejects it.
		return Vector3.zero;
	}
}
