/*
 * Keeps the snow effect above the player, following their x and z position each frame while
 * keeping its own height.
 */
using UnityEngine;

public class SnowParticlesBehaviour : MonoBehaviour {
    private GameObject _player;

    private void Start()
    {
        _player = GameObject.FindGameObjectWithTag("Player");
    }

    private void Update()
    {
        Vector3 pos = new Vector3(_player.transform.position.x, transform.position.y, _player.transform.position.z);
        transform.position = pos;
    }
}
