/*
 * Spawns a room's enemies in waves. Setup finds the RoomManager and MobDefinition and, outside
 * boss rooms, repeats OnSpawn on a timer until RoomClear cancels it. A wave needs at least one
 * enemy named Spawner in the room; the first draws from InitialEnemies when it has entries, later
 * ones from EnemiesToSpawn. Spawn assigns names to spawn positions under a room-wide limit, and
 * each SpawnCoroutine shows a sized summon effect, waits, then places a pooled enemy and records
 * it in Enemies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.PostProcessing;
using PathologicalGames;

public class RoomSpawnsManager : MonoBehaviour
{
	public float FirstSpawnTime;
	public float SpawnDelay;
	public GameObject SpawnVFX;

	public Transform SpawnPositionsParent;

	private RoomManager _roomManager;

	private float _spawnTimer;
	private MobDefinition _mobDefinition;

	[SerializeField]
	private bool _isFirstSpawn = true;

	private WaitForSeconds _enemyPositioningDelay = new WaitForSeconds(0.2f);

	public void Setup()
	{
		_roomManager = GetComponent<RoomManager>();
		_mobDefinition = GetComponentInChildren<MobDefinition>();

		if (_mobDefinition != null)
        {
			// Spawn positions must lie under this parent, or SpawnCoroutine refuses to place the
			// enemy.
			SpawnPositionsParent = _mobDefinition.transform;
        }

		if (!_roomManager.IsBossRoom) 
		{
			InvokeRepeating ("OnSpawn", FirstSpawnTime, SpawnDelay);
		}
	}

	public void RoomClear()
    {
		CancelInvoke("OnSpawn");
	}

	// Check conditions and verificate if should spawn new enemies
    public void OnSpawn()
	{
		if (VerifySpawnersAlive() == false)
        {
			return;
        }

		if (_isFirstSpawn == true)
        {
			if (_mobDefinition.InitialEnemies.Length > 0)
            {
				Spawn(_mobDefinition.InitialEnemies);
			}
			else
            {
				Spawn(_mobDefinition.EnemiesToSpawn);
			}
			
			_isFirstSpawn = false;
		}
		else
        {
			Spawn (_mobDefinition.EnemiesToSpawn);
		}
	}

	// Hell room, there all mobs should come from Spawners
    private bool VerifySpawnersAlive()
    {
		if (GetSpawnersCount() > 0)
        {
			return true;
        }

		return false;
    }

	// Count how much spawners this room have
    private int GetSpawnersCount()
    {
		int count = 0;

		// Boss rooms count as having one spawner, so spawner checks there always pass.
		if (_roomManager.IsBossRoom)
        {
			return 1;
        }

		for (int i = 0; i < _roomManager.Enemies.Count; i++)
		{
			if (_roomManager.Enemies[i].name.Contains("Spawner"))
			{
				count++;
			}
		}

		return count;
    }

	// Activate spawners pre spawn VFX
	private void ActivateSpawnersVFX()
	{
		List<GameObject> myList = new List<GameObject>();
		for (int i = 0; i < _roomManager.Enemies.Count; i++)
		{
			if (_roomManager.Enemies[i].name.Contains("Spawner"))
			{
				_roomManager.Enemies[i].GetComponent<SpawnActive>().ActiveVFX();
			}
		}
	}

    private void Spawn(string[] enemiesArray)
	{
		ActivateSpawnersVFX();

		int spawnersCount = GetSpawnersCount();

		// Pending names from the previous wave are dropped here; SpawnCoroutine adds names but
		// never removes them.
		_roomManager.EnemiesBeingSpawned.Clear();

		List<string> arrayNames = new List<string>();

		for (int k = 0; k < enemiesArray.Length; k++)
		{
			arrayNames.Add(enemiesArray[k]);
		}

		int i = 0;

		// Names containing _o are spawned first, one per spawn position in order and with no limit
		// check, using the text before the first underscore as the pool name; walking backwards
		// lets entries be removed without skipping any.
		for (int j = arrayNames.Count - 1; j >= 0 ; j--)
        {
			if (arrayNames[j].Contains("_o"))
            {
				StartCoroutine(SpawnCoroutine(_mobDefinition.SpawnPositions[i], arrayNames[j].Split('_')[0]));
				arrayNames.Remove(arrayNames[j]);
				i++;
			}
		}

		for (; i < _mobDefinition.SpawnPositions.Length; i++)
		{
			// check if we arrived at the mobs limit
			if (_roomManager.Enemies.Count + _roomManager.EnemiesBeingSpawned.Count - spawnersCount >= _mobDefinition.EnemiesLimit)
			{
				return;
			}

			// check if we still have need to spawn mobs
			if (arrayNames.Count <= 0)
			{
				return;
			}

			// Uncapped names stay in the list, so one may fill every remaining position.
			int randomIndex = Random.Range(0, arrayNames.Count);

			string nameToSpawn = arrayNames[randomIndex];

			// A suffix caps that type: Orc_2 is dropped once two Orc entries exist or are pending;
			// an unparsable suffix leaves 0 and drops the name at once. A dropped name retries the
			// same position.
			if (nameToSpawn.Split('_').Length > 1)
			{
				int number = 1;

				int.TryParse(nameToSpawn.Split('_')[1], out number);

				if (GetNumberOfEnemies(nameToSpawn.Split('_')[0]) + 1 > number)
				{
					arrayNames.Remove(nameToSpawn);
					i--;
					continue;
				}
			}

			StartCoroutine(SpawnCoroutine(_mobDefinition.SpawnPositions[i], nameToSpawn.Split('_')[0]));
		}
	}

	/// <summary>
	/// Counts by substring over placed and pending lists, so a search for Imp also counts RedImp.
	/// </summary>
	private int GetNumberOfEnemies(string name)
    {
		int count = 0;

		// Current enemies
		for (int i = 0; i < _roomManager.Enemies.Count; i++)
		{
			if (_roomManager.Enemies[i].name.Contains(name))
			{
				count++;
			}
		}

		// Current enemies being spawned
		for (int i = 0; i < _roomManager.EnemiesBeingSpawned.Count; i++)
		{
			if (_roomManager.EnemiesBeingSpawned[i].Contains(name))
			{
				count++;
			}
		}

		return count;
	}

	private IEnumerator SpawnCoroutine(Transform spawnPosition, string enemyName)
	{
		_roomManager.EnemiesBeingSpawned.Add(enemyName);

		Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.OnSummonAttack);

		GameObject summonParticles = Singleton<ObjectPool>.Instance.GetPooledGameObject(SpawnVFX.name);

		summonParticles.transform.position = spawnPosition.position + Vector3.up;
		summonParticles.transform.rotation = this.transform.rotation;
		
		ParticleSystem[] particleSystems = summonParticles.GetComponentsInChildren<ParticleSystem>();

		// Without particle systems the wait stays one second; each size tier sets particle size,
		// lifetime and wait, and Boss hides the particles with size zero.
		float timeToWait = 1f;

		for (int i = 0; i < particleSystems.Length; i++)
		{
			string size = GetEnemySize(enemyName);
			ParticleSystem.MainModule main = particleSystems[i].main;
			if (size == "Small")
			{
				main.startSize = 2.5f;
				main.startLifetime = 1.5f;
				timeToWait = 1f;
			}
			if (size == "Medium")
			{
				main.startSize = 6.0f;
				main.startLifetime = 2.5f;
				timeToWait = 1.3f;
			}
			if (size == "Big")
			{
				main.startSize = 10.0f;
				main.startLifetime = 3.5f;
				timeToWait = 1.8f;
			}
			if (size == "Boss")
			{
				main.startSize = 0.0f;
				timeToWait = 1f;
			}
		}
		
		yield return new WaitForSeconds(timeToWait);

		// Placement is skipped if every spawner died during the wait or the position is not under
		// SpawnPositionsParent.
		if (GetSpawnersCount() > 0)
        {
			if (!spawnPosition.IsChildOf(SpawnPositionsParent))
			{
				Debug.Log("Wrong spawn position");
				yield break;
			}

			GameObject enemy = Singleton<ObjectPool>.Instance.GetPooledGameObject(enemyName);

			enemy.transform.position = spawnPosition.position;

			Vector3 randomRotation = new Vector3(0, Random.Range(0, 360f), 0);

			enemy.transform.eulerAngles = randomRotation;
			enemy.transform.parent = transform;

			// Once in Enemies, the enemy counts toward later limit and cap checks.
			_roomManager.Enemies.Add(enemy);
		}
	}

	private string GetEnemySize(string name)
	{
		if (name == "Goblin" || name == "Beholder" || name == "Imp" || name == "RedImp") { return "Small"; }
		if (name == "Wolf" || name == "Spellcaster" || name == "Armadillo" || name == "Necromancer" || name == "RedNecromancer") { return "Medium"; }
		if (name == "Orc" || name == "Golem" || name == "Ent") { return "Big"; }
		if (name == "Gilgamesh" || name == "Shiva" || name == "GrandMage") { return "Boss"; }

		return "Small";
	}
}
