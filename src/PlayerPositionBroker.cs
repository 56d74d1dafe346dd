using UnityEngine;


/// <summary>
/// Pequeño script que sirve para devolver a los personajes cuando se caen. Son pendejos como de costumbre.
/// </summary>
public class PlayerPositionBroker : MonoBehaviour
{
    private float _resetTimer;
    private GameObject _player;

	// Use this for initialization
	void Start ()
    {
        _player = InputHandler.Instance.transform.gameObject;
	}
	
	// Update is called once per frame
	void Update ()
	{
	    // After more than one second below y = -70, the player is moved back to the current room's
	    // south exit.
	    if (_player.transform.position.y < -70)
	    {
	        _resetTimer += Time.deltaTime;

	        if (_resetTimer > 1f)
	        {
	            _resetTimer = 0;
	            _player.transform.position = LevelGenerator.CurrentRoom.GetComponent<RoomManager>().SouthExit.transform.position;
	        }
	    }
	}
}
